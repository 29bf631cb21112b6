/*
 * Runs the toothbrushing step of a bathroom scene. A trigger on this child object detects when the
 * brush reaches the character's mouth. While it is there, Update turns a held, moving mouse into a
 * rising "_Cleanness" value on the mouth material, along with bubbles, a brushing sound and the
 * brushing animation. Once cleanness reaches 0.99 and the button is released while the interaction
 * manager is enabled, the brush is frozen and slid to a fixed spot. The bathroom manager is then
 * told to finish this objective, start the tap and begin the water-glass objective. Shared state
 * lives on bathroomManager, and the sprites that change belong to the parent object.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class ToothbrushListener : MonoBehaviour
    {
        public MH4Controller bathroomManager;
        public GameObject bubblesPrefab;
        public Sprite topView;
        public Sprite sideView;
        public Sprite sideViewClean;
        /// <summary>
        /// Latches true once cleanness reaches 0.99 and is not reset anywhere in this class.
        /// </summary>
        public bool cleaned = false;

        private GameObject bubbles;
        private ParticleSystem bubblesParticle;
        /// <summary>
        /// Guards Update so the bubbles prefab is created only once, on the first moving frame of
        /// brushing.
        /// </summary>
        private bool instantiatedBubbles = false;
        /// <summary>
        /// Set by the release that ends the task; from then on Update keeps easing the parent
        /// toward its resting position every frame.
        /// </summary>
        private bool adjust = false;
        private SpriteRenderer spriteRenderer;

        /// <summary>
        /// True while this trigger overlaps the mouth collider; cleared on exit and when the task
        /// finishes.
        /// </summary>
        public bool brushing = false;

        void Awake()
        {
            // The sprite lives on the parent, so the sprite swaps below change the whole brush,
            // not this trigger child.
            spriteRenderer = transform.parent.GetComponent<SpriteRenderer>();
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // Only the mouth object counts; any other collider entering the trigger is ignored.
            if (collider.gameObject == bathroomManager.characterSetup.mouth)
            {
                brushing = true;

                // Turns off the parent's shake effect so the brush holds still while in the mouth.
                transform.parent.gameObject.GetComponent<EnhancementShake>().enabled = false;

                spriteRenderer.sprite = topView;

                transform.eulerAngles = Vector3.zero;
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.gameObject == bathroomManager.characterSetup.mouth)
            {
                brushing = false;
                // Only the top view is swapped back, so a brush already showing sideViewClean
                // keeps that sprite.
                if (spriteRenderer.sprite == topView)
                {
                    spriteRenderer.sprite = sideView;
                }
                // Euler angles are in degrees, so this restores a tilt of about 6.1 degrees around
                // z.
                transform.eulerAngles = new Vector3(0f, 0f, 6.141f);
            }
        }

        void Update()
        {
            // Brushing needs both overlap with the mouth and the left mouse button held down.
            if (brushing && Input.GetMouseButton(0))
            {
                // Raw axes give this frame's pointer movement with no smoothing; both being zero
                // means the pointer stood still.
                Vector2 mouseMove = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));

                bool mouseMoving = mouseMove.x != 0 || mouseMove.y != 0;

                if (mouseMoving)
                {
                    // The sound starts only when none named "tooth" is found, so moving frames
                    // don't stack copies; the same name is used later to stop it.
                    if (AudioEngine.GetSound("tooth") == null)
                    {
                        AudioEngine.Sound("Game/02B", "tooth", ".wav").Play(false);
                    }

                    // Speed 1 resumes an animator that the still-pointer branch below froze at
                    // speed 0.
                    bathroomManager.characterSetup.animator.speed = 1f;
                    bathroomManager.characterSetup.animator.SetBool("MovingBrush", true);

                    float cleanness = bathroomManager.characterSetup.mouthMaterial.GetFloat("_Cleanness");
                    // Each moving frame adds 0.008, clamped to 0..1. Starting from 0, it takes
                    // about 124 moving frames (124 × 0.008 = 0.992) to pass the 0.99 finish check,
                    // so progress depends on frame count, not on elapsed time.
                    bathroomManager.characterSetup.mouthMaterial.SetFloat("_Cleanness", Mathf.Clamp(cleanness + 0.008f, 0f, 1f));

                    if (instantiatedBubbles == false)
                    {
                        bubbles = Instantiate(bubblesPrefab);
                        bubblesParticle = bubbles.GetComponent<ParticleSystem>();
                        // Parenting to the mouth makes the bubbles follow the character after they
                        // are placed at mouthPosition.
                        bubbles.transform.parent = bathroomManager.characterSetup.mouth.transform;
                        bubbles.transform.position = bathroomManager.characterSetup.mouthPosition.position;
                        instantiatedBubbles = true;
                    }

                    if (bubblesParticle)
                    {
                        var emission = bubblesParticle.emission;
                        emission.enabled = true;
                    }
                }

                // Holding the button without moving pauses emission, sound and animation, unless
                // the glass listener reports drinking, in which case this block leaves them alone.
                if (mouseMove == Vector2.zero && bubblesParticle != null && !bathroomManager.glassListener.drinking)
                {
                    var emission = bubblesParticle.emission;
                    emission.enabled = false;

                    AudioEngine.StopSound("tooth");
                    bathroomManager.characterSetup.animator.speed = 0f;
                    bathroomManager.characterSetup.animator.SetBool("MovingBrush", false);
                }
            }
            // Once the brush leaves the mouth the same pause runs. Here the animator is frozen
            // only while its base-layer state is tagged "Brushing", so other states keep playing.
            if (!brushing && bubblesParticle != null && !bathroomManager.glassListener.drinking)
            {
                var emission = bubblesParticle.emission;
                emission.enabled = false;

                AudioEngine.StopSound("tooth");
                if (bathroomManager.characterSetup.animator.GetCurrentAnimatorStateInfo(0).IsTag("Brushing"))
                {
                    bathroomManager.characterSetup.animator.speed = 0f;
                }
                bathroomManager.characterSetup.animator.SetBool("MovingBrush", false);
            }

            // The check is >= 0.99, so the accumulated float need not land exactly on 1.
            if (bathroomManager.characterSetup.mouthMaterial.GetFloat("_Cleanness") >= 0.99 && !cleaned)
            {
                cleaned = true;
            }

            // Finishing needs a button release, an enabled interaction manager and cleaned. Making
            // both bodies kinematic and disabling both colliders stops physics and trigger events
            // from moving the brush again.
            if (Input.GetMouseButtonUp(0) && bathroomManager.bathroomInteractionManager.enabled && cleaned)
            {
                adjust = true;
                transform.parent.GetComponent<Rigidbody2D>().isKinematic = true;
                transform.parent.GetComponent<Collider2D>().enabled = false;
                gameObject.GetComponent<Collider2D>().enabled = false;
                gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            }

            // Comparing against sideViewClean makes this block run once: after the swap the
            // condition fails on later frames, so toothBrushFinished is not called again.
            if (cleaned && spriteRenderer.sprite != sideViewClean && adjust)
            {
                spriteRenderer.sprite = sideViewClean;
                brushing = false;
                toothBrushFinished();
            }

            if (adjust)
            {
                // Lerp with t = deltaTime × 10 covers that fraction of the remaining distance each
                // frame (at 60 fps about one sixth), so the parent eases toward (-10.73, -6.70)
                // and slows as it gets closer.
                transform.parent.transform.localPosition = Vector3.Lerp(transform.parent.localPosition, new Vector3(-10.73f, -6.70f, 0f), Time.deltaTime * 10f);
            }
        }

        private void toothBrushFinished()
        {
            // Messages go out in this order: Correct, then FinishObjective, then the tap stream
            // starts, then StartObjective with the water-glass word from the L12 table.
            bathroomManager.SendMessageToGameManager("Correct");

            bathroomManager.SendMessageToGameManager("FinishObjective");

            waterFill();

            bathroomManager.SendMessageToGameManager("StartObjective", LessonObjectiveWords.words_L12[Lessons.MH.BathroomObjects.WaterGlass]);
        }

        private void waterFill()
        {
            bathroomManager.bathroomTapManager.StartStream();
        }
    }
}
