/*
 * Starts a looping DOTween scale toward scale on Start, eased by the curve; SetSpeedBased makes
 * speed a rate, not a duration.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenAnimator : MonoBehaviour
{
    public AnimationCurve animationCurve;

    public float speed;
    public float scale;

    void Start()
    {
        base.transform.DOScale(scale, speed).SetSpeedBased().SetEase(animationCurve).SetLoops(9999999);
    }

}
