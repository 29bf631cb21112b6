/*
 * A washing method that spins and fades in the colour wheel while Washing is set, and slows and
 * fades it out otherwise. WheelRotation is the number of degrees added to the wheel's z angle each
 * call. It eases toward 30 while washing and toward 0 after washing, and Alpha eases toward 1 or 0
 * on both wheel materials.
 */
using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L22
{
public class WashingMachine : WashingMethod
{
    public GameObject WheelColors;
    public GameObject WheelSpinning;

    float Alpha;
    float WheelRotation;
    float RotationTime = 1;

    public override void FinishWashing()
    {
        // Hides the wheel immediately, skipping the fade-out branch.
        WheelColors.SetActive(false);
    }

    override protected void WashingActionMethod()
    {
        if (Washing)
        {
            WheelColors.SetActive(true);

            // Spin-up is slow below 2 degrees per call. At 60 fps, the first step from 0 adds
            // about 30 × 0.0167 / 20 ≈ 0.025. At 2 or more, the step uses the full deltaTime. At
            // exactly 2, the second check wins.
            if (WheelRotation <= 2)
                RotationTime = (Time.deltaTime/20);

            if (WheelRotation >= 2)
                RotationTime = Time.deltaTime;

            Alpha = Mathf.Lerp(Alpha, 1, Time.deltaTime);
            WheelRotation = Mathf.Lerp(WheelRotation, 30, RotationTime);
            WheelColors.transform.eulerAngles = new Vector3(WheelColors.transform.eulerAngles.x, WheelColors.transform.eulerAngles.y, WheelColors.transform.eulerAngles.z + WheelRotation);
            // Only alpha changes; the material's red, green and blue are kept.
            WheelSpinning.GetComponent<Renderer>().material.color = new Color(WheelSpinning.GetComponent<Renderer>().material.color.r, WheelSpinning.GetComponent<Renderer>().material.color.g, WheelSpinning.GetComponent<Renderer>().material.color.b, Alpha);
            WheelColors.GetComponent<Renderer>().material.color = new Color(WheelColors.GetComponent<Renderer>().material.color.r, WheelColors.GetComponent<Renderer>().material.color.g, WheelColors.GetComponent<Renderer>().material.color.b, Alpha);
        }

        if (!Washing)
        {
            Alpha = Mathf.Lerp(Alpha, 0, Time.deltaTime);
            // Spinning down is ten times faster than normal spin-up.
            RotationTime = Time.deltaTime*10;
            WheelRotation = Mathf.Lerp(WheelRotation, 0.0f, RotationTime);
            WheelColors.transform.eulerAngles = new Vector3(WheelColors.transform.eulerAngles.x, WheelColors.transform.eulerAngles.y, WheelColors.transform.eulerAngles.z + WheelRotation);
            WheelSpinning.GetComponent<Renderer>().material.color = new Color(WheelSpinning.GetComponent<Renderer>().material.color.r, WheelSpinning.GetComponent<Renderer>().material.color.g, WheelSpinning.GetComponent<Renderer>().material.color.b, Alpha);
            WheelColors.GetComponent<Renderer>().material.color = new Color(WheelColors.GetComponent<Renderer>().material.color.r, WheelColors.GetComponent<Renderer>().material.color.g, WheelColors.GetComponent<Renderer>().material.color.b, Alpha);
        }
    }
}
}
