using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
    /// <summary>
    /// On the animal's mouth (a trigger). A food released over it is checked: the wanted food is
    /// eaten and is Correct (the animal eats it gladly only when cooked the wanted way), any other
    /// food is refused and is Incorrect.
    /// </summary>
    public class CharacterListener : MonoBehaviour
    {
        KitchenController controller;

        GameObject objectTriggering;

        /// <summary>
        /// The animal is made from a bundle, so it finds the controller on "Manager" and registers.
        /// </summary>
        private void Awake()
        {
            controller = GameObject.Find("Manager").GetComponent<KitchenController>();
            controller.Components.CharacterManager.CharacterListener = this;
        }

        private void Start()
        {
            controller.Components.CharacterManager.animator = GetComponentInParent<Animator>();
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            objectTriggering = collider.gameObject;
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
            objectTriggering = collider.gameObject;
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            objectTriggering = null;
        }

        public void CheckFood()
        {
            if (objectTriggering == null || objectTriggering != controller.Components.InteractionManager.ObjectTouched)
                return;

            Animator animator = controller.Components.CharacterManager.animator;
            if (objectTriggering.name == controller.WantedFood.Objective)
            {
                string wantedTag = (controller.CookedType == CookType.Fried) ? "KitchenFoodFried" : "KitchenFoodCooked";
                animator.SetTrigger((objectTriggering.tag == wantedTag) ? "Eat" : "Disgusting");
                Destroy(objectTriggering);
                objectTriggering = null;
                StartCoroutine(controller.Correct());
            }
            else if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Nono"))
            {
                animator.SetTrigger("Nono");
                controller.Incorrect();
            }
        }
    }
}
