/*
 * Runs a side-matching game round by round: each round spawns a baby, a vehicle with a rider
 * animal, and two parent animals that slide in from either side, and checkBabySide scores whether
 * the baby ended on its own parent's side. Start sets up the intro, finishIntro starts the lesson,
 * startCarryBaby builds each round and HideAnimals clears the parents and baby after an answer.
 * The G, E, B, CU, CO and FA overrides play feedback and return how many seconds their voices and
 * any scheduled restart take. After five correct rounds, finish ends the lesson. SI4Voices reads
 * the current vehicle and animal through the static instance.
 */
using System;
using System.Collections;
using DG.Tweening;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.SI;
using Belsadex.Bravetor.Scripts.Scenes.GameScene.CustomLessonsUI.SI;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
    public class SI4Controller : GameController
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; SI4Voices reads typeOfVehicle and typeOfAnimal
        /// and starts its coroutines through it, so those calls need a live controller.
        /// </summary>
        public static SI4Controller instance;
        [Header("Scripts")]
        public HelpBubble helpBubble;

        public MarkerManager marker;

        public StarEffectController starEffectControler;

        [Header("Objects")]
        public GameObject bobby;

        public Transform vehicleParent;

        public Transform frontCamera;

        [Header("Other")]
        public Vector3 bobbyBalloonPosFinish;

        /// <summary>
        /// Added to every horizontal target of the parents and baby, so the slide-in, slide-out and
        /// resting spots all shift right by the same amount.
        /// </summary>
        public const float CENTER_OFFSET = 0.27f;

        /// <summary>
        /// Gap in seconds between chained voice clips, also added to the durations the feedback
        /// overrides return.
        /// </summary>
        public const float TIME_BETWEEN_SOUNDS = 0.3f;

        /// <summary>
        /// Overwritten in Awake from the camera size; the 5 only holds before then.
        /// </summary>
        private float animalsDistance = 5;
        private const float ANIMALS_APPEAR_DISTANCE = 12;

        private const float WAIT_BILLY_APPEAR = 0.75f;

        private const float WAIT_HIDE_ANIMALS = 1.8f;
        public float lastMoveBabyWithTap;

        private Vector3 initialBobbyPosition;

        /// <summary>
        /// Index of the last vehicle, 0 to 2, cast to Vehicle; startCarryBaby always moves it to a
        /// different value.
        /// </summary>
        private int _lastVehicle;

        private Character _lastVehicleAnimal;

        private GameObject leftAnimal;

        private GameObject rightAnimal;

        private Animator _bobbyAnimator;

        private bool isIntroFinished;

        /// <summary>
        /// Starts true so the first NewObjective starts an objective; a wrong answer keeps it false
        /// until the next right one.
        /// </summary>
        private bool lastWasCorrect = true;

        /// <summary>
        /// Animal ids from the marker in play order; currentAnimal indexes it and only advances on
        /// a correct answer.
        /// </summary>
        public int[] animalOrder { get; set; }

        public int currentAnimal { get; set; }

        public bool correctIsRight { get; set; }
        public Baby baby { get; set; }
        public GameObject vehicle { get; set; }
        public GameObject vehicleAnimal { get; set; }
        public Vehicle typeOfVehicle { get; set; }

        public Animals typeOfAnimal { get; set; }

        /// <summary>
        /// The parent on the side given by correctIsRight; its name must equal its bubble sprite's
        /// file name, which is why InstantiateAnimalParent strips the clone suffix.
        /// </summary>
        private GameObject correctAnimal { get => correctIsRight ? rightAnimal : leftAnimal; }

        private GameObject incorrectAnimal { get => correctIsRight ? leftAnimal : rightAnimal; }

        private void Awake()
        {
            instance = this;
            // Seeds the first pick; startCarryBaby shifts it before the first vehicle is built, so
            // this exact value never shows.
            _lastVehicle = UnityEngine.Random.Range(0, 3);
            // The same applies to the rider: startCarryBaby removes it from the pool, so the first
            // rider is one of the other two.
            _lastVehicleAnimal = LessonCharacters.GetRandomCharacter(Character.Cowy, Character.Lisa, Character.Billy);

            // Half of orthographicSize times ASPECT_RATIO, plus 1.2: with orthographicSize 5 and
            // ASPECT_RATIO 1.6, 5 * 1.6 / 2 + 1.2 = 5.2.
            animalsDistance = Camera.main.orthographicSize * Common.ASPECT_RATIO / 2 + 1.2f;

            _bobbyAnimator = bobby.GetComponentInChildren<Animator>();

            // The MoveBabyWithFinger component starts disabled, and this class never turns it back
            // on.
            GetComponent<MoveBabyWithFinger>().enabled = false;
        }

        private void Start()
        {
            lastWasCorrect = true;
            // The callback is passed as the string "firstStart", which must keep matching that
            // private method's name; the compiler does not check it.
            ShakeTablet.createShakeTabletEffect(ElementsGroup.animals, gameObject, "firstStart", frontCamera);
            Register(5);
        }

        private void firstStart()
        {
            Audio intro = SI4Voices.IntroVoice();
            StartCoroutine(Common.functionWithDelay(bobbyIntroAppear, intro.GetLength()));
            // PassGameIntro gets finishIntro as its callback, so the intro can end through it as
            // well as through the timers.
            PassGameIntro passIntro = gameObject.AddComponent<PassGameIntro>();
            passIntro.init(finishIntro);
        }

        private void bobbyIntroAppear()
        {
            // Skips the second intro part if finishIntro already ran through PassGameIntro while
            // the first voice played.
            if (isIntroFinished) return;
            BobbyAppear();
            Audio _audio = AudioEngine.Voice("Other/41", "Intro").Play();
            StartCoroutine(Common.functionWithDelay(finishIntro, _audio.GetLength() + 4));
            StartCoroutine(bobbyAnimation("standby", 10));
        }

        private void finishIntro()
        {

            // Ensures the intro ends only once, whichever of the timer and PassGameIntro fires
            // first; the later call returns here.
            if (isIntroFinished)
            {
                return;
            }
            isIntroFinished = true;
            // Cuts off any intro voice that is still playing before the game voices begin.
            AudioEngine.StopAllVoices();
            BobbyHide();
            StartGame();
        }

        private void StartGame()
        {
            _gameManager.StartLesson();
            // The round order comes from the marker and must be read before startCarryBaby indexes
            // it.
            animalOrder = marker.GetElementIndexes();
            currentAnimal = 0;
            startCarryBaby();

            SI4Voices.WhatsThat();
        }

        private void startCarryBaby()
        {
            //PICKING VEHICLE
            _lastVehicle = (_lastVehicle + UnityEngine.Random.Range(1, 3)) % 3;

            System.Collections.Generic.List<Character> allCharacters = new System.Collections.Generic.List<Character>()
            {
               Character.Cowy,Character.Lisa, Character.Billy
            };
            // Removing the last rider leaves two choices, so the rider also changes every round.
            allCharacters.Remove(_lastVehicleAnimal);
            _lastVehicleAnimal = LessonCharacters.GetRandomCharacter(allCharacters);

            baby = CreateBaby((Animals)animalOrder[currentAnimal]);
            // typeOfVehicle must be set before the next two calls, which read it to decide whether
            // to add bobbing.
            typeOfVehicle = (Vehicle)_lastVehicle;
            typeOfAnimal = (Animals)animalOrder[currentAnimal];
            vehicleAnimal = InstantiateVehicleAnimal(_lastVehicleAnimal);
            InstantiateVehicle((Vehicle)_lastVehicle);

            // Random.Range(0, 2) on ints returns 0 or 1, so each side is equally likely.
            correctIsRight = UnityEngine.Random.Range(0, 2) == 0;

            InstantiateAnimalParent(correctIsRight, (Animals)animalOrder[currentAnimal]);
            // The other parent's animal comes from marker.GetOtherRandomIndex, given the round
            // index.
            InstantiateAnimalParent(!correctIsRight, (Animals)marker.GetOtherRandomIndex(currentAnimal));

            PlayVehicleSound();
        }

        private Baby CreateBaby(Animals animalType)
        {
            // The path is built from the enum name, so each Animals value needs a prefab with
            // exactly that name.
            GameObject babyPrefab = ResourcesMgr.instance.LoadFromBundle<GameObject>("Assets/Prefabs/Resources/Babys/Baby" + animalType.ToString() + ".prefab", Model.Bundle.Type.other);
            GameObject babyGO = Instantiate(babyPrefab);
            babyGO.tag = "Baby";

            return babyGO.GetComponent<Baby>();
        }
        private GameObject InstantiateVehicle(Vehicle vehicleType)
        {
            Debug.Log("Assets/Prefabs/Resources/Vehicles/Ice" + vehicleType.ToString() + ".prefab");
            GameObject vehiclePrefab = ResourcesMgr.instance.LoadFromBundle<GameObject>("Assets/Prefabs/Resources/Vehicles/Ice" + vehicleType.ToString() + ".prefab", Model.Bundle.Type.other);
            vehicle = Instantiate(vehiclePrefab);
            // The air balloon gets no UpAndDown component; every other vehicle gets one with
            // movementY 1 and velocity 0.2.
            if (typeOfVehicle != Vehicle.AirBalloon)
            {
                UpAndDown ud = vehicle.AddComponent<UpAndDown>();
                ud.movementY = 1f;
                ud.velocity = 0.2f;
            }
            return vehicle;
        }

        private GameObject InstantiateVehicleAnimal(Character animalType)
        {
            GameObject vehicleAnimalPrefab = ResourcesMgr.instance.LoadFromBundle<GameObject>("Assets/Prefabs/Resources/VehicleAnimal/Ice" + animalType.ToString() + ".prefab", Model.Bundle.Type.other);
            GameObject vehicleAnimalClone = Instantiate(vehicleAnimalPrefab);
            // The rider follows the same rule and values as the vehicle.
            if (typeOfVehicle != Vehicle.AirBalloon)
            {
                UpAndDown ud = vehicleAnimalClone.AddComponent<UpAndDown>();
                ud.movementY = 1f;
                ud.velocity = 0.2f;
            }
            // Clearing first leaves the StandByAnimation with only the current round's rider.
            GetComponent<StandByAnimation>().clearAnimals();
            GetComponent<StandByAnimation>().addAnimal(animalType, vehicleAnimalClone);
            return vehicleAnimalClone;
        }

        private void InstantiateAnimalParent(bool atRight, Animals animalType)
        {
            GameObject animalParentPrefab = ResourcesMgr.instance.LoadFromBundle<GameObject>("Assets/Prefabs/Resources/Parents/" + animalType.ToString() + ".prefab", Model.Bundle.Type.other);
            GameObject animal = Instantiate(animalParentPrefab);
            // Removes the clone suffix because OnBobbyFinishMove builds the bubble sprite path
            // from this name.
            animal.name = animal.name.Replace("(Clone)", string.Empty);
            Vector3 point1 = animal.transform.position;
            // Parents slide in from 12 units out to animalsDistance, both shifted by
            // CENTER_OFFSET. On the right with a distance of 5.2, that is 12.27 to 5.47.
            point1.x = ((atRight ? 1 : -1) * ANIMALS_APPEAR_DISTANCE) + CENTER_OFFSET;
            Vector3 point2 = point1;
            point2.x = (atRight ? animalsDistance : -animalsDistance) + CENTER_OFFSET;
            animal.GetComponent<LinearMovement>().startMovement(point1, point2, 3f, true);
            // These references back correctAnimal, incorrectAnimal and HideAnimals; each round
            // overwrites them.
            if (atRight) rightAnimal = animal;
            else leftAnimal = animal;
        }

        public void backButton()
        {
            BackPressed();
        }

        public override void ExitGame()
        {
            AudioEngine.Sound("Interface/Back").Play(true);
            _gameManager.Exit();
            AppController.GetInstance().ExitGame(true);
        }

        private void OnDestroy()
        {
            // After this, instance is null, so any later SI4Voices call that reads it fails with a
            // null reference.
            instance = null;
        }

        public void dropBaby()
        {
            baby.dropCenter();
        }

        public void checkBabySide(bool babyAtRight)
        {

            // babyAtRight is the side the baby ended on; matching correctIsRight is a right
            // answer.
            if (correctIsRight == babyAtRight)
            {
                lastWasCorrect = true;
                _gameManager.Correct();
                _gameManager.FinishObjective();
            }
            else
            {
                lastWasCorrect = false;
                // A wrong answer leaves currentAnimal unchanged, so the next round repeats the
                // same animal.
                _gameManager.Incorrect();
            }

            StartCoroutine(HideAnimals());
        }
        private IEnumerator HideAnimals()
        {
            // Waits 1.8 seconds before anything slides out.
            yield return new WaitForSeconds(WAIT_HIDE_ANIMALS);

            Vector3 targetPos = rightAnimal.transform.position;
            targetPos.x = (ANIMALS_APPEAR_DISTANCE + CENTER_OFFSET);
            rightAnimal.GetComponent<LinearMovement>().startMovement(rightAnimal.transform.position, targetPos, 3, true);
            targetPos = leftAnimal.transform.position;
            targetPos.x = (-ANIMALS_APPEAR_DISTANCE + CENTER_OFFSET);
            leftAnimal.GetComponent<LinearMovement>().startMovement(leftAnimal.transform.position, targetPos, 3, true);

            targetPos = baby.transform.position;
            // The baby leaves toward its own side, and x exactly 0 counts as left; a baby at x 2
            // heads to 12 + 0.27 = 12.27.
            targetPos.x = (ANIMALS_APPEAR_DISTANCE * (baby.transform.position.x > 0 ? 1 : -1)) + CENTER_OFFSET;

            baby.GetComponent<LinearMovement>().startMovement(baby.transform.position, targetPos, 3, true);

            // The four-second destroy delay outlasts the three-second slide, so each object
            // finishes moving before it goes.
            Destroy(rightAnimal, 4);
            Destroy(leftAnimal, 4);
            Destroy(baby.gameObject, 4);

        }
        private IEnumerator Restart()
        {
            // This 5.5 must stay equal to finalWaiter in getRestartLenght, which reports this wait
            // to the feedback overrides.
            yield return new WaitForSeconds(5.5f);
            startCarryBaby();

            SI4Voices.WhatsThat();
        }

        /// <summary>
        /// Sums the 5.5-second restart wait, the question and vehicle clip lengths from SI4Voices,
        /// the Other/46 and Other/46b lengths, and 0.6.
        /// </summary>
        private float getRestartLenght()
        {
            float restartWaiter = UtilSound.getAudioLength("Other/46");
            restartWaiter += UtilSound.getAudioLength("Other/46b");

            float finalWaiter = 5.5f;
            return finalWaiter + SI4Voices.getWhatsThatLenght() + restartWaiter + 0.6f;
        }
        /// <summary>
        /// Bobby rises after 0.75 seconds, fires the trigger and hides again after time seconds;
        /// Mathf.Infinity leaves him up.
        /// </summary>
        private IEnumerator bobbyAnimation(string trigger, float time = 3)
        {
            yield return new WaitForSeconds(WAIT_BILLY_APPEAR);
            BobbyAppear();
            _bobbyAnimator.SetTrigger(trigger);
            if (time == Mathf.Infinity)
                yield break;
            yield return new WaitForSeconds(time);
            BobbyHide();
        }
        public void OnBobbyFinishMove()
        {
            _bobbyAnimator.SetTrigger("standby");

            // The icon path uses the parent's object name, so the sprite file must match the
            // prefab name.
            Sprite icon = ResourcesMgr.instance.LoadFromBundle<Sprite>("Assets/Images/Animals/Bubble/" + correctAnimal.name + ".png", Model.Bundle.Type.other);
            helpBubble.ShowHide(icon, new Vector3(1f, 1f, 1), 2);
            // After a 3-second delay, Bobby takes 1 second to move back to the position B1 saved,
            // then switches to idle.
            bobby.transform.DOMove(initialBobbyPosition, 1).SetDelay(3).OnComplete(() =>
            {
                _bobbyAnimator.SetTrigger("idle");
            });
        }

        private void BobbyAppear()
        {
            // The shown and hidden spots are fixed world positions.
            Vector3 finalPos = new Vector3(0, -3, 0);
            bobby.transform.DOMove(finalPos, 1);
        }

        private void BobbyHide()
        {
            _bobbyAnimator.SetTrigger("idle");
            Vector3 finalPos = new Vector3(0, -7.6f, 0);
            bobby.transform.DOMove(finalPos, 1);
        }
        private void PlayVehicleSound()
        {
            string referenceString = "Game/Vehicles/";
            switch (typeOfVehicle)
            {
                case Vehicle.Helicopter:
                    referenceString += "Helicopter";
                    break;
                case Vehicle.AirBalloon:
                    referenceString += "AirBalloon";
                    break;
                case Vehicle.Plane:
                    referenceString += "Plane";
                    break;
            }
            // Loops on the Vehicle channel, the same name StopVehicleSound stops 9.5 seconds
            // later.
            AudioEngine.Sound(referenceString, "Vehicle").SetVolume(25f).Loop(true).Play();

            StartCoroutine(StopVehicleSound());
        }

        private IEnumerator StopVehicleSound()
        {
            yield return new WaitForSeconds(9.5f);
            AudioEngine.StopSound("Vehicle");
        }

        public void NewObjective()
        {
            // Only a correct previous answer starts a new objective; after a wrong one the current
            // objective stays open.
            if (lastWasCorrect)
            {
                _gameManager.StartObjective(LessonObjectiveWords.words_L11[typeOfAnimal]);
            }
        }

        private IEnumerator finish()
        {
            // Waits for the end of the frame, shows the final marker and finishes the lesson, then
            // leaves through BackPressed six seconds later.
            yield return new WaitForEndOfFrame();
            marker.ShowMarkerFinal();
            _gameManager.FinishLesson();
            yield return new WaitForSeconds(6.0f);
            backButton();
        }

        public void playBell()
        {
            UtilSound.PlayGlobalSound("Ting", 8, 1f);
        }

        /// <summary>
        /// Chains part 1, a bell and part 2: with a 2-second part 1 and a 0.5-second Ting, the bell
        /// starts at 2.3 and part 2 at 3.1. The return is 3.1, the start of part 2, not its end.
        /// </summary>
        public override float G1()
        {
            float voiceLength = SI4Voices.WantAnimalG1Part1().length + TIME_BETWEEN_SOUNDS;
            base.StartCoroutine(Common.functionWithDelay(playBell, voiceLength));
            voiceLength += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
            base.StartCoroutine(Common.functionWithDelay(SI4Voices.WantAnimalPart2, voiceLength));
            return voiceLength;
        }
        /// <summary>
        /// Runs the same chain as G1 and adds part 3 after part 2's length plus one more gap; the
        /// return still stops at part 2's start. G3 is identical.
        /// </summary>
        public override float G2()
        {
            float voiceLength = SI4Voices.WantAnimalG1Part1().length + TIME_BETWEEN_SOUNDS;
            base.StartCoroutine(Common.functionWithDelay(playBell, voiceLength));
            voiceLength += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;

            base.StartCoroutine(Common.functionWithDelay(SI4Voices.WantAnimalPart2, voiceLength));
            float part3Delay = voiceLength + SI4Voices.WantAnimalPart2Length() + TIME_BETWEEN_SOUNDS;
            base.StartCoroutine(Common.functionWithDelay(SI4Voices.WantAnimalG2G3Part3, part3Delay));
            return voiceLength;
        }
        public override float G3()
        {
            float voiceLength = SI4Voices.WantAnimalG1Part1().length + TIME_BETWEEN_SOUNDS;
            base.StartCoroutine(Common.functionWithDelay(playBell, voiceLength));
            voiceLength += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;

            base.StartCoroutine(Common.functionWithDelay(SI4Voices.WantAnimalPart2, voiceLength));
            float part3Delay = voiceLength + SI4Voices.WantAnimalPart2Length() + TIME_BETWEEN_SOUNDS;
            base.StartCoroutine(Common.functionWithDelay(SI4Voices.WantAnimalG2G3Part3, part3Delay));
            return voiceLength;
        }
        public override float E1()
        {

            correctAnimal.GetComponent<EnhacementBouncing>().StartBouncing();
            return 0;
        }
        public override float B1()
        {

            // The position is saved before moving so OnBobbyFinishMove can send Bobby back to it.
            initialBobbyPosition = bobby.transform.position;
            bobby.transform.DOMove(bobbyBalloonPosFinish, 1).OnComplete(OnBobbyFinishMove);
            return 0;
        }
        public override float B2()
        {
            return 0;
        }
        public override float CU1(int timesWrong)
        {
            // The cheer-up clip plays at once; the returned wait is its length plus the restart
            // estimate and one gap.
            float waiter = SI4Voices.cheerUpVoice().length;
            correctAnimal.GetComponent<IceMother>().sad();
            baby.GetComponentInChildren<Animator>().SetTrigger("sad");

            base.StartCoroutine(bobbyAnimation("nono"));

            // Restart runs alongside the voices, and the new round starts 5.5 seconds from now
            // whatever the clip lengths are.
            base.StartCoroutine(Restart());
            waiter += getRestartLenght();
            return waiter + TIME_BETWEEN_SOUNDS;
        }
        public override float CO1(int timesRight)
        {
            // The clip is picked with the index before it advances below.
            float waiter = SI4Voices.rightVoice(currentAnimal).length;
            
            // Arguments are evaluated left to right: the reward uses the animal just won, the flag
            // compares the old index with 4, and only then does currentAnimal grow. On the fifth
            // win the index goes from 4 to 5 and the flag is false.
            marker.RewardEarned(animalOrder[currentAnimal],currentAnimal++<4 ,1);

            correctAnimal.GetComponent<IceMother>().happy();
            baby.GetComponentInChildren<Animator>().SetTrigger("happy");

            base.StartCoroutine(bobbyAnimation("happy"));

            UnityEngine.Vector3 starsPosition;
            // Puts the stars halfway between baby and parent at the baby's height: baby at x 1 and
            // parent at 5.47 gives 1 + 4.47 / 2 = 3.235.
            starsPosition.x = (float)(baby.transform.position.x + ((correctAnimal.transform.position.x - baby.transform.position.x) / 2.0));
            starsPosition.y = baby.transform.position.y;
            starsPosition.z = starEffectControler.transform.position.z;
            starEffectControler.transform.position = starsPosition;

            starEffectControler.makeStars();
            UtilSound.PlaySound("Game/correct", ".aif", 1f);

            // After the fifth correct answer the lesson ends, and no restart time is added to the
            // wait.
            if (currentAnimal >= 5)
            {
                StartCoroutine(finish());
            }
            else
            {
                base.StartCoroutine(Restart());
                waiter += this.getRestartLenght();
            }
            return waiter + TIME_BETWEEN_SOUNDS;
        }
        public override float FA1(int timesWrong)
        {
            // Plays one of two wrong-answer clips at random; otherwise this mirrors CU1, including
            // the restart.
            float waiter = SI4Voices.WrongVoice(timesWrong).GetLength();
            correctAnimal.GetComponent<IceMother>().sad();
            baby.GetComponentInChildren<Animator>().SetTrigger("sad");
            base.StartCoroutine(bobbyAnimation("nono"));

            base.StartCoroutine(Restart());
            waiter += getRestartLenght();
            return waiter + TIME_BETWEEN_SOUNDS;
        }

    }
}
