/*
 * Plays the keyboard click clip, in aif format, through AudioEngine whenever OnKeyPress is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Belsadex.Bravetor.Core.Audio;


public class KeyboardSound : MonoBehaviour
{

    public void OnKeyPress()
    {
        AudioEngine.Sound("OnBoarding/ClickKeyboard", "ClickKeyboard", string.Empty).SetFormat(AudioFormat.aif).Play(true);
    }
}
