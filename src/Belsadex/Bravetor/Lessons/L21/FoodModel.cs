using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
    /// <summary>
    /// One food in the fridge: the objective word it stands for, its sprites (marker, raw and
    /// cooked), the decoration removed when it is taken, and how it sits in the microwave.
    /// </summary>
    public class FoodModel : MonoBehaviour
    {
        public string Objective;

        public Sprite Marker;
        public Sprite FreshCooked;
        public Sprite Cooked;

        public GameObject Decoration;

        public Vector3 CookPosition;
        public Vector3 CookAngle;
        public Vector3 CookScale = Vector3.one;
    }
}
