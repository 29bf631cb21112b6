/*
 * Cooks a held food in the pan by putting a new object in its place. GetIntroPan builds that
 * object from the FoodModel in InteractionManager.FoodTouched, with its collider off and its body
 * kinematic. FinishFry turns both back on. foodToFry carries the object from one call to the
 * other, so GetIntroPan must run first for anything to be freed.
 */
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
    /// <summary>
    /// The pan. The food dropped on it (PanListener destroys it) fries there as a new food tagged
    /// "KitchenFoodFried", named after the objective; the on-button ends the frying and frees it.
    /// </summary>
    public class PanManager : MonoBehaviour
    {
        public KitchenController KitchenController;

        public PanListener PanListener;

        [HideInInspector]
        public bool Frying;

        /// <summary>
        /// Set by GetIntroPan and cleared by FinishFry, so a second FinishFry frees nothing.
        /// </summary>
        GameObject foodToFry;

        public void GetIntroPan()
        {
            AudioEngine.Sound("Game/05K").SetFormat(AudioFormat.aif).Play();

            FoodModel food = KitchenController.Components.InteractionManager.FoodTouched;
            // CharacterListener compares a food's name with WantedFood.Objective, so naming it
            // after the objective makes it count as the wanted food.
            foodToFry = new GameObject(food.Objective);
            SpriteRenderer sprite = foodToFry.AddComponent<SpriteRenderer>();
            sprite.sprite = food.Cooked;
            sprite.sortingOrder = KitchenController.FoodSortingOrder;
            // CharacterListener checks this tag against the cook type to choose "Eat" over
            // "Disgusting".
            foodToFry.tag = "KitchenFoodFried";
            foodToFry.layer = LayerMask.NameToLayer("NoMyself");
            foodToFry.transform.parent = KitchenController.Components.FoodParent.transform;
            foodToFry.transform.position = new Vector3(PanListener.transform.position.x, PanListener.transform.position.y, KitchenController.FoodDepth);

            foodToFry.AddComponent<PolygonCollider2D>().sharedMaterial = KitchenController.Components.InteractionManager.GetPhysicsMaterial("Normal");
            // It stays in the pan until the frying ends.
            Rigidbody2D body = foodToFry.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            body.mass = 5f;
            body.drag = 2f;
            body.angularDrag = 4f;
            // With its collider off, the food touches nothing and enters no trigger until
            // FinishFry enables it.
            foodToFry.GetComponent<Collider2D>().enabled = false;
        }

        public void GetIntroPanNoFood()
        {
            AudioEngine.Sound("Game/05K").SetFormat(AudioFormat.aif).Play();
            Frying = true;
        }

        public void FinishFry()
        {
            AudioEngine.Sound("Game/07K").SetFormat(AudioFormat.aif).Play();
            Frying = false;

            // After GetIntroPanNoFood no food object was made, so there is nothing to free.
            if (foodToFry != null)
            {
                foodToFry.GetComponent<Collider2D>().enabled = true;
                foodToFry.GetComponent<Rigidbody2D>().isKinematic = false;
                foodToFry = null;
            }
        }
    }
}
