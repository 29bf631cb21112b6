/*
 * Runs a five-round fruit lesson. Awake picks one of three characters at random, instantiates its
 * forest prefab and turns dragging off. Start registers the objectives and starts a shake-tablet
 * effect that leads to startGame, which chains two intro voices into finishIntroVoice, which
 * starts the lesson and the initGame coroutine. Each round sets a random target count, resets the
 * fruits (with a wind gust from the second round on) and enables dragging. eatsCorrectFood counts
 * down to zero, and finish rewards the round and either starts the next one or ends the lesson.
 * The overrides play hints and feedback and return how long their audio takes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Belsadex.Bravetor.Model;
using Belsadex.Bravetor.Lessons.SI;

namespace Belsadex.Bravetor.Lessons.L4 {

    public class SI3Controller : GameController {

        /// <summary>
        /// Number of rounds; also the objective count given to Register and the timesRight value
        /// that picks the final cheer in CO1.
        /// </summary>
        private const int TOTAL_FRUITS = 5;
        /// <summary>
        /// Gap in seconds inserted between chained clips.
        /// </summary>
        private const float TIME_BETWEEN_SOUNDS = 0.3f;

        private Vector2 GRAVITY;
        private Vector2 WIND;

        /// <summary>
        /// Shared access point for SI3Voices and finish; cleared in OnDestroy.
        /// </summary>
        public static SI3Controller instance;

        //--------------------------------------
        // PUBLIC MEMBERS
        //--------------------------------------
        public HintBubble balloon;
        public Fruits fruits;
        public SI3Animal animal;
        public GameObject borders;
        public ElementMover elementMover;
        public GeneralMarker gameElements;
        public MarkerManager marker;
        public TextMesh signal;

        /// <summary>
        /// Fruits still to be eaten this round; set to 1..9 in initGame and decremented in
        /// eatsCorrectFood.
        /// </summary>
        public int numFruits { get; set; }

        public int[] elementOrder { get; set; }

        public int currentRound { get; set; }

        /// <summary>
        /// Needs elementOrder from Start and currentRound within its length.
        /// </summary>
        public ESI3Fruits currentFruitType { get { return (ESI3Fruits) elementOrder [currentRound]; } }


        /// <summary>
        /// While true, Update overwrites the global gravity with a tilt-based value every frame.
        /// </summary>
        private bool normalGravity = false;
        public Character currentAnimal;
        public Transform backButttonGameObject;

        /// <summary>
        /// Guards finishIntroVoice so the lesson and initGame start only once.
        /// </summary>
        private bool isIntroFinished = false;

        //--------------------------------------
        // PRIVATE METHODS
        //--------------------------------------
        void Awake() {
            Util.currentController = gameObject;

            GRAVITY = new Vector2(0f, -9.8f);
            WIND = new Vector2(9.8f, 0f);

            instance = this;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;

            // The filename default covers any character the switch doesn't list.
            currentAnimal = LessonCharacters.GetRandomCharacter (Character.Cowy, Character.Lisa, Character.Billy);

            string filename = "ShakeForestCowy";
            switch (currentAnimal) {
            case Character.Cowy:
                filename = "ShakeForestCowy";
                break;
            case Character.Lisa:
                filename = "ShakeForestLisa";
                break;
            case Character.Billy:
                filename = "ShakeForestBilly";
                break;
            }

            GameObject prefab = ResourcesMgr.instance.LoadFromBundle<GameObject>(
                filename, Bundle.Type.other);
            prefab = GameObject.Instantiate(prefab);
            animal = prefab.GetComponent<SI3Animal>();
            GetComponent<StandByAnimation> ().addAnimal (currentAnimal, prefab, false);
            // Dragging stays off until initGame has placed the fruits.
            elementMover.enabled = false;
        }

        void Start() {
            Register(TOTAL_FRUITS);

            elementOrder = marker.GetElementIndexes();
            // startGame has no other caller in this class, so the intro begins from this effect.
            ShakeTablet.createShakeTabletEffect(ElementsGroup.fruits, gameObject, "startGame", null);

            currentRound = 0;
        }

        private void playSecondIntroVoice() {
            UtilSound.PlayVoice("Other/60", 7, ".wav");
        }

        private void startGame() {
            // Example: if clip 59 lasts 3 s and clip 60 lasts 2 s, clip 60 starts at 3.3 s and
            // finishIntroVoice runs at 5.6 s.
            float delay = UtilSound.PlayVoice("Other/59", 7, ".wav").length + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(playSecondIntroVoice, delay));
            delay += UtilSound.getAudioLength("Other/60" , ".wav") + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(finishIntroVoice, delay));

            animal.show();
        }

        private void finishIntroVoice() {
            if (isIntroFinished == true) {
                return;
            }

            isIntroFinished = true;

            SI3Voices.instance.updateGender();

            _gameManager.SendMessage("StartLesson");
            StartCoroutine(initGame());
        }

        void Update() {
            if (normalGravity) {
                // Adds ten times the device's x and y acceleration to normal gravity; acceleration
                // (0.5, -1) gives (5, -19.8).
                Physics2D.gravity = GRAVITY + (Vector2)Input.acceleration * 10;
            }
        }

        private IEnumerator initGame() {
            yield return new WaitForSeconds (0.1f);

            // 1. CAMBIAMOS EL SIGNAL
            numFruits = Random.Range(1, 10);
            signal.text = numFruits.ToString();

            // 2. ELIMINAMOS LAS FRUTAS
            fruits.destroyAllFruits();

            // 3. AFECTAMOS CON EL VIENTO
            if(currentRound > 0) {
                Physics2D.gravity = WIND;
                UtilSound.PlaySound("Game/wind", ".aif");
                normalGravity = false;
                borders.SetActive(false);

                yield return new WaitForSeconds(2.5f);

                // 4. COLOCAMOS LA GRAVEDAD NORMAL
                Physics2D.gravity = GRAVITY;
            }

            // 5. COLOCAMOS LAS FRUTAS DNV
            fruits.initFruits();
            animal.init();

            yield return new WaitForSeconds(0.5f);

            // 6. PONEMOS NUEVO SONIDO
            borders.SetActive(true);
            normalGravity = true;
            elementMover.enabled = true;
            _gameManager.SendMessage("StartObjective", LessonObjectiveWords.words_L4[currentFruitType]);

        }

        public void backButton() {
            BackPressed();
        }

        public override void ExitGame(){
            // Physics2D.gravity is global, so it is reset before leaving the lesson.
            Physics2D.gravity = GRAVITY;
            _gameManager.Exit();
            UtilSound.PlaySound("General/BACK", ".aif");
            AppController.GetInstance().ExitGame(true);
        }

        void OnDestroy() {
            instance = null;
        }

        /**
		 * Funcion que detectará si el usuario eata la fruta correcta
		 * 
		 **/
        public void eatsCorrectFood() {

            numFruits -= 1;
            signal.text = numFruits.ToString();

            // With fruits left, every coroutine running on this component is stopped before the
            // new count is spoken.
            if(numFruits > 0) {
                StopAllCoroutines();
                SI3Voices.instance.numberVoice();
            } else {
                // If the count goes below zero, finish still starts but Correct is not sent.
                if (numFruits == 0) {

                    _gameManager.SendMessage("Correct");
                }

                StartCoroutine(finish());
            }
        }

        public void eatsIncorrectFood() {
            _gameManager.SendMessage("Incorrect");
        }

        private IEnumerator finish() {
            _gameManager.SendMessage("FinishObjective");

            // Clears the held element so dragging can't continue while the animal finishes.
            instance.elementMover.elementTaken = null;
            instance.elementMover.enabled = false;

            animal.finish();

            yield return new WaitForSeconds(4.5f);

            int pos = -1;
            List<Graphic> markerElements = marker.elements;
            // Looks for the marker element named after the current fruit; the last match wins, and
            // pos stays -1 if none matches.
            for (int i = 0; i < markerElements.Count; i++) {
                if( markerElements[i].name == currentFruitType.ToString() ){
                    pos = i;
                }
            }

            // Rounds 0 to 3 earn a reward and start the next round; round 4 ends the lesson, shows
            // the final marker after 3 s and goes back after 7 s.
            if( currentRound < TOTAL_FRUITS - 1 ){
                marker.RewardEarned(pos, true);
                currentRound++;
                yield return StartCoroutine (initGame());

            }else{

                marker.RewardEarned(pos, false);
                _gameManager.SendMessage("FinishLesson");

                StartCoroutine(Common.functionWithDelay(marker.ShowMarkerFinal, 3));
                StartCoroutine(Common.functionWithDelay(backButton, 7));
            }

        }

        /**
		 * Funciones para el método word
		 * */

        public void playBell() {
            UtilSound.PlayGlobalSound("Ting", 8);
        }

        public override float G1() {
            // Timeline: part 1 now, the count after part 1 plus 0.3 s, the bell right after the
            // count, then the fruit name after the bell plus 0.3 s. The value returned is when the
            // fruit name starts, not when it ends.
            float delay = SI3Voices.instance.wantFruitVoiceG1Part1() + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(SI3Voices.instance.numberVoice, delay));

            delay += SI3Voices.instance.getNumberVoiceLength();
            StartCoroutine(Common.functionWithDelay(playBell, delay));

            delay += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(SI3Voices.instance.OnlyTopic, delay));

            return delay;
        }

        public override float G2() {
            float delay = SI3Voices.instance.wantFruitVoiceG2Part1() + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(SI3Voices.instance.wantFruitVoiceG2Part1_2, delay));

            // Uses the length of G2/43, the clip that wantFruitVoiceG2Part1_2 plays.
            delay += UtilSound.getAudioLength("G2/43" , ".wav") + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(SI3Voices.instance.numberVoice, delay));

            delay += SI3Voices.instance.getNumberVoiceLength() + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(playBell, delay));
            delay += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;

            StartCoroutine(Common.functionWithDelay(SI3Voices.instance.wantFruitVoicePart2, delay));
            return delay;
        }

        public override float G3() {
            float delay = SI3Voices.instance.wantFruitVoiceG3Part1() + TIME_BETWEEN_SOUNDS;

            // The count is spoken only for more than one fruit, and part 3 picks the singular or
            // plural clip to match.
            if(numFruits > 1) {
                StartCoroutine(Common.functionWithDelay(SI3Voices.instance.numberVoice, delay));
                delay += SI3Voices.instance.getNumberVoiceLength() + TIME_BETWEEN_SOUNDS;
            }

            StartCoroutine(Common.functionWithDelay(playBell, delay));
            delay += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;

            StartCoroutine(Common.functionWithDelay(SI3Voices.instance.wantFruitVoicePart2, delay));

            // Part 3 is scheduled after the part 2 clip, but the returned delay stops at the start
            // of part 2.
            float part3Delay = delay + SI3Voices.instance.getPart2Length() + TIME_BETWEEN_SOUNDS;

            if (numFruits > 1) {
                StartCoroutine(Common.functionWithDelay(SI3Voices.instance.wantFruitVoiceG3Part3NotOne, part3Delay));
            } else {
                StartCoroutine(Common.functionWithDelay(SI3Voices.instance.wantFruitVoiceG3Part3One, part3Delay));
            }

            return delay;
        }

        public override float E1() {
            fruits.EnhanceFruits(currentFruitType);

            return 0f;
        }

        /// <summary>
        /// Takes the sprite from the marker element named after the current fruit; the balloon is
        /// shown only if one is found.
        /// </summary>
        public override float B1() {
            Sprite sprite = null;
            List<Graphic> markerElements = marker.elements;
            for (int i = 0; i < markerElements.Count; i++) {
                if(markerElements[i].name == currentFruitType.ToString()) {
                    sprite = markerElements[i].GetComponent<Image>().sprite;
                }
            }

            if(sprite != null) {
                balloon.SetSprite(sprite, "ForestBalloon");
                balloon.enabled = true;
            }

            return 0f;
        }

        public override float B2() {
            return 0f;
        }

        public override float CU1(int timesWrong) {
            return SI3Voices.instance.playCheerUpVoice() + TIME_BETWEEN_SOUNDS;
        }

        public override float CO1(int timesRight) {
            float delay = 0;
            // Rounds 1 to 4 get an ordinary cheer and round 5 the final one; any other value plays
            // nothing and returns only the 0.3 s gap.
            switch (timesRight) {
            case 1:
            case 2:
            case 3:
            case 4:
                delay = SI3Voices.instance.correctVoice();
                break;
            case TOTAL_FRUITS:
                delay = SI3Voices.instance.finalCorrect();
                break;
            }

            return delay + TIME_BETWEEN_SOUNDS;
        }

        public override float FA1(int timesWrong) {
            float delay = SI3Voices.instance.wrongVoice();

            return delay + TIME_BETWEEN_SOUNDS;
        }
    }
}
