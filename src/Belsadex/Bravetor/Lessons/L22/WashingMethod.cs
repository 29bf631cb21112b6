using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L22
{
/// <summary>
/// The washing machine's wash effect. The machine manager sets Washing and calls FinishWashing;
/// each frame the subclass animates through WashingActionMethod.
/// </summary>
public abstract class WashingMethod : MonoBehaviour
{
    public bool Washing;

    void Update()
    {
        WashingActionMethod();
    }

    public virtual void FinishWashing()
    {
    }

    protected virtual void WashingActionMethod()
    {
    }
}
}
