/*
 * Plays a sequence of splash screens from the standalone config, each fading in, holding, then
 * fading out before the next starts. Init starts the first coroutine, each screen's coroutine
 * launches the next, and m_index carries progress between them. IsBusy is true from the first
 * screen until the last fades out, and stays false for an empty list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Per-screen settings; fadeTime defaults to 0, so fades are instant unless a time is set.
/// </summary>
[System.Serializable]
public class SplashScreenData
{
    public Sprite background;
    public Color backgroundColor;
    public Sprite logo;
    public bool fadeEffect = false;
    public float fadeTime = 0;
    public float showTime = 2f;
}

public class SplashScreenMgr : MonoBehaviour
{
    [Header("Components")]
    public CanvasGroup canvasGroup;
    public Image backgroundSolid;
    public Image background;
    public Image logo;

    public void Init()
    {
        StartCoroutine(ShowSplashScreen(Config.StandaloneData.standalone.splashScreensData));
    }

    bool busy = false;

    int m_index = 0;

    IEnumerator ShowSplashScreen(List<SplashScreenData> screensData)
    {
        if (screensData.Count == 0)
            yield break; 
        busy = true;

        SplashScreenData data = screensData[m_index];

        backgroundSolid.color = data.backgroundColor;
        background.color = data.backgroundColor;
        background.sprite = data.background;
        logo.sprite = data.logo;
        logo.preserveAspect = true;
        logo.SetNativeSize();

        yield return canvasGroup.DOFade(1, data.fadeTime).WaitForCompletion();
        yield return new WaitForSeconds(data.showTime);

        // The solid backdrop fades out only behind the last screen, alongside the canvas fade
        // because it is not awaited.
        if (m_index == screensData.Count - 1)
        {
            backgroundSolid.DOFade(0, data.fadeTime);
        }

        yield return canvasGroup.DOFade(0, data.fadeTime).WaitForCompletion();

        m_index++;

        if(m_index<screensData.Count)
            StartCoroutine(ShowSplashScreen(screensData));
        else
            busy = false;
    }

    public bool IsBusy()
    {
        return busy;
    }
}
