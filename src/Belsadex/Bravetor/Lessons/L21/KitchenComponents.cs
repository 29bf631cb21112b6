using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
    /// <summary>
    /// What the kitchen scene holds for the controller: the marker, the animals that can play, the
    /// parents, the foods, the managers and the music and intro voice.
    /// </summary>
    public class KitchenComponents : MonoBehaviour
    {
        public MarkerManager MarkerManager;

        public Character[] AnimalsInLesson;

        public GameObject CharactersParent;
        public GameObject FoodParent;
        public GameObject Balloon;

        public FoodModel[] FoodToEat;

        public SpriteRenderer[] Backgrounds;

        public string MusicBackground;
        public string VoiceIntro;

        public KitchenFridgeManager FridgeManager;
        public KitchenInteractionManager InteractionManager;
        public PanManager PanManager;
        public KitchenMicrowaveManager MicrowaveManager;
        public CharacterManager CharacterManager;

        /// <summary>
        /// Each background takes the animal's color of the same index.
        /// </summary>
        public void SetBackgroundColors(AnimalModel animal)
        {
            for (int i = 0; i < Backgrounds.Length && i < animal.BackgroundColors.Length; i++)
            {
                Backgrounds[i].color = animal.BackgroundColors[i];
            }
        }
    }
}
