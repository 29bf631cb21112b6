/*
 * Runs a kitchen feeding lesson: it spawns a random animal, gives each progress marker a distinct
 * random food, and then asks for one of those foods at a time, each with a random cooking style.
 * Start must run first, because Init sizes the objective count from the markers, the food draw
 * depends on that count, and the intro coroutine reads WantedFood. Correct counts objectives down
 * and either draws the next food or calls Finish. The G, E, B, CU, CO and FA overrides are hint
 * and feedback hooks; each returns a number of seconds, built from voice lengths plus a fixed gap.
 */
using Belsadex.Bravetor.Lessons.MH;
using Belsadex.Bravetor.Model;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L21
{
    public class KitchenController : GameController
    {
        /// <summary>
        /// Gap in seconds added after each voice or sound, so that queued clips do not overlap.
        /// </summary>
        protected const float TIME_BETWEEN_SOUNDS = 0.25f;

        [HideInInspector]
        public KitchenComponents Components;

        [HideInInspector]
        public KitchenVoices Voices;

        [HideInInspector]
        public Character Animal;

        [HideInInspector]
        public Gender Gender;

        [HideInInspector]
        public FoodModel WantedFood;

        [HideInInspector]
        public CookType CookedType;

        /// <summary>
        /// Counts down in Correct; when it reaches zero the lesson finishes.
        /// </summary>
        [HideInInspector]
        public int RemainingObjectives;

        public int FoodSortingOrder;

        public float FoodDepth;

        protected GameObject m_character;
        private int m_numObjectives;
        /// <summary>
        /// Foods still to be asked for; SelectNextRandomFood removes each one as it becomes
        /// WantedFood.
        /// </summary>
        private System.Collections.Generic.List<FoodModel> m_foodSelected;

        // Use this for initialization
        public void Start()
        {
            // Must come before Register and SelectAllRandomFood, since both read the objective
            // count it sets.
            Init();

            Register(m_numObjectives);
            SelectRandomAnimal();
            SelectAllRandomFood();
            SelectNextRandomFood();

            StartCoroutine(IntroVoiceCorroutine());

            // Needs m_character, so it has to follow SelectRandomAnimal.
            Components.SetBackgroundColors(m_character.GetComponent<AnimalModel>());

            m_character.GetComponent<AnimalTween>().ShowUp();
            m_character.GetComponent<Animator>().SetTrigger("Show");

            //Sounds
            AudioEngine.Sound(Components.MusicBackground, "Background").Loop(true).SetFormat(AudioFormat.aif).SetVolume(0.8f).Play();
        }

        void Update()
        {
            SetOutline();
        }

        public void Init()
        {
            // One objective per marker element, so each marker stands for one food to serve.
            m_numObjectives = Components.MarkerManager.elements.Count;
            RemainingObjectives = m_numObjectives;
        }

        public void GoToMenu()
        {
            BackPressed();
        }

        public override void ExitGame()
        {
            _gameManager.Exit();
            AudioEngine.StopAll();
            AppController.GetInstance().ExitGame(true);
        }

        public void SelectRandomAnimal()
        {
            // The integer overload of Random.Range excludes its upper bound, so any index of
            // AnimalsInLesson can be picked.
            Animal = Components.AnimalsInLesson[Random.Range(0, Components.AnimalsInLesson.Length)];

            // The character prefab is loaded from the bundle by the animal's enum name, and the
            // instance is renamed to the same name.
            m_character = Instantiate(ResourcesMgr.instance.LoadFromBundle<GameObject>(Animal.ToString(), Bundle.Type.other));
            m_character.SetActive(false);
            m_character.name = Animal.ToString();
            m_character.transform.parent = Components.CharactersParent.transform;
            m_character.SetActive(true);

            // Read from the spawned model and used later to pick gender-specific voice lines.
            Gender = m_character.GetComponent<AnimalModel>().Gender;
        }

        /// <summary>
        /// Draws foods without replacement for each objective, so no two markers get the same food.
        /// For example, with 5 foods and 3 markers, the pool [0..4] shrinks by one random entry per
        /// marker. FoodToEat needs at least as many entries as there are markers.
        /// </summary>
        public void SelectAllRandomFood()
        {
            System.Collections.Generic.List<int> elementsDone = new System.Collections.Generic.List<int>();
            m_foodSelected = new System.Collections.Generic.List<FoodModel>();
            for (int i = 0; i < Components.FoodToEat.Length; i++)
            {
                elementsDone.Add(i);
            }

            for (int i = 0; i < RemainingObjectives; i++)
            {
                int random = Random.Range(0, elementsDone.Count);
                FoodModel newFood = Components.FoodToEat[elementsDone[random]];

                elementsDone.Remove(elementsDone[random]);

                Components.MarkerManager.elements[i].GetComponent<Image>().sprite = newFood.Marker;
                // The marker's name becomes the food's objective string, which GiveReward later
                // matches to find the marker to tick.
                Components.MarkerManager.elements[i].name = newFood.Objective;

                m_foodSelected.Add(newFood);
            }
        }

        public void SelectNextRandomFood()
        {
            // With nothing left to draw, WantedFood and CookedType keep their previous values.
            if (m_foodSelected.Count <= 0)
                return;

            // Yields 0 or 1, so only the first two CookType values are ever asked for.
            CookedType = (CookType)Random.Range(0, 2);

            WantedFood = m_foodSelected[Random.Range(0, m_foodSelected.Count)];
            m_foodSelected.Remove(WantedFood);
        }

        protected virtual IEnumerator IntroVoiceCorroutine()
        {
            // Each wait is the clip's length plus the gap, so the second voice starts only after
            // the first one ends.
            float delay = AudioEngine.Voice("Other/1").SetFormat(AudioFormat.wav).Play().GetLength() + TIME_BETWEEN_SOUNDS;

            yield return new WaitForSeconds(delay);

            delay = AudioEngine.Voice(Components.VoiceIntro).SetFormat(AudioFormat.mp3).Play().GetLength() + TIME_BETWEEN_SOUNDS;

            yield return new WaitForSeconds(delay);

            // The lesson, the first objective and the fridge door start only after both intro
            // voices have played.
            _gameManager.StartLesson();
            _gameManager.StartObjective(WantedFood.Objective);

            Components.FridgeManager.SetCanOpen(true);
            Components.FridgeManager.OpenDoor();
        }

        public IEnumerator GiveReward()
        {
            Components.MarkerManager.ShowMarker();

            // Every marker whose name equals the wanted objective is marked, not just the first
            // one.
            for (int i = 0; i < Components.MarkerManager.elements.Count; i++)
            {
                if (Components.MarkerManager.elements[i].name == WantedFood.Objective)
                {
                    Components.MarkerManager.MarkElement(i);
                }
            }

            yield return new WaitForSeconds(2.0f);
            Components.MarkerManager.CloseMarker();
        }

        public void FoodChosen()
        {
            StartCoroutine(FoodChosenCoroutine());
        }

        public IEnumerator FoodChosenCoroutine()
        {


            // A short pause, then a wait for the full length of the voice clip, before the touched
            // food's own line is played.
            yield return new WaitForSeconds(0.4f);
            yield return new WaitForSeconds(AudioEngine.Voice("Other/51").SetFormat(AudioFormat.wav).Play().GetLength());
            Voices.SelectedFood(Components.InteractionManager.FoodTouched.Objective);
        }

        public IEnumerator Correct()
        {
            _gameManager.Correct();
            _gameManager.FinishObjective();

            // The 3-second wait lets the reward animation and voice play out before the next food
            // is drawn.
            yield return new WaitForSeconds(3.0f);

            RemainingObjectives -= 1;

            if (RemainingObjectives <= 0)
            {
                StartCoroutine(Finish());
            }
            else
            {
                SelectNextRandomFood();
                _gameManager.StartObjective(WantedFood.Objective);
            }
        }

        public void Incorrect()
        {
            if (_gameManager.IsObjectiveInProgress())
            {
                _gameManager.Incorrect();
            }
        }

        public IEnumerator Finish()
        {
            _gameManager.FinishLesson();

            // Keeps a running win count in PlayerPrefs, starting at 1 when the key does not exist
            // yet.
            if (!PlayerPrefs.HasKey("Game1Wins")){
				PlayerPrefs.SetInt("Game1Wins", 1);
			} else {
				PlayerPrefs.SetInt("Game1Wins", PlayerPrefs.GetInt("Game1Wins") + 1);
			}

            // Turns off the colliders of all spawned food so nothing can be picked up while the
            // ending plays.
            for (int i = 0; i < Components.FoodParent.transform.childCount; i++)
            {
                Components.FoodParent.transform.GetChild(i).GetComponent<Collider2D>().enabled = false;
            }
            Components.InteractionManager.enabled = false;
            Components.FridgeManager.CloseDoor();
            Components.MarkerManager.ShowMarkerFinal();
            // How long to wait comes from the animal's model, so each character can set its own
            // ending length.
            yield return new WaitForSeconds(m_character.GetComponent<AnimalModel>().SecondsToWaitEnding);
            GoToMenu();
        }

        /// <summary>
        /// Runs every frame. While the wanted food is being held, it lights the microwave outline
        /// for Grilled or the pan outline for Fried; releasing the mouse hides both.
        /// </summary>
        public void SetOutline()
        {
            if (Components.InteractionManager.ObjectTouched == null) return;

            if (WantedFood.Objective == Components.InteractionManager.ObjectTouched.name)
            {
                if (CookedType == CookType.Grilled && Components.InteractionManager.ObjectTouched.tag == "KitchenFood")
                {
                    Components.MicrowaveManager.MicrowaveListener.Outline.SetActive(true);
                }
                if (CookedType == CookType.Fried && Components.InteractionManager.ObjectTouched.tag == "KitchenFood")
                {
                    Components.PanManager.PanListener.Outline.SetActive(true);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                Components.MicrowaveManager.MicrowaveListener.Outline.SetActive(false);
                Components.PanManager.PanListener.Outline.SetActive(false);
            }
        }

        /// <summary>
        /// Returns false here, so E1 never bounces anything unless a subclass overrides this.
        /// </summary>
        protected virtual bool CanDoEnhancement()
        {
            return false;
        }

        /// <summary>
        /// Bounces the first fridge item and the first spawned food whose object name matches
        /// WantedFood.ToString().
        /// </summary>
        protected virtual void Enhancement()
        {
            for (int i = 0; i < Components.FridgeManager.food.Count; i++)
            {
                if(Components.FridgeManager.food[i].name == WantedFood.ToString())
                {
                    Components.FridgeManager.food[i].GetComponent<EnhacementBouncing>().StartBouncing();
                    break;
                }
            }

            for (int i = 0; i < Components.FoodParent.transform.childCount; i++)
            {
                if (Components.FoodParent.transform.GetChild(i).gameObject.name == WantedFood.ToString())
                {
                    Components.FoodParent.transform.GetChild(i).gameObject.GetComponent<EnhacementBouncing>().StartBouncing();
                    return;
                }
            }

        }

        public void PlayBell()
        {
            var bell = AudioEngine.Sound("Ting").SetFromBundle(false).Play();
        }

        /// <summary>
        /// Schedules the bell at `delay`, then the second part of the request after the bell plus
        /// the gap, and returns when that part ends. For example, with delay 2, a 0.5 s bell and a
        /// 1.5 s part: the bell plays at 2, the part at 2.75, and the method returns 4.5.
        /// </summary>
        public float PlayBellAndFood(float delay)
        {
            StartCoroutine(Common.functionWithDelay(PlayBell, delay));
            delay += AudioEngine.Sound("Ting").SetFromBundle(false).GetLength() + TIME_BETWEEN_SOUNDS;

            StartCoroutine(Common.functionWithDelay(Voices.WantFoodPart2, delay));
            delay += Voices.WantFoodPart2Length() + TIME_BETWEEN_SOUNDS;

            return delay;
        }

        // override enhancements
        public override float G1()
        {
            Debug.Log("G1");
            // The first part of the request plays now, so the bell is offset by its length plus
            // the gap.
            float delay = Voices.WantFoodG1Part1() + TIME_BETWEEN_SOUNDS;

            delay = PlayBellAndFood(delay);

            return delay;
        }

        public override float G2()
        {
            Debug.Log("G2");
            float delay = Voices.WantFoodG2Part1() + TIME_BETWEEN_SOUNDS;

            delay = PlayBellAndFood(delay);

            return delay;
        }

        public override float G3()
        {
            Debug.Log("G3");
            float delay = Voices.WantFoodG3Part1() + TIME_BETWEEN_SOUNDS;

            delay = PlayBellAndFood(delay);

            // play last part
            StartCoroutine(Common.functionWithDelay(Voices.WantFoodG3Part3, delay));

            // Part three starts at `delay`, so the total length is that plus the part's own
            // length, with no trailing gap.
            return delay + Voices.WantFoodG3Part3Length();
        }

        public override float E1()
        {
            Debug.Log("E1");
            if(CanDoEnhancement())
            {
                Enhancement();
            }

            return 0.0f;
        }

        public override float B1()
        {
            Debug.Log("B1");

            // Balloon
            Components.Balloon.GetComponent<HintBubble>().SetSprite(WantedFood.FreshCooked, "OceanBalloon");
            Components.Balloon.GetComponent<HintBubble>().enabled = true;

            return 0.0f;
        }

        public override float B2()
        {
            Debug.Log("B2");

            return 0.0f;
        }

        public override float CU1(int timesWrong)
        {
            Debug.Log("CU1");

            return Voices.CheerUp() + TIME_BETWEEN_SOUNDS;
        }

        public override float CO1(int timesRight)
        {
            Debug.Log("CO1");

            // The marker reward runs on its own coroutine, and only the voice length is returned
            // to the caller.
            StartCoroutine(GiveReward());

            return Voices.Right();
        }

        public override float FA1(int timesWrong)
        {
            Debug.Log("FA1");

            return Voices.Wrong() + TIME_BETWEEN_SOUNDS;
        }
    }
}
