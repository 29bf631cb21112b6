/*
 * Toggles a flower between its open and closed sprites on each click, asks the shared
 * CountElements controller to play its voice, and plays a sound chosen by the flower's number.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class Flower : MonoBehaviour
    {
        public Sprite openSprite;
        public Sprite closeSprite;
        public CountElements controller;

        SpriteRenderer spriteRenderer;
        bool open = false;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void clickFlower(int flowerNum)
        {
            controller.playVoice();

            open = !open;
            spriteRenderer.sprite = open ? openSprite : closeSprite;

            // The number is appended to the path; for example, flowerNum 3 plays
            // "Game/Flowers/Flower3".
            AudioEngine.Sound("Game/Flowers/Flower" + flowerNum, string.Empty, string.Empty).Play(false);
        }
    }
}
