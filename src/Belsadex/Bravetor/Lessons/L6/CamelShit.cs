/*
 * Spawns sprites built from one texture as children of this object, stacked in rows. Each row
 * grows outward from the centre, alternating right and left. shitsCount holds each row's count,
 * and setting createShitBool makes Update call createShit once.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class CamelShit : MonoBehaviour
    {
        public bool createShitBool;
        public Texture2D image;
        int numShit;
        int[] shitsCount;

        void Awake()
        {
            shitsCount = new int[10];
        }

        void Update()
        {
            if (createShitBool)
            {
                createShitBool = false;
                createShit();
            }
        }

        public void createShit()
        {
            GameObject crack = new GameObject();
            SpriteRenderer r = crack.AddComponent<SpriteRenderer>();
            r.sprite = Sprite.Create(this.image, new Rect(0, 0, this.image.width, this.image.height), new Vector2(0.5f, 0.5f));

            crack.transform.parent = this.transform;
            crack.transform.localScale = new Vector3(0.135f, 0.135f, 0.135f);

            int numInRow = 0;
            // A row is skipped while the next row has more than 2 fewer sprites; e.g. counts [3,0]
            // send the new sprite to row 1, since 0+2 < 3. The search gives up after row 8.
            while ((shitsCount[numInRow + 1] + 2) < shitsCount[numInRow])
            {
                numInRow++;
                if (numInRow > 8) return;
            }
            shitsCount[numInRow]++;

            this.updatePos(crack.transform, shitsCount[numInRow], numInRow);

            numShit++;
        }

        /// <summary>
        /// Even counts go right and odd counts go left, at half the count: counts 1, 2, 3, 4 give x
        /// of 0, 1, −1, 2.
        /// </summary>
        void updatePos(Transform t, int numX, int numY)
        {
            int x = numX / 2;
            bool par = (numX % 2 == 0);

            setPos(t, x * ((par) ? 1 : -1), numY);
        }

        void setPos(Transform t, int x, int y)
        {
            // Columns are 1/14 apart and rows 1/20 apart, and odd rows shift right by 0.05.
            t.localPosition = new Vector3(x / 14.0f + ((y % 2 == 1) ? 0.05f : 0.0f), y / 20.0f, 0);
        }
    }
}
