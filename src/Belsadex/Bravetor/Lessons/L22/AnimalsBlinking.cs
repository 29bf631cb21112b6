/*
 * Makes an animal blink while Blinking is set: it waits a random 1 or 2 seconds, shows both eye
 * objects for 0.3 s, hides them, and starts over.
 */
using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L22
{
public class AnimalsBlinking : MonoBehaviour
{
    public GameObject LeftEye;
    public GameObject RightEye;

    [HideInInspector]
    public bool Blinking;
    bool EyesClosed;
    float TimeToCloseEyes;
    float TimeElapsed;

    void Start()
    {
        // The integer overload of Random.Range excludes 3, so the wait is 1 or 2 whole seconds.
        TimeToCloseEyes = Random.Range(1, 3);
    }

    void Update()
    {
        if (!Blinking)
            return;
        
        TimeElapsed += Time.deltaTime;

        if (!EyesClosed)
        {
            if (TimeElapsed >= TimeToCloseEyes)
            {
                // The active eye objects are the closed state, so the next wait is drawn now.
                LeftEye.SetActive(true);
                RightEye.SetActive(true);
                EyesClosed = true;
          
                TimeToCloseEyes = Random.Range(1, 3);
                TimeElapsed = 0f;
            }
        }
        else
        {
            // The eyes stay closed for 0.3 s before being hidden again.
            if (TimeElapsed >= 0.3f)
            {
                LeftEye.SetActive(false);
                RightEye.SetActive(false);
                EyesClosed = false;
                TimeElapsed = 0f;
            }
        }
    }
}
}
