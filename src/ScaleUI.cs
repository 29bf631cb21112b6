/*
 * Re-runs a scale tween to scaleValue with the curve every timeBetween seconds, counting time
 * itself in Update.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleUI : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public Vector3 scaleValue = Vector3.one;
    public float timeSpeed = 1f;
    public float timeBetween = 1f;
    public bool initAtStart = true;
    private float timePassed;

    void Start()
    {
        if (initAtStart)
        {
            // Prefilling the timer makes the first Update fire the effect at once; otherwise the
            // first effect waits timeBetween seconds.
            timePassed = timeBetween;
        }
    }

    void Update()
    {
        timePassed += Time.deltaTime;
        if (timePassed >= timeBetween)
        {
            timePassed = 0f;
            DoEffect();
        }
    }

    private void DoEffect()
    {
        // The per-instance id lets each run kill the previous tween, so one object never has two
        // scale tweens at once.
        DOTween.Kill("Scale" + GetInstanceID());
        base.transform.DOScale(scaleValue, timeSpeed).SetEase(animationCurve).SetId("Scale" + GetInstanceID());

    }
}
