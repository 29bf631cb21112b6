/*
 * Lays out a strip along the screen's vertical middle: the sprite moves to the left edge, while
 * button and progress keep their heights and sit at fixed world offsets in from the right edge.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    public class PanReposition : MonoBehaviour
    {
        public GameObject sprite;
        public GameObject progress;
        public GameObject button;

        public void DoReposition()
        {
            // Integer division: an odd Screen.height such as 1081 gives 540.
            float middelHeight = Screen.height / 2;

            Vector3 start = Camera.main.ScreenToWorldPoint(new Vector3(0, middelHeight, 0));
            Vector3 finish = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, middelHeight, 0));

            sprite.transform.position = new Vector2(start.x, start.y);
            button.transform.position = new Vector2(finish.x - 2.1f, button.transform.position.y);
            progress.transform.position = new Vector2(finish.x - 2f, progress.transform.position.y);
        }
    }
}
