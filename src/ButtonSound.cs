/*
 * Plays the onboarding click sound through UtilSound whenever a button calls OnButtonPress.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public void OnButtonPress()
    {
        UtilSound.PlayGlobalSound("OnBoarding/click", SoundPriority.eReduceVolume, 1f);
    }
}
