/*
 * Builds a DOTween sequence from a serialized list of tween entries and plays it, either on Start
 * when autoStart is set or when Play is called. Play calls Setup, which replaces the shared
 * sequence field with a new sequence. For each entry, SetAnim creates a tween on the target's
 * position, rotation, scale or anchored position. SetTweenGeneralParameters then applies the
 * entry's delay and ease and places the tween in that sequence by append, insert or join, in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class DOTweenVisualAnimation : MonoBehaviour {

	public bool autoStart=false;
	public bool loop=false;

	/// <summary>
	/// Both enums start at 1, so a field left at the default value 0 matches no named member and
	/// takes the default branch of the switches below.
	/// </summary>
	public enum AnimationType {Move = 1, Rotation, Scale, Fade, MoveAnchoredPosition}
	public enum SequenceMode {Append = 1, Insert, Join}
	public List<UITweenAnimation> animations=new List<UITweenAnimation>();

	/// <summary>
	/// Setup replaces this on every Play, so the entries are read again and a new sequence is built
	/// for each pass.
	/// </summary>
	Sequence sequence;


	void Start () {
		if(autoStart) {
			Play();
		}
	}



	void Setup() {
		sequence=DOTween.Sequence();
		for(int i=0; i<animations.Count; i++) {
			UITweenAnimation a = animations[i];
			SetAnim(a);
		}
	}

	void SetAnim(UITweenAnimation animation) {
		Tween t = null;

		// A null target falls back to this component's own transform, and the fallback is written
		// back into the entry, so later plays use it as well.
		if(animation.animationTarget == null) {
			animation.animationTarget = transform;
		}

		switch(animation.type) {
		case AnimationType.Move:
			// isLocal chooses world position or localPosition. The getter and setter lambdas read
			// the target on every tween update, not only once when the tween is built.
			if(!animation.isLocal) {
				t = DOTween.To (
				()=>animation.animationTarget.position, 
				x=> animation.animationTarget.position=x, 
				animation.to, 
				animation.time);
			} else {
				t = DOTween.To (
				()=>animation.animationTarget.localPosition, 
				x=> animation.animationTarget.localPosition=x, 
				animation.to, 
				animation.time);
			}

			break;
		case AnimationType.Rotation:
			if(!animation.isLocal) {
				t = DOTween.To (
				()=>animation.animationTarget.eulerAngles, 
				x=> animation.animationTarget.eulerAngles=x, 
				animation.to, 
				animation.time);
			} else {
				t = DOTween.To (
				()=>animation.animationTarget.localEulerAngles, 
				x=> animation.animationTarget.localEulerAngles=x, 
				animation.to, 
				animation.time);
			}

			break;
		// Scale always tweens localScale, whatever isLocal holds.
		case AnimationType.Scale:
			t = DOTween.To (
			()=>animation.animationTarget.localScale, 
			x=> animation.animationTarget.localScale=x, 
			animation.to, 
			animation.time);

			break;
		case AnimationType.MoveAnchoredPosition:
			// The Vector2 cast drops the z of the entry's to value: with to = (10, 20, 5), the
			// anchored position tweens to (10, 20).
			RectTransform rt = animation.animationTarget.GetComponent<RectTransform>();
			t = DOTween.To (
			()=>rt.anchoredPosition,
			x=> rt.anchoredPosition=x, 
			(Vector2)animation.to, 
			animation.time);

			break;
		default: 

			break;
		}

		SetTweenGeneralParameters(animation,t);
	}

	void SetTweenGeneralParameters(UITweenAnimation animation, Tween tween) {
		// The entry's delay and ease are bundled into TweenParams and applied to the tween before
		// it goes into the sequence.
		var a = new TweenParams().SetDelay(animation.delay).SetEase(animation.ease);
		tween.SetAs(a);

		switch(animation.sequenceMode) {
		// Append puts the tween after everything already in the sequence. Join runs it alongside
		// the tween added just before it. Insert places it at startAt seconds from the start,
		// whatever comes before it. For example, Append 1s, then Join 0.5s, then Append 2s: the
		// first two start at 0 and the third starts at 1s.
		case SequenceMode.Append:
			sequence.Append(tween);
			break;
		case SequenceMode.Insert:
			sequence.Insert(animation.startAt, tween);
			break;
		case SequenceMode.Join:
			sequence.Join(tween);
			break;
		default:

			break;
		}
	}



	/// <summary>
	/// ContextMenu lets Play be run from the component's context menu in the Unity inspector.
	/// </summary>
	[ContextMenu("Preview")]
	public void Play() {
		Setup();
		sequence
		.Play()
		.OnComplete(()=> {
			if(loop) {
				Play();
			}
		});
	}


	/// <summary>
	/// Serializable lets Unity store and edit these entries in the inspector as part of the
	/// animations list.
	/// </summary>
	[Serializable]
	public class UITweenAnimation {
		public AnimationType type;
		public SequenceMode sequenceMode;
		public Transform animationTarget;
		public float time;
		public float delay;
		public float startAt;
		public Ease ease;
		public AnimationCurve curve;
		public Vector3 to;
		public bool isLocal;
	}
}
