/*
 * Drives one worm through a one-way sequence: it crawls in, turns, and climbs the tree in two legs
 * with a click between them. It then crawls the branch, spins a cocoon, hatches on a click and
 * flies as a butterfly for good. Each state has a per-frame handler looked up in a dictionary.
 * Timed moves lerp between positions 0 to 5, while turns, cocoon making and hatching end only on
 * matching frames passed to updateToFrameAnimator. Becoming a butterfly asks the WormsController
 * two parents up for the next worm.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class Worm :MonoBehaviour
	{
		const float APPEAR_TIME = 5f;
		const float CLIMBTREE_TIME = 1.5f;
		const float BRANCH_TIME = 0.5f;
		const float BUTTERFLY_TIME = 20f;

		/// <summary>
		/// Key into dicUpdate; all eleven EState values have an entry, so the lookup in Update
		/// always finds one.
		/// </summary>
		private EState _state;
	    private EAnimationState _animationState;
        private Animator _animator;
        public Transform[] positions;
        private Dictionary<EState, SimpleFunction> dicUpdate;
        private Vector3 origin;
		private Vector3 target;
	    /// <summary>
	    /// Progress from 0 to 1 of the current timed move; each state entry resets it to 0.
	    /// </summary>
	    private float _time;
		private	float _startPosY;
		float _movementTime;
		
		/// <summary>
		/// Assigning this also pushes the value to the animator's "state" integer, so set the
		/// property, not the field.
		/// </summary>
		private EAnimationState animationState
		{
			get { return _animationState; }
			set { _animationState = value;	_animator.SetInteger("state" , (int)_animationState); }
		}

    

        void Awake()
        {
            _animator = GetComponent<Animator>();

            // States that wait on animation frames or clicks map to empty handlers.
            dicUpdate = new Dictionary<EState, SimpleFunction>(){
                  {EState.appear , appearUpdate}
                , {EState.firstTurning , firstTurnUpdate}
                , {EState.dragTree1 , dragTreeUpdate}
                , {EState.dragTreeWait , dragTreeWaitUpdate}
                , {EState.dragTree2 , dragTree2Update}
                , {EState.turnTree , nothing}
                , {EState.dragBranch , dragBranchUpdate}
                , {EState.cocoonCreate , nothing}
                , {EState.cocoon , nothing }
                , {EState.appearButterfly , nothing}
                , {EState.butterfly , butterflyUpdate}
            };
        }

		void Start ()
		{
			// Awake has already built dicUpdate, so Update can dispatch from the first frame.
			appear ()	;
		}
		void Update ()
		{
            dicUpdate[_state]();
        }

		void appear ()
		{
			_state = EState.appear ;
			animationState = EAnimationState.drag;
			transform.eulerAngles = new Vector3 (0, 0, -90);
			_time = 0;
			transform.position = origin = positions [0].position;
			target = positions [1].position;
		}
		void appearUpdate ()
	    {

			movement ();
			// movement runs before the increment, so each frame's position uses the previous
			// progress; the crawl takes 5 seconds.
			_time += Time.deltaTime/APPEAR_TIME ;

			if (_time > 1) 
				firstTurn ();
			
		}
		void movement () {
			transform.position = Vector3.Lerp (origin, target, _time);
		}
		void firstTurn ()
		{
			_state = EState.firstTurning ;
			animationState = EAnimationState.turn;
			_time =0;
			Vector3 scale = transform.localScale ;
			// Forcing x scale negative mirrors the sprite for the turn; both climbing handlers set
			// it back to positive.
			scale.x = -Mathf.Abs (scale.x);
			transform.localScale = scale;
		}
		void firstTurnUpdate ()
		{
		}

		void firstTurningFinish ()
		{
			dragTree ();
		}
		void dragTree () 
		{
			_state = EState.dragTree1 ;
			animationState = EAnimationState.drag;
			_time = 0;
		}
		void dragTreeUpdate ()
		{
			// _time is exactly 0 only on the first frame after dragTree, so the worm snaps to
			// positions[2] once and then climbs to positions[3] in 1.5 s.
			if (_time == 0) {
				Vector3 scale = transform.localScale ;
				scale.x = Mathf.Abs (scale.x);
				transform.localScale = scale;
				transform.eulerAngles = Vector3.zero;
				transform.position = origin = positions [2].position;
				target = positions [3].position;
			}
			movement ();
			_time += Time.deltaTime/CLIMBTREE_TIME ;
			
			if (_time > 1) 
				dragTreeWait ();
		}
		/// <summary>
		/// The worm holds still here until clickWorm calls dragTreeWaitFinish.
		/// </summary>
		void dragTreeWait ()
		{
			_state = EState.dragTreeWait ;
			animationState = EAnimationState.drag;
			_time = 0;
		}
		void dragTreeWaitUpdate ()
		{
		}
		void dragTreeWaitFinish ()
		{
			dragTree2 ();
		}

		void dragTree2 ()
		{
			_state = EState.dragTree2 ;
			animationState = EAnimationState.drag;
			_time = 0;
		}
		void dragTree2Update ()
		{
			// Same first-frame snap as dragTreeUpdate, for the second leg from positions[3] to
			// positions[4].
			if (_time == 0) {
				Vector3 scale = transform.localScale ;
				scale.x = Mathf.Abs (scale.x);
				transform.localScale = scale;
				transform.eulerAngles = Vector3.zero;
				transform.position= origin = positions [3].position;
				target = positions [4].position;
			}
			movement ();
			_time += Time.deltaTime/CLIMBTREE_TIME ;
			
			if (_time > 1) 
				turnTree ();
		}
		/// <summary>
		/// No timer is set here; the turn ends only when frame 77 is reported.
		/// </summary>
		void turnTree () 
		{
			_state = EState.turnTree;
			animationState = EAnimationState.turn;
		}
		void turnTreeFinish ()
		{
				dragTopTree ();
		}

		/// <summary>
		/// Crawls the branch from positions[4] to positions[5] in 0.5 s with the inverted drag
		/// animation.
		/// </summary>
		void dragTopTree ()
		{
			_state = EState.dragBranch;
			animationState = EAnimationState.dragInverted;
			transform.position = origin = positions [4].position;
			target = positions [5].position;
			_time = 0;
		}
		void dragBranchUpdate ()
		{
			movement ();
			_time += Time.deltaTime/BRANCH_TIME ;
			
			if (_time > 1) 
				cocoonCreate ();
		}

		void cocoonCreate ()
		{
			_state = EState.cocoonCreate;
			animationState = EAnimationState.transform;
		}
		void finishCooconCreate ()
		{
			cocoon ();
		}
		void cocoon ()
		{
			_state = EState.cocoon;
			animationState = EAnimationState.cocoon;
			// Moves the CircleCollider2D offset to (1.2, -0.3) for the cocoon pose.
			GetComponent<CircleCollider2D> ().offset = new Vector2 (1.2f, -0.3f);
		}
		void finishCoocon ()
		{
			appearButterfly ();
		}
		void appearButterfly ()
		{
			_state = EState.appearButterfly;
			animationState = EAnimationState.appearButterfly;
		}
		void finishAppearButterfly ()
		{
			butterfly ();
		}

		void butterfly ()
		{
			_state = EState.butterfly;
			animationState = EAnimationState.butterfly;
			origin = transform.position;
			target = transform.position;
			// Flies toward x = 13 from wherever the cocoon hung, keeping that y and z as the lerp
			// target.
			target.x  = 13;
			_startPosY = origin.y;
			_time= 0;
			// The float overload of Random.Range gives -3 to 3, so each pass lasts 17 to 23
			// seconds.
			_movementTime = BUTTERFLY_TIME + Random.Range (-3, 3f);
			// Each worm that becomes a butterfly spawns the next one; WormsController caps the
			// total.
			transform.parent.parent.GetComponent<WormsController>().createWorm();
		}
		void butterflyUpdate ()
		{
			_time += Time.deltaTime/_movementTime ;

			// At the end of a pass, the butterfly restarts from x = -14 at a new height between -3
			// and 5, with a new duration.
			if (_time > 1) 
			{
				_time = 0;
				origin = transform.position;
				origin.x = -14;
				_movementTime = BUTTERFLY_TIME + Random.Range (-3, 3f);
				_startPosY =  Random.Range (-3, 5f);
			}
			Vector3 pos = Vector3.Lerp(origin , target  , _time) ;
			// y is a sine wobble of amplitude 2.5 around _startPosY; _time * 10 gives about 1.6
			// waves per pass.
			pos.y = _startPosY + Mathf.Sin(_time * 10) * 2.5f;
			transform.position = pos;

		}
		void nothing ()
		{
		}
		/// <summary>
		/// Frame 77 ends whichever turn is active; frames 239 and 287 advance the cocoon and the
		/// hatching without checking the state.
		/// </summary>
		void updateToFrameAnimator(int numFrame)
		{
			if (numFrame == 77 && _state == EState.firstTurning)
				firstTurningFinish();
			if (numFrame == 77 && _state == EState.turnTree)
				turnTreeFinish();
			if (numFrame == 239)
				finishCooconCreate();
			if (numFrame == 273)
				AudioEngine.Sound("World0/cocoon");
			if (numFrame == 287)
				finishAppearButterfly();
		}

		/// <summary>
		/// Clicks act only in three states: they resume climbing, hatch the cocoon, or shorten the
		/// current flight.
		/// </summary>
		private void clickWorm()
		{
			if (_state == EState.dragTreeWait)
			{
				dragTreeWaitFinish();
				AudioEngine.Sound("Game/Worm/Climb").SetVolume(10).Play();
				HAS2Voices.instance.playSecondaryVoice("63" , ".mp3");

			}
			else if (_state == EState.cocoon)
			{
				HAS2Voices.instance.playSecondaryVoice("65" , ".mp3");
				finishCoocon();
			}
			else if (_state == EState.butterfly)
			{
				// _time keeps its value, so at 0.5 the rest of the pass takes 2 s; the next pass
				// draws a new duration.
				_movementTime = 4;
				AudioEngine.Sound("Game/Worm/ButterflyTouch");
				HAS2Voices.instance.playSecondaryVoice("64" , ".mp3");

			}
		}

		/// <summary>
		/// Numbering starts at 1, so the values sent to the animator run from 1 to 7.
		/// </summary>
		private enum EAnimationState {
			drag =1,
			turn,
			dragInverted,
			transform,
			appearButterfly,
			butterfly,
			cocoon

		}
		private enum EState {
			appear,
			firstTurning,
			dragTree1,
			dragTreeWait,
			dragTree2,
			turnTree,
			dragBranch,
			cocoonCreate,
			cocoon ,
			appearButterfly,
			butterfly,
		
			
		}
	}
}
