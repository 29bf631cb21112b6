/*
 * Runs one hideable animal. appear puts it at a 1-based place taken from the AnimalPositions
 * arrays, fades it in and enables its collider, and hide fades it out. A click is accepted only in
 * the Animator's IDLE state while HAS2Controller is finding. It compares this animal's type with
 * the sought one, starts the matching AnimalAnimations reaction and reports the result. Update
 * waits for IDLE again before starting any next queued step.
 */
using UnityEngine;
using DG.Tweening;
using GAF.Core;

namespace Belsadex.Bravetor.Lessons
{
	public class AnimalHAS2 : MonoBehaviour {
        public int _hidePosition { get; set; }

        public int[] dontAllowPlaces;
        public EAnimalsHAS2 type;
        private Animator _animator;
        private bool _idle;
        private int _currentAnimation;
        private AnimalAnimation[] animations;
        private float _currentAlpha;
        private float _targetAlpha;
        private Color _color;
        private Collider2D _collider;
        private MeshRenderer _meshRenderer;
        private AnimalAnimations _animations;
        private AnimalPositions _positions;
        private GAFBakedAnimator _gafBackedAnimator;
        
		private const float TIME_CHANGE_ALPHA = 1.5f;

		private void Awake () {
			_animator = GetComponent<Animator> ();
			_meshRenderer = GetComponent<MeshRenderer> ();
			_idle = true;
			_color = Color.white;
			_color.a = 0;
			_currentAlpha = 0;
			_collider = GetComponentInChildren<Collider2D> ();
			_animations = GetComponent<AnimalAnimations> ();
			_positions = GetComponent<AnimalPositions>();
			_gafBackedAnimator = GetComponent<GAFBakedAnimator>();
		}

		/// <summary>
		/// Stored first because every lookup below uses hidePosition - 1.
		/// </summary>
		public void appear (int hidePosition) {
			SendMessage("ResetNono", SendMessageOptions.DontRequireReceiver);

			this._hidePosition = hidePosition;
			_meshRenderer.sharedMaterial.DOColor (Color.white, "_CustomColorMultiplier", .4f);
			_collider.enabled = true;

			#region Temporíja
			transform.parent = _positions.parents[hidePosition - 1];
			transform.localPosition = _positions.positions[hidePosition - 1];
			transform.localEulerAngles = Vector3.zero;
			updateScale();
			updateColliderPosition ();
			#endregion

			// Update(0) evaluates the Animator once with no time passing, before the GAF animator
			// is set to the place's first frame and reloaded.
			_animator.Update(0);
			_gafBackedAnimator.updateToFrameAnimator(_positions.firstFrame[hidePosition - 1]);
			_gafBackedAnimator.reload();
		}

		private void click () {
			if (!isIdle ())
				return;

			if (HAS2Controller.instance.state != HAS2Controller.EState.finding)
				return;

			_idle = false;
			// A correct pick also disables the collider, so the found animal can't be clicked
			// again.
			bool correct = HAS2Controller.instance.getCurrentAnimalType == type;
			animate(new AnimalAnimation[]{_animations.getAnimation(HAS2Controller.instance.numWorld, _hidePosition, correct)});
			if (correct) {
				_collider.enabled = false;
				HAS2Controller.instance.correct ();
			}
			else
				HAS2Controller.instance.incorrect ();
		}

		#region Temporíja
		private bool isIdle () {
			// Refreshes _idle as a side effect, which is what lets Update resume once the Animator
			// is back in IDLE.
			return _idle = _animator.GetCurrentAnimatorStateInfo (0).IsName ("IDLE"); 
		}

		private void Update () {
			#region Temporíja
			if (_idle)
				return;
			#endregion

			if (!isIdle ())
				return;
			_currentAnimation++;
			if (animations.Length > _currentAnimation)
				startAnimation (animations[_currentAnimation]);
		}

		private void updateColliderPosition () {
			Transform coliderTransform = _collider.transform;
		    Vector2 collider = _positions.colliderOffset[_hidePosition - 1];
			Vector3 localPos = coliderTransform.position;
			// World z is forced to -99 first; the local write below then changes only x and y to
			// the place's offset.
			localPos.z = -99;
			coliderTransform.position = localPos;
			localPos = coliderTransform.localPosition;
			localPos.x = collider.x;
			localPos.y = collider.y;
			coliderTransform.localPosition = localPos;
		}

		private void animate (AnimalAnimation[] animations) {
		    _currentAnimation = 0;
			this.animations = animations;
			startAnimation (animations[0]);
		}

		private void updateScale() {
			Vector3 scale = transform.localScale;
			// Keeps the magnitude and sets only the sign, so 0.8 or -0.8 becomes -0.8 when the
			// place is inverted.
			scale.x = Mathf.Abs(scale.x) * (_positions.inverted[_hidePosition - 1] ? -1 : 1);
			transform.localScale = scale;
		}

		private void startAnimation (AnimalAnimation animalAnimation) {
			_animator.SetTrigger (animalAnimation.trigger);
			if (animalAnimation.points != null) {
				// The added AnimalMovement follows the path over totalTime and then destroys
				// itself.
				AnimalMovement animalMovement = gameObject.AddComponent<AnimalMovement> ();
				animalMovement.points = animalAnimation.points;
				animalMovement.totalTime = animalAnimation.totalTime;
			}
		}

		public void hide () {
			_meshRenderer.sharedMaterial.DOColor (new Color (1, 1, 1, 0), "_CustomColorMultiplier", .4f);
			_collider.enabled = false;
		}
		#endregion 

		public bool isPlaceAllowed (int place) {
			// A null list allows every place; otherwise a place is allowed only if it is absent
			// from the list.
			return (dontAllowPlaces == null || System.Array.FindIndex(dontAllowPlaces, x => x == place) < 0);
		}
	}
}
