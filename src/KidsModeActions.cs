/*
 * Button and pointer handlers for the kids mode screen, each forwarding to the KidsModeController
 * or its video player.
 */
using DG.Tweening;
using UnityEngine;

public class KidsModeActions : MonoBehaviour {
    public KidsModeController controller;

    public void OnClickParents(){
        controller.GoToEducatorsMode();
    }

    public void OnClickPrevious(){
        controller.SelectPreviousActivity(true);
    }

    public void OnClickPreview(){
        controller.RunActivity(false);
    }

    public void OnClickPremium(){
        controller.ShowPremiumScreen();
    }

    public void OnClickNext(){
        controller.SelectNextActivity(true, true);
    }

    public void OnClickPlayVideo(){
        controller.kidsVideo.TogglePlayMode();
    }

    /// <summary>
    /// Seeking pauses the video when the drag or press starts, and playback resumes at the chosen
    /// position when the pointer is released.
    /// </summary>
    public void OnBeginDragSeekVideo(){
        controller.kidsVideo.Pause();
    }

    public void OnPointerDownSeekVideo(){
        controller.kidsVideo.Pause();
    }

    public void OnPointerUpSeekVideo(){
        controller.kidsVideo.PlayVideoAtSeek(true);
    }
}
