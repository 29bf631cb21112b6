/*
 * Supplies Lisa's reaction animations for each world and hiding place. Awake fills the inherited
 * dicFunc map with one selector for each of worlds 0 to 3. getAnimation looks up the selector for
 * the world and passes it the place and whether the answer was correct. Each selector returns a
 * step, chimney or detach animation for the places it lists, and a plain happy or nono animation
 * for any other place. The nonoFirstTime flag is shared by the snow and nono-step getters, so only
 * the first of them to run returns its special clip until ResetNono clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Belsadex.Bravetor.Lessons
{
	public class HAS2LisaAnimations : AnimalAnimations
	{
		/// <summary>
		/// Set by the first call to getSnowAnimation or getNonoStepAnimation. Only ResetNono clears
		/// it.
		/// </summary>
		private bool nonoFirstTime;

        public HAS2LisaAnimations ()
        {
        }

        /// <summary>
        /// A world with no entry in dicFunc throws KeyNotFoundException. Only 0 to 3 are added in
        /// Awake, so getAnimation depends on Awake having run first.
        /// </summary>
        public override AnimalAnimation getAnimation(int world, int place, bool correct)
		{
            return dicFunc[world].Invoke(place, correct);
		}

		public override void Awake()
		{
			dicFunc = new Dictionary<int, GetAnimationFunc>
			{
				{
					0,
					getAnimationWord0
				},
				{
					1,
					getAnimationWord1
				},
				{
					2,
					getAnimationWord2
				},
				{
					3,
					getAnimationWord3
				}
			};
        }
		/// <summary>
		/// Only world 1, place 1 gets an offset, one unit along x. Every other combination gets
		/// zero.
		/// </summary>
		public override Vector2 getColliderOffset(int world, int place)
		{
			if (world == 1 && place == 1)
			{
				return new Vector2(1f, 0f);
			}
			return Vector2.zero;
		}
		/// <summary>
		/// World 0: places 1 and 3 to 7 use the step reactions. Place 2 and any unlisted place fall
		/// through to the plain happy or nono animation.
		/// </summary>
		private AnimalAnimation getAnimationWord0(int place, bool correct)
		{
			switch (place)
			{
			case 1:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 3:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 4:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 5:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 6:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 7:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			default:
				return (!correct) ? this.getNonoAnimation() : this.getHappyAnimation();
			}
		}
		/// <summary>
		/// World 1: place 1 returns the snow animation whether or not the answer is correct. Places
		/// 2 to 5, 7 and 8 use the step reactions.
		/// </summary>
		private AnimalAnimation getAnimationWord1(int place, bool correct)
		{
			switch (place)
			{
			case 1:
				return (!correct) ? this.getSnowAnimation() : this.getSnowAnimation();
			case 2:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 3:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 4:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 5:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 7:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 8:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			default:
				return (!correct) ? this.getNonoAnimation() : this.getHappyAnimation();
			}
		}
		/// <summary>
		/// World 2: places 1 to 3 and 6 to 8 use the step reactions. Places 4 and 5 fall to the
		/// default.
		/// </summary>
		private AnimalAnimation getAnimationWord2(int place, bool correct)
		{
			switch (place)
			{
			case 1:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 2:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 3:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 6:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 7:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 8:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			default:
				return (!correct) ? this.getNonoAnimation() : this.getHappyAnimation();
			}
		}
		/// <summary>
		/// World 3: place 5 detaches Lisa from her parent transform before reacting, and place 8
		/// uses the chimney clips.
		/// </summary>
		private AnimalAnimation getAnimationWord3(int place, bool correct)
		{
			switch (place)
			{
			case 1:
			case 3:
			case 4:
				return (!correct) ? this.getNonoStepAnimation() : this.getHappyStepAnimation();
			case 5:
				return (!correct) ? this.getNonoLoseParentAnimation() : this.getHappyLoseParentAnimation();
			case 8:
				return (!correct) ? this.getLisaNonoChimneyAnimation() : this.getLisaHappyChimneyAnimation();
			default:
				return (!correct) ? this.getNonoAnimation() : this.getHappyAnimation();
			}
		}
		/// <summary>
		/// Each animation is built from a clip name, an array of Vector3 points and a float. Here
		/// the points rise 0.8 on y, with 1.5 as the float.
		/// </summary>
		private AnimalAnimation getHappyAnimation()
		{
			return new AnimalAnimation("happy", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0.8f, 0f)
			}, 1.5f);
		}
		private AnimalAnimation getHappyLittleLeftAnimation()
		{
			return new AnimalAnimation("happy", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(-1.25f, 0f, 0f)
			}, 1f);
		}
		private AnimalAnimation getHappyLeftAnimation()
		{
			return new AnimalAnimation("happy", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(-1f, 0f, 0f),
				new Vector3(-1.5f, 0f, 0f),
				new Vector3(-1.75f, 0f, 0f),
				new Vector3(-1.9f, 0f, 0f),
				new Vector3(-2f, 0f, 0f)
			}, 2.5f);
		}
		/// <summary>
		/// Same points as getHappyLeftAnimation, except that from the third point on z is -5.
		/// </summary>
		private AnimalAnimation getHappyLeftFrontAnimation()
		{
			return new AnimalAnimation("happy", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(-1f, 0f, 0f),
				new Vector3(-1.5f, 0f, -5f),
				new Vector3(-1.75f, 0f, -5f),
				new Vector3(-1.9f, 0f, -5f),
				new Vector3(-2f, 0f, -5f)
			}, 2.5f);
		}
		/// <summary>
		/// Moves right with a small rise (peak 0.2 on y) and sets z to -5 from the third point,
		/// mirroring the left-front path in x.
		/// </summary>
		private AnimalAnimation getHappyIgloo()
		{
			return new AnimalAnimation("happy", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(1f, 0.1f, 0f),
				new Vector3(1.5f, 0.2f, -5f),
				new Vector3(1.75f, 0.1f, -5f),
				new Vector3(1.9f, 0f, -5f),
				new Vector3(2f, 0f, -5f)
			}, 2.5f);
		}
		private AnimalAnimation getHappyRightAnimation()
		{
			return new AnimalAnimation("happy", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(1.2f, 0f, 0f)
			}, 1.5f);
		}
		/// <summary>
		/// Six points that rise to 0.8 on y and return to the start, with 4 as the float.
		/// </summary>
		private AnimalAnimation getNonoAnimation()
		{
			return new AnimalAnimation("nono", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0.7f, 0f),
				new Vector3(0f, 0.8f, 0f),
				new Vector3(0f, 0.8f, 0f),
				new Vector3(0f, 0.7f, 0f),
				new Vector3(0f, 0f, 0f)
			}, 4f);
		}
		/// <summary>
		/// getNonoRightAnimation below is the same shape mirrored in x. Both go out to 1 and come
		/// back to 0.
		/// </summary>
		private AnimalAnimation getNonoLeftAnimation()
		{
			return new AnimalAnimation("nono", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(-0.8f, 0f, 0f),
				new Vector3(-0.9f, 0f, 0f),
				new Vector3(-1f, 0f, 0f),
				new Vector3(-0.9f, 0f, 0f),
				new Vector3(0f, 0f, 0f)
			}, 4f);
		}
		private AnimalAnimation getNonoRightAnimation()
		{
			return new AnimalAnimation("nono", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(0.8f, 0f, 0f),
				new Vector3(0.9f, 0f, 0f),
				new Vector3(1f, 0f, 0f),
				new Vector3(0.9f, 0f, 0f),
				new Vector3(0f, 0f, 0f)
			}, 4f);
		}
		private AnimalAnimation getCactusAnimation()
		{
			return new AnimalAnimation("cactus", new Vector3[]
			{
				new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0f, 0f)
			}, 4f);
		}
		/// <summary>
		/// The first call while the flag is clear returns "snow" and sets the flag. Every later
		/// call returns an animation with a null name. If getNonoStepAnimation has already set the
		/// flag, this returns the null-name animation even on its first call.
		/// </summary>
		private AnimalAnimation getSnowAnimation()
		{
			if (!this.nonoFirstTime)
			{
				this.nonoFirstTime = true;
				return new AnimalAnimation("snow", null, 0f);
			}
			return new AnimalAnimation(null, null, 0f);
		}
		private AnimalAnimation getHappyStepAnimation()
		{
			return new AnimalAnimation("happyStep", null, 0f);
		}
		/// <summary>
		/// The first wrong step shifts the collider child and plays "nonoStep". Later ones play
		/// plain "nono" without moving anything.
		/// </summary>
		private AnimalAnimation getNonoStepAnimation()
		{
			if (!this.nonoFirstTime)
			{
				this.nonoFirstTime = true;
				this.updateCollider();
				return new AnimalAnimation("nonoStep", null, 0f);
			}
			return new AnimalAnimation("nono", null, 0f);
		}
		private AnimalAnimation getNonoLoseParentAnimation()
		{
			// Assigning transform.parent keeps the current world position, so Lisa stays where she
			// is but no longer follows her former parent.
			base.transform.parent = null;
			return new AnimalAnimation("nono", null, 0f);
		}
		private AnimalAnimation getHappyLoseParentAnimation()
		{
			base.transform.parent = null;
			return new AnimalAnimation("happy", null, 0f);
		}
		private AnimalAnimation getLisaHappyChimneyAnimation()
		{
			return new AnimalAnimation("happyChimney", null, 0f);
		}
		private AnimalAnimation getLisaNonoChimneyAnimation()
		{
			return new AnimalAnimation("nonoChimney", null, 0f);
		}
		/// <summary>
		/// Requires at least one child transform. Each call adds another 1.15 to the first child's
		/// local x, so the shift builds up over repeated calls.
		/// </summary>
		private void updateCollider()
		{
			Transform child = base.transform.GetChild(0);
			child.localPosition += new Vector3(1.15f, 0f, 0f);
		}
		/// <summary>
		/// After a reset, the next snow or nono-step call plays its special clip again, and the
		/// nono-step path moves the collider a further 1.15.
		/// </summary>
		public void ResetNono()
		{
			this.nonoFirstTime = false;
		}
    }
}
