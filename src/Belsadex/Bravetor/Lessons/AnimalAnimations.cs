/*
 * Defines the data for one animal reaction, an Animator trigger plus an optional movement path and
 * duration. It also defines a base component whose virtual lookups return neutral defaults per
 * world and place, for subclasses to override.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Lessons
{
	public struct AnimalAnimation {
		public string trigger;
		public Vector3[] points;
		public float totalTime;

		public AnimalAnimation (string trigger, Vector3[] points = null, float totalTime = 0) {
			this.trigger = trigger;
			this.points = points;
			this.totalTime = totalTime;
		}
	}

	public class AnimalAnimations : MonoBehaviour {
		public delegate AnimalAnimation GetAnimationFunc(int place, bool correct);
		public delegate Vector3 GetPosFunc (int place);

		protected Dictionary<int, GetAnimationFunc> dicFunc;

		/// <summary>
		/// The default struct has a null trigger, null points and zero time.
		/// </summary>
		public virtual AnimalAnimation getAnimation (int world, int place, bool correct) {
			return new AnimalAnimation();
		}

		public virtual bool isInverted(int world, int place) {
			return false;
		}

		public virtual Vector2 getColliderOffset(int world, int place) {
			return Vector2.zero;
		}

		public virtual void Awake () {
		}
	}
}
