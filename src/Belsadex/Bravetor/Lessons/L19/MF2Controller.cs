/*
 * Runs a four-round classroom lesson: quieting the two animals, then placing bags, pencils and
 * books, with the round's word taken from wordList by the inherited round counter. NextObjective
 * resets the blackboard, sends StartObjective to the game manager, waits topicVoiceDelay, then
 * starts that round's task coroutine. That delay is set by whichever G1, G2 or G3 coroutine
 * finished last. The public callbacks AnimalSit, PlaceBag, PlacePencil and PlaceBook track
 * progress. Once a round is complete they send Correct and FinishObjective and run
 * ChangeToPaintState, which grows the blackboard and starts paintState. Repeating voices use
 * InvokeRepeating and CancelInvoke by method name, so those string names must match the method
 * names exactly.
 */
namespace Belsadex.Bravetor.Lessons.L19
{
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using Belsadex.Bravetor.Lessons.MF;
    using SVGImporter;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Random = UnityEngine.Random;

    public class MF2Controller : MFGameController
    {
        /// <summary>
        /// Gap in seconds added after most voice clips before the next step. It is also the fourth
        /// argument of the horn PlaySoundID call, where other calls pass 0.8f, and CO1's return
        /// value.
        /// </summary>
        public const float TIME_BETWEEN_SOUNDS = 0.3f;

        /// <summary>
        /// Number of times playChildVoice plays the letter's sound after its name, 0.6 s apart.
        /// </summary>
        private const short PHONICS_REPEATS = 3;

        public GameObject blackboard;

        public GameObject blackboardFrame;

        /// <summary>
        /// Sorting orders and scales used while the blackboard is enlarged in ChangeToPaintState;
        /// NextObjective puts back the saved initial values.
        /// </summary>
        public int blackboardGrowingSortingOrder;

        public int blackboardFrameGrowingSortingOrder;

        public Vector2 blackboardGrowingScale;

        public Vector2 blackboardFrameGrowingScale;

        /// <summary>
        /// Both need an Animator, an AnimalTouch and a Collider2D, since those are fetched without
        /// null checks.
        /// </summary>
        public GameObject lisa, elliot;

        /// <summary>
        /// Chair indices passed to AnimalSit index chairsUsed, which Awake sizes to this array.
        /// </summary>
        public GameObject[] chairs;

        public GameObject horn;

        /// <summary>
        /// The next bag shown is bags[number of used holders], and the round ends when that count
        /// equals bags.Length, so there must be at least as many holders as bags.
        /// </summary>
        public GameObject[] bags, bagsHolders;

        public GameObject[] pencils;

        public GameObject[] books;

        public GameObject bookshelf, pencilbox;

        /// <summary>
        /// Index of the next pencil or book to show. They are set to 0 only in Awake and advanced
        /// by PlacePencil and PlaceBook.
        /// </summary>
        private int _currentPencil, _currentBook;

        [HideInInspector]
        public bool[] chairsUsed;

        [HideInInspector]
        public bool[] holdersUsed;

        /// <summary>
        /// Indexed by round when sending StartObjective; four entries cover rounds 0 to 3 of the
        /// switch in NextObjective.
        /// </summary>
        private List<string> wordList = new List<string>() { "Quiet", "Bag", "Pencil", "Book" };

        /// <summary>
        /// Restore targets for NextObjective. Scales are captured in Awake and sorting orders in
        /// Start. The blackboard's scale and order are replaced when a later background takes over.
        /// </summary>
        private int _initialBlackboardSortingOrder;

        private int _initialBlackboardFrameSortingOrder;

        private Vector3 _initialBlackboardScale;

        private Vector3 _initialBlackboardFrameScale;

        /// <summary>
        /// Total seconds of the G1/G2/G3 topic voices, written only when one of those coroutines
        /// reaches its end. It is 0 for round 0, because they skip their clips then.
        /// </summary>
        float topicVoiceDelay;

        /// <summary>
        /// Checked by playChildVoice before each repeat, so clearing it ends a sequence that is
        /// already playing.
        /// </summary>
        bool soundPhonemaPlaying;

        /// <summary>
        /// Handles to the running G coroutines so stopGXCoroutines can stop them; each coroutine
        /// sets its own handle to null when it finishes.
        /// </summary>
        IEnumerator g1Ienumerator, g2Ienumerator, g3Ienumerator;

        /// <summary>
        /// Missing references are only logged, and execution continues. The used-flag arrays are
        /// sized to their object arrays here.
        /// </summary>
        void Awake()
        {
            if (lisa == null || elliot == null)
            {
                DebugSystem.LogError("MF2_Controller", "Error. Lisa or Elliot not assigned to Controller script");
            }

            if (chairs == null || chairs.Length == 0)
            {
                DebugSystem.LogError("MF2_Controller", "Error. Chairs not assigned to Controller script");
            }
            else
            {
                chairsUsed = new bool[chairs.Length];
            }

            if (horn == null)
            {
                DebugSystem.LogError("MF2_Controller", "Error. Horn not assigned to Controller script");
            }

            if (bags == null || bags.Length == 0 || bagsHolders == null || bagsHolders.Length == 0)
            {
                DebugSystem.LogError("MF2_Controller", "Error. Bags or bags holders assigned to Controller script are invalid");
            }
            else
            {
                holdersUsed = new bool[bagsHolders.Length];
            }

            if (pencils == null || pencils.Length == 0 || pencilbox == null)
            {
                DebugSystem.LogError("MF2_Controller", "Error. Pencils or pencilbox not assigned to Controller script");
            }

            if (books == null || books.Length == 0 || bookshelf == null)
            {
                DebugSystem.LogError("MF2_Controller", "Error. Books or bookshelf not assigned to Controller script");
            }

            if (blackboard == null || blackboardFrame == null)
            {
                DebugSystem.LogError("MF2_Controller", "Error. Blackboard or blackboardframe not assigned to Controller script");
            }

            _initialBlackboardScale = blackboard.transform.localScale;

            _initialBlackboardFrameScale = blackboardFrame.transform.localScale;

            _currentPencil = 0;

            _currentBook = 0;
        }

        protected override void Start()
        {
            base.Start();

            // The 4 matches the four entries of wordList.
            Register(4);

            _initialBlackboardSortingOrder = blackboard.GetComponent<SpriteRenderer>().sortingOrder;

            _initialBlackboardFrameSortingOrder = blackboardFrame.GetComponent<SVGRenderer>().sortingOrder;

            StartCoroutine(intro());
        }

        /// <summary>
        /// The dance loop keeps playing until startSit stops it by its ID "dance".
        /// </summary>
        IEnumerator intro()
        {
            UtilSound.PlaySoundIDLoop("Game/Dance", "dance", ".wav", 0.8f);
            yield return new WaitForSeconds(UtilSound.PlayVoice("Other/65", 7).length + TIME_BETWEEN_SOUNDS); //Now it’s time to take a class.
            // Repeats voice 66 at once and then every 5 s until startSit cancels it.
            InvokeRepeating("introTimeout", 0f, 5f);

            _gameManager.SendMessage("StartLesson");

            StartCoroutine(NextObjective());
        }

        void introTimeout()
        {
            UtilSound.PlayVoice("Other/66", 7);
        }

        public void backButton()
        { //Called by UI back button.

            BackPressed();
        }

        public override void ExitGame() {

            _gameManager.Exit();

            AppController.GetInstance().ExitGame(true);
        }

        /// <summary>
        /// Shared ending of each round. Both animals react, the blackboard is moved forward by
        /// sorting order and grown over 1.5 s, and after voice 73 the animals freeze while
        /// paintState runs. NextObjective later restores Animator speed, scale and sorting order.
        /// </summary>
        public IEnumerator ChangeToPaintState()
        {
            lisa.GetComponent<Animator>().SetTrigger("touch");

            elliot.GetComponent<Animator>().SetTrigger("touch");

            yield return new WaitForSeconds(2f);

            // Raising the sorting order before the scale tween lets the board draw in front of the
            // scene while it grows.
            blackboard.GetComponent<Renderer>().sortingOrder = blackboardGrowingSortingOrder;

            blackboardFrame.GetComponent<SVGRenderer>().sortingOrder = blackboardFrameGrowingSortingOrder;

            blackboard.transform.DOScale(blackboardGrowingScale, 1.5f);

            blackboardFrame.transform.DOScale(blackboardFrameGrowingScale, 1.5f);

            UtilSound.PlaySoundID("Game/blackboard", "blackboard", ".wav", 0.8f);

            yield return new WaitForSeconds(UtilSound.PlayVoice("Other/73", 7).length);

            // Speed 0 pauses both Animators; NextObjective sets it back to 1.
            lisa.GetComponent<Animator>().speed = 0;

            elliot.GetComponent<Animator>().speed = 0;
					
            StartCoroutine(paintState.startStage());

            yield return new WaitForSeconds(UtilSound.PlayGlobalSound("Ting", 7, 0.8f).length);

            // The prompt clip follows the round: round 2 plays "Other/76".
            UtilSound.PlayVoice("Other/" + (74 + round), 7);
        }

        /// <summary>
        /// Round 0 then waits for animalQuiet or bothQuiet to be called.
        /// </summary>
        IEnumerator startQuiet()
        {

            horn.SetActive(true);

            lisa.GetComponent<AnimalTouch>().enabled = true;

            elliot.GetComponent<AnimalTouch>().enabled = true;

            yield return 0;
        }

        /// <summary>
        /// Stops the given animal. If the other animal's base-layer state is already "SURPRISE 01",
        /// both are treated as quiet and seating starts.
        /// </summary>
        public void animalQuiet(GameObject animal)
        {

            GameObject otherAnimal = animal == lisa ? elliot : lisa;

            animal.GetComponent<Animator>().SetTrigger("stop");

            if (otherAnimal.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SURPRISE 01"))
            {
                StartCoroutine(startSit());
            }
        }

        /// <summary>
        /// Stops only the animals not already in "SURPRISE 01", so an animal already stopped does
        /// not get the trigger a second time.
        /// </summary>
        public void bothQuiet()
        {

            UtilSound.PlaySoundID("Game/Horn", "horn", ".wav", TIME_BETWEEN_SOUNDS);

            if (!lisa.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SURPRISE 01"))
            {
                lisa.GetComponent<Animator>().SetTrigger("stop");
            }

            if (!elliot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SURPRISE 01"))
            {
                elliot.GetComponent<Animator>().SetTrigger("stop");
            }

            StartCoroutine(startSit());
        }

        /// <summary>
        /// Ends the quiet phase and seats the animals: the reminder loop, horn and dance music
        /// stop, then the seating voices play and the chairs slide in.
        /// </summary>
        IEnumerator startSit()
        {
            CancelInvoke("introTimeout");

            horn.SetActive(false);

            UtilSound.StopSoundID("dance");

            // Waits one length of voice 66 so a reminder already playing can finish before voice
            // 67 starts.
            yield return new WaitForSeconds(UtilSound.getAudioLength("Other/66"));

            yield return new WaitForSeconds(UtilSound.PlayVoice("Other/67", 7).length + TIME_BETWEEN_SOUNDS);//Both were silent. Now it’s time.

            yield return new WaitForSeconds(UtilSound.PlayVoice("Other/68", 7).length + TIME_BETWEEN_SOUNDS); //Lisa and Elliot, sit down.

            lisa.GetComponent<Animator>().SetTrigger("happy");

            elliot.GetComponent<Animator>().SetTrigger("happy");

            // The chair slide lasts exactly as long as the slips sound. Each chair's flag is
            // cleared so AnimalSit counts afresh.
            float delay = UtilSound.PlaySoundID("Game/slips", "slips", ".aif", 0.8f).length;

            for (int i = 0; i < chairs.Length; i++)
            {
                chairs[i].SetActive(true);

                chairsUsed[i] = false;

                var pos = chairs[i].transform.position;

                // Only y changes; each chair keeps its own x and z.
                chairs[i].transform.DOMove(new Vector3(pos.x, -1f, pos.z), delay).SetEase(Ease.Linear);
            }

            yield return new WaitForSeconds(delay);

            UtilSound.PlaySoundID("Game/drop", "drop", ".aif", 0.8f);

            yield return new WaitForSeconds(UtilSound.PlayVoice("Other/195", 7).length + TIME_BETWEEN_SOUNDS);//Lisa and Elliot, why are you still standing up?

            float voice69Length = UtilSound.getAudioLength("Other/69");

            // With a 4 s clip 69, the reminder plays now and then every 10 s until endQuiet
            // cancels it.
            InvokeRepeating("sitTimeout", 0f, voice69Length + 6f);

            yield return new WaitForSeconds(voice69Length);

            // Colliders are re-enabled before SitPhase so both animals can be touched again.
            lisa.GetComponent<Collider2D>().enabled = true; //In case one of them wasn't

            elliot.GetComponent<Collider2D>().enabled = true; //in Creepy position

            lisa.GetComponent<AnimalTouch>().SitPhase();

            elliot.GetComponent<AnimalTouch>().SitPhase();

        }

        /// <summary>
        /// The voice ID lets endQuiet stop a reminder that is mid-clip.
        /// </summary>
        void sitTimeout()
        {
            UtilSound.PlayVoiceID("Other/69", 7, "sitTimeoutVoice");
        }

        /// <summary>
        /// Returns at the first unused chair, so endQuiet starts only when every chair is marked.
        /// Repeating an index counts once, and an index outside chairsUsed throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void AnimalSit(int chair)
        {

            chairsUsed[chair] = true;

            for (int i = 0; i < chairsUsed.Length; i++)
            {

                if (!chairsUsed[i])
                {
                    return;
                }
            }

            StartCoroutine(endQuiet());
        }

        IEnumerator endQuiet()
        {

            // Cancels further reminders and stops the one that may be playing, so it does not talk
            // over the result.
            CancelInvoke("sitTimeout");

            UtilSound.StopSoundID("sitTimeoutVoice");

            yield return new WaitForSeconds(0.25f);

            _gameManager.SendMessage("Correct");

            _gameManager.SendMessage("FinishObjective");

            StartCoroutine(ChangeToPaintState());
        }

        /// <summary>
        /// Arms every holder and clears its flag, then shows the first bag.
        /// </summary>
        IEnumerator startBag()
        {

            for (int i = 0; i < holdersUsed.Length; i++)
            {
                bagsHolders[i].GetComponentInChildren<BouncingButton>().enabled = true;

                holdersUsed[i] = false;
            }

            yield return StartCoroutine(appearBag());
        }

        IEnumerator appearBag()
        {

            int usedHolders = 0;

            for (int i = 0; i < holdersUsed.Length; i++)
            {
                if (holdersUsed[i])
                {
                    usedHolders++;
                }
            }

            // Simplifies to usedHolders: with 3 bags and 1 holder used, 3 − (3 − 1) = 1, so
            // bags[1] is shown.
            int currentBag = bags.Length - (bags.Length - usedHolders);

            bags[currentBag].SetActive(true);

            UtilSound.PlaySoundID("Game/slips", "slips", ".aif", 0.8f);

            yield return 0;
        }

        /// <summary>
        /// Marking the same holder twice adds nothing to the count. Before the last bag, running
        /// topic voices are stopped so they do not overlap the CO1/5 clip, and the next bag
        /// appears.
        /// </summary>
        public void PlaceBag(int holder)
        {
            holdersUsed[holder] = true;

            int usedHolders = 0;
            for (int i = 0; i < holdersUsed.Length; i++)
            {
                if (holdersUsed[i])
                {
                    usedHolders++;
                }
            }

            // Compared with bags.Length, not the holder count, so extra holders are allowed.
            if (usedHolders == bags.Length)
            {
                StartCoroutine(endBag());
            }
            else
            {
                if (g1Ienumerator != null)
                {
                    StopCoroutine(g1Ienumerator);

                    g1Ienumerator = null;
                }

                stopGXCoroutines();

                UtilSound.PlayVoice("CO1/5", 7, ".wav");

                StartCoroutine(appearBag());
            }
        }

        IEnumerator endBag()
        {

            // Disarms every holder now that the round is done.
            for (int i = 0; i < bagsHolders.Length; i++)
            {
                bagsHolders[i].GetComponentInChildren<BouncingButton>().enabled = false;
            }

            _gameManager.SendMessage("Correct");

            _gameManager.SendMessage("FinishObjective");

            yield return StartCoroutine(ChangeToPaintState());
        }

        /// <summary>
        /// Arms the pencil box and shows the pencil at _currentPencil.
        /// </summary>
        IEnumerator startPencil()
        {

            pencilbox.GetComponent<BouncingButton>().enabled = true;

            yield return StartCoroutine(appearPencil());
        }

        /// <summary>
        /// Turns back on the collider, button, Pencil script and physics that Pencil switches off
        /// when a pencil is placed. Setting isKinematic to false lets the new pencil drop under
        /// gravity.
        /// </summary>
        IEnumerator appearPencil()
        {

            pencils[_currentPencil].SetActive(true);

            pencils[_currentPencil].GetComponent<Collider2D>().enabled = true;

            pencils[_currentPencil].GetComponentInChildren<BouncingButton>().enabled = true;

            pencils[_currentPencil].GetComponent<Pencil>().enabled = true;

            pencils[_currentPencil].GetComponent<Rigidbody2D>().isKinematic = false;

            UtilSound.PlaySoundID("Game/slips", "slips", ".aif", 0.8f);

            yield return 0;
        }

        /// <summary>
        /// Called by Pencil when one settles in the box. With 3 pencils, calls 1 and 2 show the
        /// next pencil and call 3 ends the round.
        /// </summary>
        public void PlacePencil()
        {
            _currentPencil++;

            if (_currentPencil == pencils.Length)
            {
                StartCoroutine(endPencil());
            }
            else
            {
                stopGXCoroutines();

                UtilSound.PlayVoice("CO1/5", 7, ".wav");

                StartCoroutine(appearPencil());
            }
        }

        IEnumerator endPencil()
        {
            pencilbox.GetComponentInChildren<BouncingButton>().enabled = false;

            _gameManager.SendMessage("Correct");

            _gameManager.SendMessage("FinishObjective");

            StartCoroutine(ChangeToPaintState());

            yield return 0;
        }

        IEnumerator startBook()
        {

            bookshelf.GetComponentInChildren<BouncingButton>().enabled = true;

            yield return StartCoroutine(appearBook());
        }

        /// <summary>
        /// Mirrors appearPencil for the book at _currentBook, including turning physics back on so
        /// it falls.
        /// </summary>
        IEnumerator appearBook()
        {

            books[_currentBook].SetActive(true);

            books[_currentBook].GetComponent<Collider2D>().enabled = true;

            books[_currentBook].GetComponentInChildren<BouncingButton>().enabled = true;

            books[_currentBook].GetComponent<Book>().enabled = true;

            books[_currentBook].GetComponent<Rigidbody2D>().isKinematic = false;

            UtilSound.PlaySoundID("Game/slips", "slips", ".aif", 0.8f);

            yield return 0;
        }

        /// <summary>
        /// Same counting as PlacePencil: the round ends when _currentBook reaches books.Length.
        /// </summary>
        public void PlaceBook()
        {
            _currentBook++;

            if (_currentBook == books.Length)
            {
                StartCoroutine(endBook());
            }
            else
            {
                stopGXCoroutines();

                UtilSound.PlayVoice("CO1/5", 7, ".wav");

                StartCoroutine(appearBook());
            }
        }

        IEnumerator endBook()
        {

            bookshelf.GetComponentInChildren<BouncingButton>().enabled = false;

            _gameManager.SendMessage("Correct");

            _gameManager.SendMessage("FinishObjective");

            yield return StartCoroutine(ChangeToPaintState());
        }

        /// <summary>
        /// Stops the letter sounds from the previous reward and restores the animals and
        /// blackboard. It then either starts the round's task after the topic voices or, after the
        /// last round, leaves through backButton.
        /// </summary>
        public override IEnumerator NextObjective()
        {
            stopSoundPhonema();

            lisa.GetComponent<Animator>().speed = 1;

            elliot.GetComponent<Animator>().speed = 1;

            blackboard.transform.DOScale(_initialBlackboardScale, 1.5f);

            blackboardFrame.transform.DOScale(_initialBlackboardFrameScale, 1.5f);

            // Waits 2 s so the 1.5 s shrink finishes before the sorting order drops, keeping the
            // board in front while it shrinks.
            yield return new WaitForSeconds(2f);

            blackboard.GetComponent<Renderer>().sortingOrder = _initialBlackboardSortingOrder;

            blackboardFrame.GetComponent<SVGRenderer>().sortingOrder = _initialBlackboardFrameSortingOrder;

            // round equal to totalObjectives means every objective is done.
            bool lastRound = round == totalObjectives;

            if (!lastRound)
            {
                if (round > 0)
                {
                    // From round 1 the blackboard reference moves to laterBackground[round − 1]
                    // (round 2 uses index 1). The new board slides to the old board's position,
                    // and its scale and order become the restore targets. The frame is not
                    // swapped.
                    var previousBlackboardPosition = blackboard.transform.position;

                    blackboard = laterBackground[round - 1];

                    _initialBlackboardScale = blackboard.transform.localScale;

                    _initialBlackboardSortingOrder = blackboard.GetComponent<Renderer>().sortingOrder;

                    blackboard.transform.DOMove(previousBlackboardPosition, 1f);
                }

                // Sends the round's word, for example "Bag" for round 1.
                _gameManager.SendMessage("StartObjective", wordList[round]);

                // Waits out the topic voices so the task does not start over them.
                yield return new WaitForSeconds(topicVoiceDelay);

                switch (round)
                {
                    case 0:
                        StartCoroutine(startQuiet()); //shh..., 
                        break;
                    case 1:
                        StartCoroutine(startBag()); //bag, 
                        break;
                    case 2:
                        StartCoroutine(startPencil()); //pencil, 
                        break;
                    case 3:
                        StartCoroutine(startBook()); //book
                        break;
                }
            }
            else
            {
                yield return new WaitForSeconds(3f);
                backButton();
            }
        }

        /// <summary>
        /// Plays one of three praise clips, because the int overload of Random.Range excludes 3.
        /// The base reward starts alongside, and the letter sounds begin after the clip plus the
        /// gap.
        /// </summary>
        public override IEnumerator RewardEarned()
        {
            float delay = 0;

            int rnd = Random.Range(0, 3);
            switch (rnd)
            {
                case 0:
                    delay = UtilSound.PlayVoice("CO1/60", 10).length; //You did it!	
                    break;
                case 1:
                    delay = UtilSound.PlayVoice("CO1/61", 10).length; //You´re the best.
                    break;
                case 2:
                    delay = UtilSound.PlayVoice("CO1/63", 10).length; //I love your choice.
                    break;
            }

            StartCoroutine(base.RewardEarned());

            yield return new WaitForSeconds(delay + TIME_BETWEEN_SOUNDS);

            playSoundPhonema();
        }

        /// <summary>
        /// InvokeRepeating calls a method by name, so this wrapper is what starts the coroutine on
        /// each repeat.
        /// </summary>
        private void playChildVoiceWrapper()
        {
            StartCoroutine(playChildVoice());
        }

        /// <summary>
        /// Plays the letter's name from paintState.lettersName[round], then up to PHONICS_REPEATS
        /// plays of the clip with "2" appended.
        /// </summary>
        IEnumerator playChildVoice()
        {
            yield return new WaitForSeconds(UtilSound.PlayVoice("Other/" + paintState.lettersName[round], 7, ".wav").length + TIME_BETWEEN_SOUNDS); //Name of letter

            for (int i = 0; i < PHONICS_REPEATS; i++)
            {
                // Lets stopSoundPhonema end a sequence that is already playing.
                if (!soundPhonemaPlaying) yield break;

                if (round < paintState.lettersName.Length)
                {
                    UtilSound.PlayVoice("Other/" + paintState.lettersName[round] + "2", 7, ".wav");

                    yield return new WaitForSeconds(.6f);
                }
            }
        }

        private void stopSoundPhonema()
        {
            soundPhonemaPlaying = false;
            CancelInvoke("playChildVoiceWrapper");
        }

        /// <summary>
        /// Restarts the name-and-sound sequence at once and then every 10 s until stopSoundPhonema.
        /// </summary>
        private void playSoundPhonema()
        {
            soundPhonemaPlaying = true;
            InvokeRepeating("playChildVoiceWrapper", 0f, 10f);
        }

        private void playBell()
        {
            UtilSound.PlayGlobalSound("Ting", 7, 1f);
        }

        /// <summary>
        /// Picks the round's word clip; rounds 2 and 3 use 98 and 97. Round 0 or any round past 3
        /// plays nothing, and the length getter below must list the same clip per round so the
        /// waits line up.
        /// </summary>
        private void playWantVoicePart1G1()
        {
            switch (round)
            {
                case 1:
                    UtilSound.PlayVoice("G1/96", 7);
                    break;
                case 2:
                    UtilSound.PlayVoice("G1/98", 7);
                    break;
                case 3:
                    UtilSound.PlayVoice("G1/97", 7);
                    break;
            }
        }

        /// <summary>
        /// Returns 0 for rounds without a clip, so the wait is just the gap.
        /// </summary>
        private float getWantVoiceLengthPart1G1()
        {
            switch (round)
            {
                case 1:
                    return UtilSound.getAudioLength("G1/96");
                case 2:
                    return UtilSound.getAudioLength("G1/98");
                case 3:
                    return UtilSound.getAudioLength("G1/97");
                default:
                    return 0;
            }
        }

        private void playWantVoicePart2G1()
        {
            UtilSound.PlayVoice("G1/99", 7);
        }

        private float getWantVoiceLengthPart2G1()
        {
            return UtilSound.getAudioLength("G1/99");
        }

        private void playWantVoicePart1G2()
        {
            switch (round)
            {
                case 1:
                    UtilSound.PlayVoice("G2/92", 7);
                    break;
                case 2:
                    UtilSound.PlayVoice("G2/94", 7);
                    break;
                case 3:
                    UtilSound.PlayVoice("G2/93", 7);
                    break;
            }
        }

        private float getWantVoiceLengthPart1G2()
        {
            switch (round)
            {
                case 1:
                    return UtilSound.getAudioLength("G2/92");
                case 2:
                    return UtilSound.getAudioLength("G2/94");
                case 3:
                    return UtilSound.getAudioLength("G2/93");
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns 0 at once; the real duration reaches NextObjective through topicVoiceDelay when
        /// the coroutine ends.
        /// </summary>
        public override float G1()
        {

            DebugSystem.Log("G1");

            g1Ienumerator = G1Coroutine();

            StartCoroutine(g1Ienumerator);

            return 0f;
        }

        /// <summary>
        /// Plays four clips in order from round 1 on, adding each wait to delayAcum. With clips of
        /// 2, 1, 1.5 and 1 s the total is 2.3 + 1.3 + 1.8 + 1 = 6.4 s, since the last wait adds no
        /// gap.
        /// </summary>
        IEnumerator G1Coroutine()
        {
            float delay = 0, delayAcum = 0;

            if (round > 0)
            {
                delay = UtilSound.PlayVoice("G1/95", 7).length + TIME_BETWEEN_SOUNDS; //Who else wants...
                delayAcum += delay;
                yield return new WaitForSeconds(delay);

                playBell();
                delay = UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
                delayAcum += delay;
                yield return new WaitForSeconds(delay);

                playWantVoicePart1G1();
                delay = getWantVoiceLengthPart1G1() + TIME_BETWEEN_SOUNDS;
                delayAcum += delay;
                yield return new WaitForSeconds(delay);

                playWantVoicePart2G1();
                delay = getWantVoiceLengthPart2G1();
                delayAcum += delay;
                yield return new WaitForSeconds(delay);
            }

            // Written only here at the end. A coroutine stopped early leaves topicVoiceDelay at
            // its earlier value.
            topicVoiceDelay = delayAcum;

            g1Ienumerator = null;
        }

        public override float G2()
        {

            DebugSystem.Log("G2");

            g2Ienumerator = G2Coroutine();

            StartCoroutine(g2Ienumerator);

            return 0f;
        }

        /// <summary>
        /// Same pattern as G1Coroutine but with three clips, and no gap is added after the word
        /// clip.
        /// </summary>
        IEnumerator G2Coroutine()
        {
            float delay = 0, delayAcum = 0;

            if (round > 0)
            {


                delay = UtilSound.PlayVoice("G2/89_b", 7).length + TIME_BETWEEN_SOUNDS;
                delayAcum += delay;
                yield return new WaitForSeconds(delay); //Who else wants to...

                playBell();
                delay = UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
                delayAcum += delay;
                yield return new WaitForSeconds(delay);

                playWantVoicePart1G2();
                delay = getWantVoiceLengthPart1G2();
                delayAcum += delay;
                yield return new WaitForSeconds(delay);
            }

            topicVoiceDelay = delayAcum;

            g2Ienumerator = null;
        }

        public override float G3()
        {

            DebugSystem.Log("G3");

            g3Ienumerator = G3Coroutine();

            StartCoroutine(g3Ienumerator);

            return 0f;
        }

        /// <summary>
        /// Same as G2Coroutine, except the opening clip is G3/101 in .wav; it reuses the G2 word
        /// clips.
        /// </summary>
        IEnumerator G3Coroutine()
        {
            float delay = 0, delayAcum = 0;

            if (round > 0)
            {


                delay = UtilSound.PlayVoice("G3/101", 7, ".wav").length + TIME_BETWEEN_SOUNDS;
                delayAcum += delay;
                yield return new WaitForSeconds(delay); //Who else wants to...

                playBell();
                delay = UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
                delayAcum += delay;
                yield return new WaitForSeconds(delay);

                playWantVoicePart1G2();
                delay = getWantVoiceLengthPart1G2();
                delayAcum += delay;
                yield return new WaitForSeconds(delay);
            }

            topicVoiceDelay = delayAcum;

            g3Ienumerator = null;
        }

        /// <summary>
        /// Stops whichever topic coroutines are still running and clears their handles, so a later
        /// stop call is not made on a finished coroutine.
        /// </summary>
        private void stopGXCoroutines()
        {
            if (g1Ienumerator != null)
            {
                StopCoroutine(g1Ienumerator);

                g1Ienumerator = null;
            }

            if (g2Ienumerator != null)
            {
                StopCoroutine(g2Ienumerator);

                g2Ienumerator = null;
            }

            if (g3Ienumerator != null)
            {
                StopCoroutine(g3Ienumerator);

                g3Ienumerator = null;
            }
        }

        /// <summary>
        /// The int Random.Range(0, 4) yields 0 to 3, so each of the four clips can be chosen. The
        /// return is the fixed gap, not the clip length.
        /// </summary>
        public override float CO1(int timesRight)
        {

            DebugSystem.Log("CO1");

            int rnd = Random.Range(0, 4); //Let's choose a different line for the Congrats each time the student finds the words

            switch (rnd)
            {
                case 0:
                    UtilSound.PlayVoice("CO1/60", 9); //You did it!	
                    break;
                case 1:
                    UtilSound.PlayVoice("CO1/61", 9); //You´re the best.
                    break;
                case 2:
                    UtilSound.PlayVoice("CO1/63", 9); //I love your choice.
                    break;
                case 3:
                    UtilSound.PlayVoice("CO1/64", 9); //You did a great job.
                    break;
            }

            return TIME_BETWEEN_SOUNDS;
        }

        /// <summary>
        /// This and the following hooks only log their name and return 0; they play no
        /// lesson-specific audio.
        /// </summary>
        public override float FA1(int timesWrong)
        {

            DebugSystem.Log("FA1");

            return 0f;
        }

        public override float CU1(int timesWrong)
        {

            DebugSystem.Log("CU1");

            return 0f;
        }

        public override float E1()
        {

            DebugSystem.Log("E1");

            return 0f;
        }

        public override float B1()
        {

            DebugSystem.Log("B1");

            //no specific

            return 0f;
        }

        public override float B2()
        {

            DebugSystem.Log("B2");

            //no specific

            return 0f;
        }
    }
}
