/*
 * Builds one tween sequence on target that rises and turns, then squashes, while sliding right
 * throughout.
 */
using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour {

    public Transform target;

	void Start () 
	{
        Sequence animation = DOTween.Sequence();
        animation.Append(target.DOMoveY(2, 1));
        animation.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        animation.Append(target.DOScaleY(0.2f, 1));
        // Duration() is 2 here, because Join adds no time, so the +4 X slide spans both steps.
        animation.Insert(0, target.DOMoveX(4, animation.Duration()).SetRelative());
        animation.SetLoops(4, LoopType.Yoyo);
	
	}
	
}
