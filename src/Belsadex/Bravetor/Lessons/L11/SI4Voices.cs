/*
 * Static voice helpers for the lesson: each picks a clip for the controller's current vehicle,
 * animal or round index and plays it. Several return the played clip or its length so
 * SI4Controller can time what follows. Every vehicle- or animal-dependent choice reads
 * SI4Controller.instance, and delayed follow-ups run as coroutines on that controller, so it must
 * exist before these are called. Paired methods must keep the same clip mapping: vehicleVoice with
 * getWhatsThatLenght, and WantAnimalPart2 with WantAnimalPart2Length.
 */
namespace Belsadex.Bravetor.Lessons.L11
{
    using Core.Audio;
    using Lessons.SI;
    using UnityEngine;

    public class SI4Voices : MonoBehaviour
    {

        public static Audio IntroVoice()
        {
            return AudioEngine.Voice("Other/40", "Intro").Play();
        }

        /// <summary>
        /// Plays the question clip, then the vehicle clip one second after it ends; the delay runs
        /// as a coroutine on the controller, so it stops if that object is destroyed.
        /// </summary>
        public static void WhatsThat()
        {
            AudioClip whatsThatClip = UtilSound.PlayVoice("Other/42", 2);
            SI4Controller.instance.StartCoroutine(Common.functionWithDelay(vehicleVoice, whatsThatClip.length + 1));
        }

        /// <summary>
        /// Adds the length of the clip vehicleVoice plays for the current vehicle; a vehicle
        /// outside the three cases adds nothing.
        /// </summary>
        public static float getWhatsThatLenght()
        {
            float referenceLenght = UtilSound.getAudioLength("Other/42");
            switch(SI4Controller.instance.typeOfVehicle)
            {
                case Vehicle.Plane:
                    return referenceLenght + UtilSound.getAudioLength("Other/43");
                case Vehicle.AirBalloon:
                    return referenceLenght + UtilSound.getAudioLength("Other/44");
                case Vehicle.Helicopter:
                    return referenceLenght + UtilSound.getAudioLength("Other/45");
            }
            return referenceLenght;
        }

        public static void vehicleVoice()
        {
            switch (SI4Controller.instance.typeOfVehicle)
            {
                case Vehicle.Plane:
                    AudioEngine.Voice("Other/43", "3").Play();
                    break;
                case Vehicle.AirBalloon:
                    AudioEngine.Voice("Other/44", "3").Play();
                    break;
                case Vehicle.Helicopter:
                    AudioEngine.Voice("Other/45", "3").Play();
                    break;
            }
        }

        /// <summary>
        /// Random.Range(0, 2) on ints gives 0 or 1, so the two clips are equally likely.
        /// </summary>
        public static Audio WrongVoice(int timesWrong)
        {
            Audio audio = null;
            int randomInt = UnityEngine.Random.Range(0, 2);
            if (randomInt == 0)
            {
                audio = AudioEngine.Voice("FA1/57", "6").Play();
            }
            else
            {
                audio =AudioEngine.Voice("FA1/84", "6").Play();
            }
            return audio;
        }
        public static AudioClip cheerUpVoice()
        {
            return UtilSound.PlayVoice("CU1/81", 6);
        }

        /// <summary>
        /// Picks by round index 0 to 4 and returns null for any other index. On the last round it
        /// also queues the together clip to start as this one ends.
        /// </summary>
        public static AudioClip rightVoice(int currentAnimal)
        {
            AudioClip clip=null;
            switch (currentAnimal)
            {
                case 0:
                    clip = UtilSound.PlayVoice("CO1/83", 7, ".mp3");
                    break;
                case 1:
                    clip = UtilSound.PlayVoice("CO1/82", 7, ".mp3");
                    break;
                case 2:
                    clip = UtilSound.PlayVoice("CO1/83b", 7, ".mp3");
                    break;
                case 3:
                    clip = UtilSound.PlayVoice("CO1/82", 7, ".mp3");
                    break;
                case 4:
                    clip = UtilSound.PlayVoice("CO1/83", 7, ".mp3");
                    SI4Controller.instance.StartCoroutine(Common.functionWithDelay(together, clip.length));
                    break;
            }
            return clip;
        }
        public static void together()
        {
            UtilSound.PlayVoice("CO1/56", 7);
        }

        /// <summary>
        /// The three Part1 methods map animals to the same clips, and SI4Controller's G1, G2 and G3
        /// all call this one. An animal outside the five cases returns null.
        /// </summary>
        public static AudioClip WantAnimalG1Part1()
        {
            AudioClip clip =null;
            switch (SI4Controller.instance.typeOfAnimal)
            {
                case Animals.Penguin:
                    clip = UtilSound.PlayVoice("G1/47", 5);
                    break;
                case Animals.PolarFox:
                    clip = UtilSound.PlayVoice("G1/47b", 5);
                    break;
                case Animals.PolarBear:
                    clip = UtilSound.PlayVoice("G1/48", 5);
                    break;
                case Animals.PolarHare:
                    clip = UtilSound.PlayVoice("G1/49", 5);
                    break;
                case Animals.Seal:
                    clip = UtilSound.PlayVoice("G1/50", 5);
                    break;
            }
            return clip;
        }

        /// <summary>
        /// The mapping here must match WantAnimalPart2Length, which G2 and G3 use to time part 3.
        /// </summary>
        public static void WantAnimalPart2()
        {
            switch (SI4Controller.instance.typeOfAnimal)
            {
                case Animals.PolarFox:
                    UtilSound.PlayVoice("Topics/51", 5);
                    break;
                case Animals.Penguin:
                    UtilSound.PlayVoice("Topics/52", 5);
                    break;
                case Animals.PolarHare:
                    UtilSound.PlayVoice("Topics/53", 5);
                    break;
                case Animals.PolarBear:
                    UtilSound.PlayVoice("Topics/54", 5);
                    break;
                case Animals.Seal:
                    UtilSound.PlayVoice("Topics/55", 5);
                    break;
            }
        }
        public static float WantAnimalPart2Length()
        {
            switch (SI4Controller.instance.typeOfAnimal)
            {
                case Animals.PolarFox:
                    return UtilSound.getAudioLength( "Topics/51");
                   
                case Animals.Penguin:
                    return UtilSound.getAudioLength("Topics/52");
                   
                case Animals.PolarHare:
                    return UtilSound.getAudioLength("Topics/53");
                   
                case Animals.PolarBear:
                    return UtilSound.getAudioLength("Topics/54");
                   
                case Animals.Seal:
                    return UtilSound.getAudioLength("Topics/55");
                   
            }
            // With 0 for an unmapped animal, part 3 starts just one gap after part 2 begins.
            return 0;
        }

        public static AudioClip WantAnimalG2Part1()
        {
            AudioClip clip = null;
            switch (SI4Controller.instance.typeOfAnimal)
            {
                case Animals.Penguin:
                    clip = UtilSound.PlayVoice("G1/47", 5);
                    break;
                case Animals.PolarFox:
                    clip = UtilSound.PlayVoice("G1/47b", 5);
                    break;
                case Animals.PolarBear:
                    clip = UtilSound.PlayVoice("G1/48", 5);
                    break;
                case Animals.PolarHare:
                    clip = UtilSound.PlayVoice("G1/49", 5);
                    break;
                case Animals.Seal:
                    clip = UtilSound.PlayVoice("G1/50", 5);
                    break;
            }
            return clip;
        }
        public static AudioClip WantAnimalG3Part1()
        {
            AudioClip clip =null;
            switch (SI4Controller.instance.typeOfAnimal)
            {
                case Animals.Penguin:
                    clip = UtilSound.PlayVoice("G1/47", 5);
                    break;
                case Animals.PolarFox:
                    clip = UtilSound.PlayVoice("G1/47b", 5);
                    break;
                case Animals.PolarBear:
                    clip = UtilSound.PlayVoice("G1/48", 5);
                    break;
                case Animals.PolarHare:
                    clip = UtilSound.PlayVoice("G1/49", 5);
                    break;
                case Animals.Seal:
                    clip = UtilSound.PlayVoice("G1/50", 5);
                    break;
            }
            return clip;
        }
        /// <summary>
        /// One fixed clip shared by G2 and G3, scheduled after part 2.
        /// </summary>
        public static void WantAnimalG2G3Part3()
        {
            UtilSound.PlayVoice("G2/17", 5);
        }
    }
}
