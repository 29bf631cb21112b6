/*
 * Runs the owl game. A timer shows a random owl roughly every 8 seconds. Each of the first four
 * clicks brings out an owl in the sequence stored in order, with a voice line. The fifth click
 * shows the pterodactyl, builds a new order and blocks clicks for a delay.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class OwlsController : MonoBehaviour {

        public GameObject[] owls;
        public GameObject pterodactyl;

        public int[] order;
        /// <summary>
        /// Index of the next entry of order to show. It runs from 0 to 4, and 4 means the next
        /// click is the pterodactyl click.
        /// </summary>
        private int count;

        private float showTime;
        private bool allowTouch;
	
        void Start () {
            count = 0;
            generateOrder();
            allowTouch = true;
        }

        void Update() {
            showTime += Time.deltaTime;

            // showTime accumulates seconds, so an owl shows just after 8 have passed. Random.Range
            // with ints excludes the upper bound, giving owls 0 to 3, so owls needs at least four
            // entries.
            if (showTime > 8) {
                showTime = 0;
                showOwl(UnityEngine.Random.Range(0, 4));
            }
        }

        void clickEvent() {
            if (!allowTouch)
                return;

            // Trace: clicks one to four show order[0] to order[3] and leave count at 4. The fifth
            // click shows the pterodactyl, resets count to 0 and builds a new order.
            if (count < 4) {
                appearOwl(order[count]);
                count++;

                HAS2Voices.instance.playSecondaryVoice("68", ".mp3", false);
            } else {
                // Clicks are ignored until allowMultitouch runs after the delay of 3, so the
                // pterodactyl click can't be repeated during that time.
                allowTouch = false;
                pterodactyl.SetActive(true);
                
                count = 0;
                generateOrder();

                StartCoroutine(Common.functionWithDelay(new SimpleFunction(allowMultitouch), 3));

                HAS2Voices.instance.playSecondaryVoice("69", ".mp3", false);
            }
        }

        void allowMultitouch() {
            allowTouch = true;
        }

        void generateOrder() {
            // Four calls with bound 4, passing true only on the first, fill a fresh order array
            // for each cycle.
            order = new int[] { Util.getNoRepeatRandomInt(4, true), Util.getNoRepeatRandomInt(4, false), Util.getNoRepeatRandomInt(4, false), Util.getNoRepeatRandomInt(4, false) };
        }

        /// <summary>
        /// Public entry that fires the "surprise" trigger on owls 0 to 3 at once, activating each
        /// first.
        /// </summary>
        public void scaredOwls() {
            appearOwlScared(0);
            appearOwlScared(1);
            appearOwlScared(2);
            appearOwlScared(3);
        }

        void showOwl(int numOwl) {
            owls[numOwl].SetActive(true);
            owls[numOwl].GetComponent<Animator>().SetTrigger("show");
        }

        void appearOwl(int numOwl) {
            owls[numOwl].SetActive(true);
            owls[numOwl].GetComponent<Animator>().SetTrigger("normal");
        }

        void appearOwlScared(int numOwl) {
            owls[numOwl].SetActive(true);
            owls[numOwl].GetComponent<Animator>().SetTrigger("surprise");
        }
    }
}
