/*
 * Runs one bathroom lesson. On start it picks one of four characters, sets the gender from that
 * choice, and instantiates the character prefab from a bundle. It then plays looping music and,
 * after an intro voice, starts the lesson and enables interaction. The game manager then calls the
 * G1/G2/G3, E1, B1, CU1, CO1 and FA1 overrides, and each one branches on the private step counter.
 * That counter starts at 1 and only CO1 advances it, so each correct answer moves every hook to
 * the next of five steps. Most hooks return the seconds of audio they started, with padding added,
 * so the caller can wait that long.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belsadex.Bravetor.Lessons.MH;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Model;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class MH4Controller : GameController
    {
        #region Constants
        /// <summary>
        /// Seconds of silence used both as the gap after each clip in a sequence and as padding
        /// added to single-clip lengths.
        /// </summary>
        public const float TIME_BETWEEN_SOUNDS = 0.3f;
        #region HEL registers
        private static Dictionary<string, int> helRegisters;
        #endregion
        #endregion

        //MH public variables
        #region Initial Activity
        public MarkerManager markerManager;
        public BathroomInteractionManager bathroomInteractionManager;
        #endregion
        #region Shower Activity
        public BathroomShowerManager bathroomShowerManager;
        #endregion
        #region Dryer Activity
        public BathroomDryerManager bathroomDryerManager;
        #endregion
        #region Brush Activity
        public BathroomBrushManager bathroomBrushManager;
        #endregion
        #region Tap Activity
        public BathroomTapManager bathroomTapManager;
        #endregion
        #region Toothbrush Activity
        public ToothbrushListener toothBrushListener;
        #endregion
        #region Sponge Activity
        public SpongeListener spongeListener;
        #endregion
        #region Glass Activity
        public GlassListener glassListener;
        #endregion
        #region Character
        /// <summary>
        /// SpongeListener reads spongeCollider from this field to decide whether the sponge is over
        /// the character.
        /// </summary>
        public BathroomCharacterSetup characterSetup;
        /// <summary>
        /// Set by setRandomAnimal in Start. It selects the prefab, the gender and the name clip in
        /// G2Step1.
        /// </summary>
        public Character animal;
        public Gender gender;
        //---------------------------------------------------//
        public Transform charactersParent;
        /// <summary>
        /// Replaced in Start by the instantiated prefab. ShowCharacter switches on its name.
        /// </summary>
        public GameObject character;
        /// <summary>
        /// Its children are the alternative pictures. ShowBalloonBubble activates one of them, and
        /// Update scales the whole balloon.
        /// </summary>
        public GameObject balloon;
        //---------------------------------------------------//
        private bool adjustBalloon;
        /// <summary>
        /// Seconds the balloon has been held open. Update adds to it only while adjustBalloon is
        /// true.
        /// </summary>
        private float timeShowingBalloon;
        /// <summary>
        /// After 2 seconds open, Update clears adjustBalloon and the balloon shrinks back toward
        /// zero.
        /// </summary>
        private float timeToShowBalloon = 2f;

        #endregion        

        #region Private fields
        /// <summary>
        /// Current lesson step, 1 to 5. After the fifth CO1 it becomes 6, and then G1, G2 and G3
        /// return 0 and play nothing.
        /// </summary>
        int step = 1;
        #endregion

        #region Initial methods
        void Start()
        {
            step = 1;

            //Prevent interactions
            bathroomInteractionManager.enabled = false;

            // The order matters: gender is derived from animal, and the prefab path and object
            // name are built from animal.
            setRandomAnimal();
            setGender();
            instantiateAnimal();

            Register(5);

            //Play Music Lesson
            AudioEngine.Sound("Game/BM1", "music", ".wav").SetVolume(50f).Loop(true).Play(false);

            // Interaction stays disabled until this coroutine finishes, so the player cannot act
            // during the intro voice.
            StartCoroutine(introVoice());

            // Runs right after instantiation, while the prefab's Show trigger is already set.
            ShowCharacter();
        }

        private void Update()
        {
            // Runs every frame, so the balloon eases toward full size while adjustBalloon is true
            // and toward zero otherwise.
            adjustBalloonScale();

            if(adjustBalloon)
            {
                timeShowingBalloon += Time.deltaTime;
                // Once the open time reaches timeToShowBalloon, the timer resets and the balloon
                // starts shrinking on the following frames.
                if(timeShowingBalloon >= timeToShowBalloon)
                {
                    adjustBalloon = false;
                    timeShowingBalloon = 0;
                }
            }

        }

        private void setRandomAnimal()
        {
            animal = LessonCharacters.GetRandomCharacter(Character.Billy, Character.Cowy, Character.Elliot, Character.Lisa);
        }

        private void setGender()
        {
            // Billy and Elliot are male, and Cowy and Lisa are female. Gender then chooses between
            // the plain and "bis" clips throughout the lesson.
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

        private void instantiateAnimal()
        {
            // The prefab path is built from the enum name, for example Character.Cowy loads
            // "Assets/Graphics/Characters/Cowy.prefab".
            character = Instantiate(ResourcesMgr.instance.LoadFromBundle<GameObject>("Assets/Graphics/Characters/" + animal.ToString() + ".prefab", Bundle.Type.other));
            character.transform.parent = charactersParent;
            character.SetActive(false);
            // The name is set to the enum string because ShowCharacter matches on "Elliot" and
            // "Billy".
            character.name = animal.ToString();
            character.SetActive(true);
            // Resets the mouth material's _Cleanness value to 0 at the start of the lesson.
            character.GetComponent<BathroomCharacterSetup>().mouthMaterial.SetFloat("_Cleanness", 0);
            character.GetComponent<Animator>().SetTrigger("Show");
        }

        void ShowCharacter()
        {
            // Only Elliot and Billy get an off-screen start and a tween into place. The other
            // characters stay where instantiation and parenting left them.
            switch (character.name)
            {
                case "Elliot":
                    character.transform.position = new Vector3(-35, 4.4f, 0);
                    character.transform.DOMoveX(-10.6f, 4.35f);
                    break;
                case "Billy":
                    character.transform.position = new Vector3(-40, 20f, 0);
                    character.transform.DOMove(new Vector3(-15.6f, 12, 0), 4.2f);
                    break;
            }
        }

        IEnumerator introVoice()
        {
            // The 2-second delay comes before the voice. The second wait then lasts as long as the
            // voice clip, so the lesson starts only after the clip ends.
            yield return new WaitForSeconds(2f);

            // If gender matched neither case, there would be no voice and no wait before the
            // lesson starts.
            switch (gender)
            {
                case Gender.Female:
                    yield return new WaitForSeconds(AudioEngine.Voice("Other/68bis").Play(false).GetLength());
                    break;
                case Gender.Male:
                    yield return new WaitForSeconds(AudioEngine.Voice("Other/68").Play(false).GetLength());
                    break;
            }

            _gameManager.SendMessage("StartLesson");
            // The first objective is the toothbrush word, which matches step 1's toothbrush
            // balloon and shake.
            _gameManager.SendMessage("StartObjective", LessonObjectiveWords.words_L12[BathroomObjects.Toothbrush]);

            // From this point on the player can touch bathroom objects.
            bathroomInteractionManager.enabled = true;
        }
        #endregion

        #region Audio methods
        public void ShowBalloonBubble(string name)
        {
            // The open timer is not reset here. Update alone resets it, after it reaches
            // timeToShowBalloon.
            adjustBalloon = true;

            // All children are hidden first, so only the named picture remains. If no child
            // matches the name, the balloon grows with nothing shown.
            for (int i = 0; i < balloon.transform.childCount; i++)
            {
                balloon.transform.GetChild(i).gameObject.SetActive(false);
            }

            // Every child whose name matches is activated, so duplicate names would show together.
            for (int i = 0; i < balloon.transform.childCount; i++)
            {
                if (balloon.transform.GetChild(i).name == name)
                {
                    balloon.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }

        void adjustBalloonScale()
        {
            if(adjustBalloon)
            {
                // Each frame closes a fraction of the gap equal to deltaTime × 3. At 60 fps that
                // is 0.05, so from scale 0 the first frame gives 0.05 and the next gives about
                // 0.0975.
                balloon.transform.localScale = Vector3.Lerp(balloon.transform.localScale, Vector3.one, Time.deltaTime * 3);
            }
            else
            {
                balloon.transform.localScale = Vector3.Lerp(balloon.transform.localScale, Vector3.zero, Time.deltaTime * 3);
            }
        }
        #endregion

        #region OnMouseDown methods
        // For sound animations

        public void SendMessageToGameManager(string message, string param = null)
        {
            // A null or empty param sends the message with no argument. Otherwise the string is
            // passed as the message parameter.
            if (string.IsNullOrEmpty(param))
            {
                _gameManager.SendMessage(message);
            }
            else
            {
                _gameManager.SendMessage(message, param);
            }
        }

        #endregion

        #region Exit methods      
        public void backButton()
        {
            BackPressed();
        }

        public override void ExitGame()
        {
            // The back sound is started before the game manager exits and the app leaves to the
            // menu.
            AudioEngine.Sound("General/BACK").Play(false);
            _gameManager.Exit();

            loadMenuScene();
        }

        void loadMenuScene()
        {
            AppController.GetInstance().ExitGame(true);
        }
        #endregion

        #region Audio lengths
        //Length only to consider sponge and dryer
        float SpongeAndDryerG2Part1_2Length()
        {
            // These read clip lengths without calling Play on them.
            return AudioEngine.Voice("G2/45").GetLength();
        }

        float SpongeTopicLength()
        {
            return AudioEngine.Voice("Topics/85").GetLength();
        }

        float DryerTopicLength()
        {
            return AudioEngine.Voice("Topics/132").GetLength();
        }
        #endregion

        #region Audio Methods from game manager to Game Controller
        public override float G1()
        {
            // Each hook uses the same dispatch: step 1–5 calls the matching StepN method, and any
            // other step returns 0 seconds.
            switch (step)
            {
                case 1:
                    return G1Step1();
                case 2:
                    return G1Step2();
                case 3:
                    return G1Step3();
                case 4:
                    return G1Step4();
                case 5:
                    return G1Step5();
                default:
                    return 0;
            }
        }

        public override float G2()
        {
            switch (step)
            {
                case 1:
                    return G2Step1();
                case 2:
                    return G2Step2();
                case 3:
                    return G2Step3();
                case 4:
                    return G2Step4();
                case 5:
                    return G2Step5();
                default:
                    return 0;
            }
        }

        public override float G3()
        {
            switch (step)
            {
                case 1:
                    return G3Step1();
                case 2:
                    return G3Step2();
                case 3:
                    return G3Step3();
                case 4:
                    return G3Step4();
                case 5:
                    return G3Step5();
                default:
                    return 0;
            }
        }

        public override float E1()
        {
            // E1 shakes the object the current step needs, but only if the player is not already
            // using it. Step 4 has no case. It always returns 0, so the caller does not wait.
            switch (step)
            {
                case 1:
                    if (!toothBrushListener.brushing)
                    {
                        toothBrushListener.transform.parent.gameObject.GetComponent<EnhancementShake>().enabled = true;
                    }
                    break;
                case 2:
                    if (!glassListener.drinking)
                    {
                        glassListener.gameObject.GetComponent<EnhancementShake>().enabled = true;
                    }
                    break;
                case 3:
                    if (!spongeListener.triggeringBody)
                    {
                        spongeListener.gameObject.GetComponent<EnhancementShake>().enabled = true;
                    }
                    break;
                case 5:
                    if (!bathroomDryerManager.drying)
                    {
                        bathroomDryerManager.dryer.gameObject.GetComponent<EnhancementShake>().enabled = true;
                    }
                    break;
            }
            return 0;
        }

        public override float B1()
        {
            // The balloon pictures follow the same steps as E1: toothbrush, glass, sponge, and the
            // hair dryer at step 5. Step 4 shows nothing.
            switch (step)
            {
                case 1:
                    ShowBalloonBubble("Toothbrush");
                    break;
                case 2:
                    ShowBalloonBubble("Glass");
                    break;
                case 3:
                    ShowBalloonBubble("Sponge");
                    break;
                case 5:
                    ShowBalloonBubble("HairDryer");
                    break;
            }
            return 0;
        }

        public override float B2()
        {
            return 0;
        }

        public override float CU1(int timesWrong)
        {
            if (step == 1)
            {
                // Only step 1 plays a voice here, and it is the same clip FA1 uses. CU1 calls
                // Play(true) where FA1 calls Play(false).
                return AudioEngine.Voice("FA1/76", "FA1/76").Play(true).GetLength() + TIME_BETWEEN_SOUNDS;
            }
            return 0;
        }

        public override float CO1(int timesRight)
        {
            float audio = 0;
            // Step is checked before the increment, so the closing voice plays on the fifth
            // correct answer only.
            if (step == 5)
            {
                switch (gender)
                {
                    case Gender.Female:
                        audio = AudioEngine.Voice("CO1/91bis").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
                        break;
                    case Gender.Male:
                        audio = AudioEngine.Voice("CO1/91").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
                        break;
                }
            }
            // Every call advances the step, even when no audio played. This is the only place step
            // changes.
            step++;
            return audio;
        }

        public override float FA1(int timesWrong)
        {
            if (step == 1)
            {
                return AudioEngine.Voice("FA1/76", "FA1/76").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
            }
            return 0;
        }
        #endregion

        #region Steps methods
        // Step 1
        float G1Step1()
        {
            // Each Add puts TIME_BETWEEN_SOUNDS after its clip, so the name, ting and topic play
            // in order with 0.3 s gaps. The returned length comes from the sequence itself.
            AudioSequence voices = AudioEngine.VoiceSequence("G1");
            AudioSetup name = new AudioSetup("G1/38", "G1", ".wav", AudioCategory.voice);
            AudioSetup ting = new AudioSetup("Ting", "G1", ".wav", AudioCategory.sound).SetFromBundle(false);
            AudioSetup topic = new AudioSetup("Topics/77", "G1", ".wav", AudioCategory.voice);
            voices.Add(name, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(topic, TIME_BETWEEN_SOUNDS);
            return voices.Play().GetLength();
        }

        // Step 2
        float G1Step2()
        {
            // Single-clip padding here is triple the gap: a 2.0 s clip returns 2.0 + 0.9 = 2.9 s.
            return AudioEngine.Voice("G1/73", "G1").Play(false).GetLength() + TIME_BETWEEN_SOUNDS * 3;
        }

        // Step 3
        float G1Step3()
        {
            AudioSequence voices = AudioEngine.VoiceSequence("G1");
            AudioSetup name = new AudioSetup("G1/38", "G1", ".wav", AudioCategory.voice);
            AudioSetup ting = new AudioSetup("Ting", "G1", ".wav", AudioCategory.sound).SetFromBundle(false);
            AudioSetup topic = new AudioSetup("Topics/85", "G1", ".wav", AudioCategory.voice);
            voices.Add(name, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(topic, TIME_BETWEEN_SOUNDS);
            return voices.Play().GetLength();
        }

        // Step 4
        float G1Step4()
        {
            if (gender == Gender.Male)
            {
                return AudioEngine.Voice("G1/81", "G1").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
            }
            else
            {
                return AudioEngine.Voice("G1/81bis", "G1").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
            }
        }

        // Step 5
        float G1Step5()
        {
            AudioSequence voices = AudioEngine.VoiceSequence("G1");
            AudioSetup name = new AudioSetup("G1/39", "G1", ".wav", AudioCategory.voice);
            AudioSetup ting = new AudioSetup("Ting", "G1", ".wav", AudioCategory.sound).SetFromBundle(false);
            AudioSetup topic = new AudioSetup("Topics/132", "G1", ".wav", AudioCategory.voice);
            voices.Add(name, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(topic, TIME_BETWEEN_SOUNDS);
            return voices.Play().GetLength();
        }

        // Step 1
        float G2Step1()
        {
            AudioSequence voices = AudioEngine.VoiceSequence("G2");
            AudioSetup name = null;
            AudioSetup ting = new AudioSetup("Ting", "G1", ".wav", AudioCategory.sound).SetFromBundle(false);
            AudioSetup topic = new AudioSetup("Topics/77", "G1", ".wav", AudioCategory.voice);
            // The name clip depends on the character. The four cases cover every character that
            // setRandomAnimal offers.
            switch (animal)
            {
                case Character.Billy:
                    name = new AudioSetup("G2/40", "G2", ".wav", AudioCategory.voice);
                    break;
                case Character.Cowy:
                    name = new AudioSetup("G2/38", "G2", ".wav", AudioCategory.voice);
                    break;
                case Character.Lisa:
                    name = new AudioSetup("G2/39", "G2", ".wav", AudioCategory.voice);
                    break;
                case Character.Elliot:
                    name = new AudioSetup("G2/41", "G2", ".wav", AudioCategory.voice);
                    break;
            }

            // Name, ting and topic are added in that order, so the character's name is heard
            // before the topic.
            voices.Add(name, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(topic, TIME_BETWEEN_SOUNDS);

            return voices.Play().GetLength();
        }

        // Step 2
        float G2Step2()
        {
            // Like G1Step2, this adds 0.9 s of padding, and the clip is chosen by gender.
            if (gender == Gender.Male)
            {
                return AudioEngine.Voice("G2/74", "103").Play(false).GetLength() + TIME_BETWEEN_SOUNDS * 3;
            }
            else
            {
                return AudioEngine.Voice("G2/74bis", "103").Play(false).GetLength() + TIME_BETWEEN_SOUNDS * 3;
            }
        }

        // Step 3
        float G2Step3()
        {
            // Five parts play in order (name, condition, ting, topic, action and object), each
            // followed by a 0.3 s gap.
            AudioSequence voices = AudioEngine.VoiceSequence("G2");
            AudioSetup name = new AudioSetup("G2/44", "G2", ".wav", AudioCategory.voice);
            AudioSetup condition = new AudioSetup("G2/45", "G2", ".wav", AudioCategory.voice);
            AudioSetup ting = new AudioSetup("Ting", "G2", ".wav", AudioCategory.sound).SetFromBundle(false);
            AudioSetup topic = new AudioSetup("Topics/85", "G2", ".wav", AudioCategory.voice);
            AudioSetup actionAndObject = new AudioSetup("G2/46", "G2", ".wav", AudioCategory.voice);
            voices.Add(name, TIME_BETWEEN_SOUNDS);
            voices.Add(condition, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(topic, TIME_BETWEEN_SOUNDS);
            voices.Add(actionAndObject, TIME_BETWEEN_SOUNDS);
            return voices.Play().GetLength();
        }

        // Step 4
        float G2Step4()
        {
            if (gender == Gender.Male)
            {
                return AudioEngine.Voice("G1/81", "G2").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
            }
            else
            {
                return AudioEngine.Voice("G1/81bis", "G2").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
            }
        }

        // Step 5
        float G2Step5()
        {
            AudioSequence voices = AudioEngine.VoiceSequence("G2");
            AudioSetup name = null;
            AudioSetup condition = AudioEngine.Voice("G2/45", "G2", ".wav");
            AudioSetup ting = AudioEngine.Sound("Ting", "G2", ".wav").SetFromBundle(false);
            AudioSetup topic = AudioEngine.Voice("Topics/132", "G2", ".wav");
            // Only the name clip depends on gender. The condition, ting and topic are shared, and
            // all four are queued in that order.
            if (gender == Gender.Male) { name = AudioEngine.Voice("G2/47", "G2"); } else { name = AudioEngine.Voice("G2/47bis", "G2"); }
            voices.Add(name, TIME_BETWEEN_SOUNDS);
            voices.Add(condition, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(topic, TIME_BETWEEN_SOUNDS);

            return voices.Play().GetLength();
        }

        /// <summary>
        /// G3 step 1 returns a single gendered clip with 0.3 s of padding.
        /// </summary>
        float G3Step1()
        {
            if (gender == Gender.Male)
            {
                return AudioEngine.Voice("G3/100", "G3").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
            }
            else
            {
                return AudioEngine.Voice("G3/100bis", "G3").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
            }
        }

        float G3Step2()
        {
            if (gender == Gender.Male)
            {
                return AudioEngine.Voice("G2/74", "G3").Play(false).GetLength() + TIME_BETWEEN_SOUNDS * 3;
            }
            else
            {
                return AudioEngine.Voice("G2/74bis", "G3").Play(false).GetLength() + TIME_BETWEEN_SOUNDS * 3;
            }
        }

        float G3Step3()
        {
            AudioSequence voices = AudioEngine.VoiceSequence("G3");
            AudioSetup person = null;
            AudioSetup ting = null;
            AudioSetup action = null;

            // Both branches build the same three-part sequence. Only the person and action clips
            // switch to their "bis" versions for female characters.
            if (gender == Gender.Male)
            {
                person = AudioEngine.Voice("G3/101", "G3", ".wav");
                ting = AudioEngine.Sound("Ting", "G3", ".wav").SetFromBundle(false);
                action = AudioEngine.Voice("G3/102", "G3", ".wav");
            }
            else
            {
                person = AudioEngine.Voice("G3/101bis", "G3");
                ting = AudioEngine.Sound("Ting", "G3", ".wav").SetFromBundle(false);
                action = AudioEngine.Voice("G3/102bis", "G3", ".wav");
            }

            voices.Add(person, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(action, TIME_BETWEEN_SOUNDS);

            return voices.Play().GetLength();
        }

        /// <summary>
        /// Same clip for both genders, with 0.3 s of padding.
        /// </summary>
        float G3Step4()
        {
            return AudioEngine.Voice("G3/82", "G3", ".wav").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
        }

        /// <summary>
        /// Unlike the G1 and G2 step-5 sequences, this one has no name clip: it plays condition,
        /// ting, topic and action.
        /// </summary>
        float G3Step5()
        {
            AudioSequence voices = AudioEngine.VoiceSequence("G3");
            AudioSetup condition = AudioEngine.Voice("G2/45", "G3", ".wav");
            AudioSetup ting = AudioEngine.Sound("Ting", "G3", ".wav").SetFromBundle(false);
            AudioSetup topic = AudioEngine.Voice("Topics/132", "G3", ".wav");
            AudioSetup action = AudioEngine.Voice("G3/103", "G3", ".wav");
            voices.Add(condition, TIME_BETWEEN_SOUNDS);
            voices.Add(ting, TIME_BETWEEN_SOUNDS);
            voices.Add(topic, TIME_BETWEEN_SOUNDS);
            voices.Add(action, TIME_BETWEEN_SOUNDS);
            return voices.Play().GetLength();
        }
        #endregion
    }
}
