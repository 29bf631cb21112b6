/*
 * Runs the laundry lesson: Start picks a character, lays out random marker clothes, starts the
 * intro and loops background music. Update grows or shrinks the speech balloon and runs three idle
 * reminders that share timeSinceStarted, each counting only while its washing-machine condition
 * holds. The G, B, CU, CO and FA overrides schedule voice sequences through
 * Common.functionWithDelay and return how long the caller should wait. The lesson events are
 * forwarded to _gameManager by SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine.UI;
using DG.Tweening;

namespace Belsadex.Bravetor.Lessons.L10
{
    public class MH3Controller : GameController
    {
        /// <summary>
        /// Gap in seconds added after each clip before the next scheduled sound.
        /// </summary>
        private const float TIME_BETWEEN_SOUNDS = 0.3f;

        public MarkerManager markerManager;
        public LaundryBasketManager laundryBasketManager;
        public LaundryPinRopeManager laundryPinRopeManager;
        public LaundryCharacterManager laundryCharacterManager;
        public List<MarkerClothes> markerClothes = new List<MarkerClothes>();
        /// <summary>
        /// Built once in Start from markerClothes; Dictionary.Add throws if two entries share the
        /// same LaundryCloth name.
        /// </summary>
        Dictionary<LaundryCloth, Sprite> markerClothesDictionary = new Dictionary<LaundryCloth, Sprite>();
        public LaundryInteractionManager laundryInteractionManager;
        public LaundryIronManager laundryIroningBoardManager;
        public LaundryWashingMachineManager laundryWashingMachineManager;
        public Character animal;
        public Gender gender;
        public Transform charactersParent;
        public GameObject balloon;
        [HideInInspector]
        public bool adjustBalloon;
        [HideInInspector]
        public GameObject character;
        /// <summary>
        /// Shared idle timer: checkBubble, CheckSoap and CheckClothes each add deltaTime while
        /// their condition holds and zero it when they fire; the washing machine manager also
        /// zeroes it.
        /// </summary>
        public float timeSinceStarted;

        // Start is called before the first frame update
        void Start()
        {
            Register(5);
            // Clears only the colour buffer, to transparent, leaving depth untouched.
            GL.Clear(false, true, Color.clear);
            // Order matters: gender and the prefab depend on animal, showUpMove switches on the
            // instantiated character's name, and marker sprites are looked up in the dictionary
            // built here.
            makeDictionaries();
            setRandomAnimal();
            setGender();
            instantiateAnimal();
            showUpMove();
            setRandomMarkerItems();
            laundryCharacterManager.Init();
            StartCoroutine(intro());
            UtilSound.PlaySoundIDLoop("Game/LM1", "Background", ".wav");
        }

        // Update is called once per frame
        void Update()
        {
            adjustBalloonScale();
            checkBubble();
            CheckSoap();
            CheckClothes();
        }

        void makeDictionaries()
        {
            for (int i = 0; i < markerClothes.Count; i++)
                markerClothesDictionary.Add(markerClothes[i].name, markerClothes[i].sprite);
        }

        void setRandomAnimal()
        {
            animal = LessonCharacters.GetRandomCharacter(Character.Billy, Character.Cowy, Character.Elliot,
                Character.Lisa);
        }

        void setGender()
        {
            // Any other character leaves gender at its default value.
            switch (animal)
            {
                case Character.Billy:
                    gender = Gender.Male;
                    break;
                case Character.Cowy:
                    gender = Gender.Female;
                    break;
                case Character.Elliot:
                    gender = Gender.Male;
                    break;
                case Character.Lisa:
                    gender = Gender.Female;
                    break;
            }
        }

        public void GoToMenu()
        {
            BackPressed();
        }

        public override void ExitGame()
        {
            CreateInvisibleObject(laundryIroningBoardManager.renderCamera, "TransparentFX");
            CreateInvisibleObject(laundryIroningBoardManager.checkCamera, "OnlyMyself");
            _gameManager.Exit();
            // Physics2D.gravity is global and outlives this scene, so it is put back to the usual
            // downward value before leaving.
            Physics2D.gravity = new Vector2(0f, -9.81f);
            AppController.GetInstance().ExitGame(true);
        }

        public void CreateInvisibleObject(Camera cameraObj, string layerName)
        {
            // Creates a tiny transparent quad on the given layer, halfway between the camera's
            // near and far planes. For example, with planes at 0.3 and 1000 it sits 500.15 units
            // ahead. It is parented here and has its collider removed so nothing physical hits it.
            var gameObj = GameObject.CreatePrimitive(PrimitiveType.Quad);
            gameObj.name = "Workaround Nexus 6";
            gameObj.layer = LayerMask.NameToLayer(layerName);
            gameObj.transform.parent = gameObject.transform;
            gameObj.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            gameObj.transform.position = cameraObj.transform.position + cameraObj.transform.forward *
                (cameraObj.nearClipPlane + cameraObj.farClipPlane) / 2;

            Material materialWorkaround = new Material(Shader.Find("UI/Default"));
            materialWorkaround.color = new Color32(0, 0, 0, 0);

            MeshRenderer gameObjRenderer = gameObj.GetComponent<MeshRenderer>();
            gameObjRenderer.sharedMaterial = materialWorkaround;

            Destroy(gameObj.GetComponent<Collider>());
        }

        IEnumerator intro()
        {
            laundryWashingMachineManager.OpenDoor();
            yield return new WaitForSeconds(2f);

            // The intro voice starts, and the basket shake, interaction and lesson start right
            // after it, without waiting for the voice; the final wait has nothing after it.
            float delay = UtilSound.PlayVoiceLength("Other/95", 100, ".wav") + TIME_BETWEEN_SOUNDS;
            laundryBasketManager.StartShake();
            laundryInteractionManager.EnableInteraction();
            StartLesson();
            yield return new WaitForSeconds(delay);
        }

        void instantiateAnimal()
        {
            character = Instantiate(ResourcesMgr.instance.LoadFromBundle<GameObject>(
                "Assets/Graphics/Characters/" + animal.ToString() + ".prefab", Model.Bundle.Type.other));
            // Naming the instance after the enum lets showUpMove's string switch match it.
            character.name = animal.ToString();
            character.transform.parent = charactersParent;
            character.GetComponent<Animator>().SetTrigger("Show");
        }

        void showUpMove()
        {
            // Only Elliot and Billy slide in, linearly over 4.8 s: Elliot keeps his y and z, and
            // Billy moves to a fixed x and y. The other characters stay where the prefab puts
            // them.
            switch (character.name)
            {
                case "Elliot":
                    Vector3 positionOld = character.transform.localPosition;
                    character.transform.DOMove(new Vector3(-0.39f, positionOld.y, positionOld.z), 4.8f).SetEase(Ease.Linear);
                    break;
                case "Billy":
                    Vector3 positionOld2 = character.transform.localPosition;
                    character.transform.DOMove(new Vector3(-1.36f, 0.77f, positionOld2.z), 4.8f).SetEase(Ease.Linear);
                    break;
            }
        }

        void setRandomMarkerItems()
        {
            List<int> intsChoosed = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 };
            int index = 1;

            for (int i = 0; i < markerManager.elements.Count; i++)
            {
                // Draws a distinct cloth index from 0 to 7 for each marker element. This needs at
                // least one marker sprite per drawn cloth, or clothSprite is null and reading its
                // name throws.
                int randomInt = intsChoosed[Random.Range(0, intsChoosed.Count)];
                intsChoosed.Remove(randomInt);

                Sprite clothSprite;
                markerClothesDictionary.TryGetValue((LaundryCloth)randomInt, out clothSprite);

                var elementImage = markerManager.elements[i].GetComponent<Image>();
                elementImage.sprite = clothSprite;
                elementImage.name = clothSprite.name;
                index++;

                ((LaundryBasketManager)laundryBasketManager).EnableStarterCloth((LaundryCloth)randomInt);
            }
        }

        void checkBubble()
        {
            // Runs only while no clothes have gone into the machine. Every 8 s it replays the
            // washing hint and points at the machine with the balloon.
            if (((LaundryWashingMachineManager)laundryWashingMachineManager).leftClothes != 5)
                return;

            timeSinceStarted += Time.deltaTime;

            if (timeSinceStarted > 8f &&
                ((LaundryWashingMachineManager)laundryWashingMachineManager).leftClothes == 5)
            {
                timeSinceStarted = 0;
                UtilSound.PlayVoiceID("Other/95", 130, "Washing", ".wav");
                StartCoroutine(ShowBubble("WashingMachine"));
            }
        }

        void CheckSoap()
        {
            // Runs once the machine is full (leftClothes at 0 or below) and repeats the soap hint
            // every 8 s until soapEntered is set.
            if (((LaundryWashingMachineManager)laundryWashingMachineManager).leftClothes > 0)
                return;

            timeSinceStarted += Time.deltaTime;

            if (timeSinceStarted > 8f &&
                !((LaundryWashingMachineManager)laundryWashingMachineManager).soapEntered)
            {
                timeSinceStarted = 0;
                UtilSound.PlayVoiceID("Other/97", 132, "Washing", ".wav");
            }
        }

        void CheckClothes()
        {
            if (!((LaundryWashingMachineManager)laundryWashingMachineManager).CanStartTending())
                return;

            timeSinceStarted += Time.deltaTime;

            // The interval grows with the clip it repeats. For example, a 3 s "Other/100" clip
            // gives a reminder every 13 s.
            if (timeSinceStarted > 10 + UtilSound.getAudioLength("Other/100", ".wav"))
            {
                timeSinceStarted = 0f;
                UtilSound.PlayVoice("Other/100", 133, ".wav");
            }
        }

        public IEnumerator ShowBubble()
        {
            for (int i = 0; i < balloon.transform.childCount; i++)
                balloon.transform.GetChild(i).gameObject.SetActive(false);

            // Shows only the balloon child named after the pin rope's wanted cloth; with no match,
            // the balloon grows empty.
            for (int i = 0; i < balloon.transform.childCount; i++)
                if (balloon.transform.GetChild(i).name ==
                    ((LaundryPinRopeManager)laundryPinRopeManager).wantedCloth.ToString())
                    balloon.transform.GetChild(i).gameObject.SetActive(true);

            // adjustBalloonScale grows the balloon while this flag is set, then shrinks it once
            // the 2 s wait clears it.
            adjustBalloon = true;

            yield return new WaitForSeconds(2f);

            adjustBalloon = false;
        }

        public IEnumerator ShowBubble(string name)
        {
            for (int i = 0; i < balloon.transform.childCount; i++)
                balloon.transform.GetChild(i).gameObject.SetActive(false);

            for (int i = 0; i < balloon.transform.childCount; i++)
                if (balloon.transform.GetChild(i).name == name)
                    balloon.transform.GetChild(i).gameObject.SetActive(true);

            adjustBalloon = true;

            yield return new WaitForSeconds(2f);

            adjustBalloon = false;
        }

        void adjustBalloonScale()
        {
            if (adjustBalloon)
                balloon.transform.localScale =
                    Vector3.Lerp(balloon.transform.localScale, Vector3.one, Time.deltaTime * 4f);
            else
                balloon.transform.localScale =
                    Vector3.Lerp(balloon.transform.localScale, Vector3.zero, Time.deltaTime * 4f);
        }

        public float wantClothVoiceG1Part1()
        {
            return UtilSound.PlayVoiceLength("G1/32", 121, ".wav");
        }

        public float wantClothVoiceG2Part1()
        {
            // Each character gets its own G2 clip; any other value plays nothing and returns 0.
            switch (animal)
            {
                case Character.Billy:
                    return UtilSound.PlayVoiceLength("G2/35", 121, ".mp3");
                case Character.Cowy:
                    return UtilSound.PlayVoiceLength("G2/33", 121, ".mp3");
                case Character.Elliot:
                    return UtilSound.PlayVoiceLength("G2/36", 121, ".mp3");
                case Character.Lisa:
                    return UtilSound.PlayVoiceLength("G2/34", 121, ".mp3");
                default:
                    return 0f;
            }
        }

        public float wantClothVoiceG3Part1()
        {
            if (gender == Gender.Female) return UtilSound.PlayVoiceLength("G3/68", 121, ".mp3");

            return UtilSound.PlayVoiceLength("G3/69", 121, ".mp3");
        }

        public void wantClothVoicePart2()
        {
            ((LaundryWashingMachineManager)laundryWashingMachineManager).washingMachineListener.clothesVoice(
                ((LaundryPinRopeManager)laundryPinRopeManager).wantedCloth);
        }

        public float wantClothVoicePart2Length()
        {
            return ((LaundryWashingMachineManager)laundryWashingMachineManager).washingMachineListener.clothesVoiceLength(
                ((LaundryPinRopeManager)laundryPinRopeManager).wantedCloth);
        }

        public void wantClothVoiceG3Part3()
        {
            // The integer Random.Range excludes its upper bound, so clip 17 or 18 plays.
            int randomInt = Random.Range(17, 19);
            UtilSound.PlayVoice("G3/" + randomInt, 121, ".wav");
        }

        // GameController
        public void Correct()
        {
            _gameManager.SendMessage("Correct");
        }

        public void Incorrect()
        {
            _gameManager.SendMessage("Incorrect");
        }
        
        // GameController
        public void StartLesson()
        {
            _gameManager.SendMessage("StartLesson");
        }

        public void StartObjective(string objective)
        {
            _gameManager.SendMessage("StartObjective", objective);
        }

        public void FinishObjective()
        {
            _gameManager.SendMessage("FinishObjective");
        }

        public void FinishLesson()
        {
            _gameManager.SendMessage("FinishLesson");
        }

        public void playBell()
        {
            UtilSound.PlayGlobalSound("Ting", 121);
        }

        public override float G1()
        {
            // Timeline example: with a 2.0 s first clip and a 0.5 s bell, the bell rings at 2.3 s
            // and the cloth name at 3.1 s; 3.1 is returned.
            var time = wantClothVoiceG1Part1() + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(playBell, time));

            time += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(wantClothVoicePart2, time));
            return time;
        }

        public override float G2()
        {
            var time = wantClothVoiceG2Part1() + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(playBell, time));

            time += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(wantClothVoicePart2, time));
            return time;
        }

        public override float G3()
        {
            float time = wantClothVoiceG3Part1() + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(playBell, time));

            time += UtilSound.getSoundLength("Ting") + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(wantClothVoicePart2, time));

            // The closing clip is queued after the cloth name's length plus the gap, but the
            // returned time still ends at the start of the cloth name.
            var time2 = time + wantClothVoicePart2Length() + TIME_BETWEEN_SOUNDS;
            StartCoroutine(Common.functionWithDelay(wantClothVoiceG3Part3, time2));
            return time;
        }

        public override float E1()
        {
            return 0;
        }

        public override float B1()
        {
            // Returns 0, so the caller doesn't wait out the 2 s balloon.
            StartCoroutine(ShowBubble());
            return 0;
        }

        public override float B2()
        {
            return 0;
        }

        public override float CU1(int timesWrong)
        {
            return laundryPinRopeManager.cheerUp() + TIME_BETWEEN_SOUNDS;
        }

        public override float CO1(int timesRight)
        {
            // The wait covers only the ironing board's voice; clothToMarker runs alongside it as
            // its own coroutine.
            var time = laundryIroningBoardManager.correctVoice(timesRight) + TIME_BETWEEN_SOUNDS;
            StartCoroutine(laundryIroningBoardManager.clothToMarker());
            return time;
        }

        public override float FA1(int timesWrong)
        {
            return laundryPinRopeManager.wrongVoice() + TIME_BETWEEN_SOUNDS;
        }

        /// <summary>
        /// Serializable so markerClothes can be filled in the Inspector; name is the dictionary key
        /// and must be unique.
        /// </summary>
        [System.Serializable]
        public class MarkerClothes
        {
            public LaundryCloth name;
            public Sprite sprite;
        }
    }
}
