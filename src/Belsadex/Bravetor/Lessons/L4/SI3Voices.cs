/*
 * Picks and plays the voice clips for the fruit lesson, reading the character, fruit type and
 * fruit count from SI3Controller.instance, so that controller must exist whenever these methods
 * run. Methods that return a float give the length of the clip they played, which the controller
 * uses to schedule the next sound. getPart2Length and getNumberVoiceLength only measure clips
 * without playing them. updateGender must run before the gendered clips are chosen: Cowy and Lisa
 * map to girl and Billy to boy. The feedback methods pick a random clip from fixed ranges.
 */
using System;
using UnityEngine;
using Belsadex.Bravetor.Lessons.SI;

namespace Belsadex.Bravetor.Lessons.L4 {
    public class SI3Voices : MonoBehaviour {

        public static SI3Voices instance;

        public int timesWrong = 0;

        public EGender gender;
        //--------------------------------------
        // PRIVATE METHODS
        //--------------------------------------
        void Awake() {
            instance = this;
        }

        public void updateGender() {
            switch (SI3Controller.instance.currentAnimal) {
            case Character.Cowy:
                gender = EGender.girl;
                break;

            case Character.Lisa:
                gender = EGender.girl;
                break;

            case Character.Billy:
                gender = EGender.boy;
                break;
            }
        }

        //--------------------------------------
        // PUBLIC METHODS
        //--------------------------------------

        public float wantFruitVoiceG1Part1() {
            switch (SI3Controller.instance.currentAnimal) {
            case Character.Cowy:
                return UtilSound.PlayVoice("G1/16", 8, ".mp3").length;

            case Character.Lisa:
                return UtilSound.PlayVoice("G1/17", 8, ".mp3").length;

            case Character.Billy:
                return UtilSound.PlayVoice("G1/18", 8, ".mp3").length;
            }

            // Characters other than the three listed play nothing and report zero length.
            return 0f;
		}

		public float wantFruitVoiceG2Part1() {
            switch (SI3Controller.instance.currentAnimal) {
            case Character.Cowy:
                return UtilSound.PlayVoice("G2/38", 8, ".mp3").length;

            case Character.Lisa:
                return UtilSound.PlayVoice("G2/39", 8, ".mp3").length;

            case Character.Billy:
                return UtilSound.PlayVoice("G2/40", 8, ".mp3").length;
            }

            return 0f;
        }

		public float wantFruitVoiceG3Part1() {
            switch (SI3Controller.instance.currentAnimal) {
            case Character.Cowy:
                return UtilSound.PlayVoice("G3/6", 8, ".mp3").length;

            case Character.Lisa:
                return UtilSound.PlayVoice("G3/7", 8, ".mp3").length;

            case Character.Billy:
                return UtilSound.PlayVoice("G3/8", 8, ".mp3").length;
            }

            return 0f;
		}

		public void wantFruitVoiceG2Part1_2() {
            UtilSound.PlayVoice("G2/43", 8, ".wav");
        }

        /// <summary>
        /// Measures the singular fruit-name clip without playing it; G3 uses this to time part 3.
        /// </summary>
        public float getPart2Length(){
            switch (SI3Controller.instance.currentFruitType) {
            case ESI3Fruits.cerezas:
                return UtilSound.getAudioLength("Topics/Cherry" , ".wav");
            case ESI3Fruits.manzana:
                return UtilSound.getAudioLength("Topics/Apple" , ".wav");
            case ESI3Fruits.naranja:
                return UtilSound.getAudioLength("Topics/Orange" , ".wav");
            case ESI3Fruits.platano:
                return UtilSound.getAudioLength("Topics/Banana" , ".wav");
            case ESI3Fruits.uvas:
                return UtilSound.getAudioLength("Topics/Grape" , ".wav");
            }

            return 0f;
		}

		public void wantFruitVoicePart2() {

            // Singular fruit name only when exactly one fruit is wanted; any other count uses the
            // plural.
            if (SI3Controller.instance.numFruits == 1) {
                switch (SI3Controller.instance.currentFruitType) {
                case ESI3Fruits.cerezas:
                    UtilSound.PlayVoice("Topics/Cherry", 8, ".wav");
                    break;
                case ESI3Fruits.manzana:
                    UtilSound.PlayVoice("Topics/Apple", 8, ".wav");
                    break;
                case ESI3Fruits.naranja:
                    UtilSound.PlayVoice("Topics/Orange", 8, ".wav");
                    break;
                case ESI3Fruits.platano:
                    UtilSound.PlayVoice("Topics/Banana", 8, ".wav");
                    break;
                case ESI3Fruits.uvas:
                    UtilSound.PlayVoice("Topics/Grape", 8, ".wav");
                    break;
                }
            } else {
                switch (SI3Controller.instance.currentFruitType) {
                case ESI3Fruits.cerezas:
                    UtilSound.PlayVoice("Topics/Cherries", 8, ".wav");
                    break;
                case ESI3Fruits.manzana:
                    UtilSound.PlayVoice("Topics/Apples", 8, ".wav");
                    break;
                case ESI3Fruits.naranja:
                    UtilSound.PlayVoice("Topics/Oranges", 8, ".wav");
                    break;
                case ESI3Fruits.platano:
                    UtilSound.PlayVoice("Topics/Bananas", 8, ".wav");
                    break;
                case ESI3Fruits.uvas:
                    UtilSound.PlayVoice("Topics/Grapes", 8, ".wav");
                    break;
                }
            }
        }

		/// <summary>
		/// Always the plural name, whatever the count.
		/// </summary>
		public void OnlyTopic() {

            switch (SI3Controller.instance.currentFruitType) {
            case ESI3Fruits.cerezas:
                UtilSound.PlayVoice("Topics/Cherries", 8, ".wav");
                break;
            case ESI3Fruits.manzana:
                UtilSound.PlayVoice("Topics/Apples", 8, ".wav");
                break;
            case ESI3Fruits.naranja:
                UtilSound.PlayVoice("Topics/Oranges", 8, ".wav");
                break;
            case ESI3Fruits.platano:
                UtilSound.PlayVoice("Topics/Bananas", 8, ".wav");
                break;
            case ESI3Fruits.uvas:
                UtilSound.PlayVoice("Topics/Grapes", 8, ".wav");
                break;
            }
        }

		public void wantFruitVoiceG3Part3NotOne() {
			switch (gender) {
			case EGender.boy:
				UtilSound.PlayVoice("G3/91", 8, ".wav");
				break;
			case EGender.girl:
				UtilSound.PlayVoice("G3/92", 8, ".wav");
				break;
			}
        }

		public void wantFruitVoiceG3Part3One() {
			switch (gender) {
			case EGender.boy:
				UtilSound.PlayVoice("G3/93", 8, ".wav");	
				break;
			case EGender.girl:
				UtilSound.PlayVoice("G3/94", 8, ".wav");	
				break;
			}
		}

		/// <summary>
		/// The clip name is built from the count, so 3 fruits measure "Number/Count3".
		/// </summary>
		public float getNumberVoiceLength() {
            return UtilSound.getAudioLength("Number/Count" + SI3Controller.instance.numFruits , ".wav");
		}

		public void numberVoice() {
            UtilSound.PlayVoice("Number/Count" + SI3Controller.instance.numFruits, 8, ".wav");
		}

		public float wrongVoice() {

            // Fallback pool used when gender is neither boy nor girl.
            int[] ids = new int[] { 1 };

            switch (gender) {
            case EGender.boy:
                ids = new int[] { 1, 3, 4 };
                break;
            case EGender.girl:
                ids = new int[] { 1, 2, 5 };
                break;
            }

            // The integer Random.Range excludes its maximum, so every index from 0 to Length-1 can
            // be drawn.
            int id = ids[UnityEngine.Random.Range(0, ids.Length)];
            AudioClip clip = UtilSound.PlayVoice("FA1/" + id.ToString(), 10, ".wav");
            return clip.length;
        }

		public float correctVoice() {

            // Draws 1 to 8; only clips 1 and 3 are loaded as mp3.
            int id = UnityEngine.Random.Range(1, 9);

            AudioClip clip;
			if(id == 1 || id == 3){
				clip = UtilSound.PlayVoice("CO1/" + id.ToString(), 10, ".mp3");
			} else {
				clip = UtilSound.PlayVoice("CO1/" + id.ToString(), 10, ".wav");
			}
			return clip.length;
		}

		public float finalCorrect() {

            // Draws 9 to 11; only clip 10 is loaded as mp3.
            int id = UnityEngine.Random.Range(9, 12);

            AudioClip clip;
			if(id == 10){
				clip = UtilSound.PlayVoice("CO1/" + id.ToString(), 10, ".mp3");
			} else {
				clip = UtilSound.PlayVoice("CO1/" + id.ToString(), 10, ".wav");
			}
            return clip.length;
		}

		public float playCheerUpVoice() {
            // Draws one of the clips 1 to 4.
            int id = UnityEngine.Random.Range(1, 5);
            AudioClip clip = UtilSound.PlayVoice("CU1/" + id.ToString(), 10, ".wav");
            return clip.length;
		}

		//--------------------------------------
		// PRIVATE METHODS
		//--------------------------------------

		void OnDestroy(){
			instance = null;
		}
	}
}
