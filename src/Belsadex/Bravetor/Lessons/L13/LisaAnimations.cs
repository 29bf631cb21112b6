/*
 * Chooses which animation Lisa plays after an answer, given world, place and correctness. Awake
 * fills dicFunc with one selector per world, 0 to 3. getAnimation looks up the world and calls
 * that selector with place and correct, which returns a step clip, a special clip or the default
 * happy/nono path. The nonoFirstTime flag is shared state: the first wrong step answer or the snow
 * place sets it, which changes what later calls return until ResetNono clears it. Some selectors
 * also have side effects when chosen, moving a child collider or detaching Lisa from her parent.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class LisaAnimations : AnimalAnimations {

        /// <summary>
        /// Set by the first getNonoStepAnimation or getSnowAnimation call and cleared only by
        /// ResetNono.
        /// </summary>
        bool nonoFirstTime;

        public override AnimalAnimation getAnimation(int world, int place, bool correct) {
            // A world outside 0 to 3 has no entry, so the dictionary indexer throws
            // KeyNotFoundException. Because dicFunc is filled in Awake, calls must come after
            // Awake.
            return dicFunc[world](place, correct);
        }

        public override void Awake() {
            dicFunc = new Dictionary<int, GetAnimationFunc> {
                {0, getAnimationWord0 },
                {1, getAnimationWord1 },
                {2, getAnimationWord2 },
                {3, getAnimationWord3 }
            };
        }

        public override Vector2 getColliderOffset(int world, int place) {
            // Only world 1, place 1, which is also the snow place in getAnimationWord1, gets the
            // sideways offset of (1, 0).
            if (world == 1 && place == 1)
                return new Vector2(1, 0);

            return Vector2.zero;
        }

        #region Get Animations Func

        AnimalAnimation getAnimationWord0(int place, bool correct) {
            // Places 1 and 3 to 7 use the step clips; any other place, such as 0, 2 or 8, falls to
            // the default happy or nono path.
            switch (place) {
                case 1:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 3:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 4:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 5:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 6:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 7:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                default:
                    return correct ? getHappyAnimation() : getNonoAnimation();
            }
        }

        AnimalAnimation getAnimationWord1(int place, bool correct) {
            // Place 6 is the only place from 1 to 8 that is not listed, so it takes the default
            // path.
            switch (place) {
                case 1:
                    // Both branches return the snow animation, so this is the one place in world 1
                    // where correctness makes no difference.
                    return correct ? getSnowAnimation() : getSnowAnimation();
                case 2:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 3:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 4:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 5:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 7:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 8:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                default:
                    return correct ? getHappyAnimation() : getNonoAnimation();
            }
        }

        AnimalAnimation getAnimationWord2(int place, bool correct) {
            // Places 4 and 5 are the gaps in 1 to 8 here, so they take the default happy or nono
            // path.
            switch (place) {
                case 1:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 2:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 3:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 6:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 7:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 8:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                default:
                    return correct ? getHappyAnimation() : getNonoAnimation();
            }
        }

        AnimalAnimation getAnimationWord3(int place, bool correct) {
            // Places 1, 3 and 4 share the step clips, 5 detaches Lisa from her parent, 8 uses the
            // chimney clips, and any other place takes the default.
            switch (place) {
                case 1:
                case 3:
                case 4:
                    return correct ? getHappyStepAnimation() : getNonoStepAnimation();
                case 5:
                    return correct ? getHappyLoseParentAnimation () : getNonoLoseParentAnimation ();
                case 8:
                    return correct ? getLisaHappyChimneyAnimation() : getLisaNonoChimneyAnimation();
                default:
                    return correct ? getHappyAnimation() : getNonoAnimation();
            }
        }
        #endregion

        #region Animations
        AnimalAnimation getHappyAnimation() {
            // Two points, the origin and then 0.8 up on y, with 1.5 passed as the constructor's
            // third argument.
            return new AnimalAnimation("happy", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(0,0.8f,0),
            }, 1.5f);
        }

        AnimalAnimation getHappyLittleLeftAnimation() {
            return new AnimalAnimation("happy", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(-1.25f,0,0),
            }, 1f);
        }

        AnimalAnimation getHappyLeftAnimation() {
            // x moves left by shrinking amounts: -1, then -1.5, -1.75, -1.9 and -2.
            return new AnimalAnimation("happy", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(-1f,0,0),
                new Vector3(-1.5f,0,0),
                new Vector3(-1.75f,0,0),
                new Vector3(-1.9f,0,0),
                new Vector3(-2f,0,0),
            }, 2.5f);
        }

        AnimalAnimation getHappyLeftFrontAnimation() {
            // Same x path as getHappyLeftAnimation, but from the third point on, z is -5.
            return new AnimalAnimation("happy", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(-1f,0,0),
                new Vector3(-1.5f,0,-5),
                new Vector3(-1.75f,0,-5),
                new Vector3(-1.9f,0,-5),
                new Vector3(-2f,0,-5),
            }, 2.5f);
        }

        AnimalAnimation getHappyIgloo() {
            // Mirrors the left-front path to the right, with a small rise to 0.2 on y before
            // settling back to 0.
            return new AnimalAnimation("happy", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(1f,0.1f,0),
                new Vector3(1.5f,0.2f,-5),
                new Vector3(1.75f,0.1f,-5),
                new Vector3(1.9f,0f,-5),
                new Vector3(2f,0,-5),
            }, 2.5f);
        }

        AnimalAnimation getHappyRightAnimation() {
            return new AnimalAnimation("happy", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(1.2f,0,0),
            }, 1.5f);
        }

        AnimalAnimation getNonoAnimation() {
            // The nono path rises to 0.8 on y and drops back to the origin, so it ends where it
            // began.
            return new AnimalAnimation("nono", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(0f,0.7f,0),
                new Vector3(0,0.8f,0),
                new Vector3(0,0.8f,0),
                new Vector3(0,0.7f,0),
                new Vector3(0,0,0)
            }, 4f);
        }

        AnimalAnimation getNonoLeftAnimation() {
            // Moves left to -1 on x and returns to the origin; getNonoRightAnimation is the same
            // path on +x.
            return new AnimalAnimation("nono", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(-0.8f,0,0),
                new Vector3(-0.9f,0,0),
                new Vector3(-1f,0,0),
                new Vector3(-0.9f,0,0),
                new Vector3(0,0,0)
            }, 4f);
        }

        AnimalAnimation getNonoRightAnimation() {
            return new AnimalAnimation("nono", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(0.8f,0,0),
                new Vector3(0.9f,0,0),
                new Vector3(1f,0,0),
                new Vector3(0.9f,0,0),
                new Vector3(0,0,0)
            }, 4f);
        }

        AnimalAnimation getCactusAnimation() {
            // Both points are at the origin, so this clip plays without any offset.
            return new AnimalAnimation("cactus", new Vector3[] {
                new Vector3(0,0,0),
                new Vector3(0,0,0),
            }, 4f);
        }

        AnimalAnimation getSnowAnimation() {
            // Only the first call returns "snow"; later calls return an AnimalAnimation built with
            // no arguments. Because getNonoStepAnimation sets the same flag, a wrong step answer
            // before this place also leads to the empty one.
            if (!nonoFirstTime) {
                nonoFirstTime = true;
                return new AnimalAnimation("snow");
            } else
                return new AnimalAnimation();
        }

        AnimalAnimation getHappyStepAnimation() {
            return new AnimalAnimation("happyStep");
        }

        AnimalAnimation getNonoStepAnimation() {
            // The first wrong step answer gets "nonoStep" and shifts the collider once; every
            // later one gets plain "nono" until ResetNono runs.
            if (!nonoFirstTime) {
                nonoFirstTime = true;
                updateCollider();
                return new AnimalAnimation("nonoStep");
            } else
                return new AnimalAnimation("nono");
        }

        AnimalAnimation getNonoLoseParentAnimation() {
            // Setting parent to null keeps the world position but unhooks Lisa from her parent.
            // This happens when the animation is chosen, before it plays.
            transform.parent = null;
            return new AnimalAnimation("nono");
        }

        AnimalAnimation getHappyLoseParentAnimation() {
            transform.parent = null;
            return new AnimalAnimation("happy");
        }
        #endregion

        AnimalAnimation getLisaHappyChimneyAnimation() {
            return new AnimalAnimation("happyChimney");
        }

        AnimalAnimation getLisaNonoChimneyAnimation() {
            return new AnimalAnimation("nonoChimney");
        }

        void updateCollider() {
            // Uses the first child's collider, so child order matters. Only x changes, to 1.15; y
            // is kept, and the Vector3 is converted to the Vector2 offset.
            var collider = transform.GetChild(0).GetComponent<Collider2D>();
            collider.offset = new Vector3(1.15f, collider.offset.y);
        }

        public void ResetNono() {
            // Clears the shared flag so the next wrong step answer gets "nonoStep" again and the
            // snow place can show "snow" again.
            nonoFirstTime = false;
        }
    }
}
