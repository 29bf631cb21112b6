/*
 * Keeps the washables that sit in a basket and shakes them one at a time while shaking is on. Each
 * frame, Update rocks the current item, and every two seconds the turn passes to the next item,
 * wrapping back to the first. EnableStarterWashable adds and counts an item. DisableWashable turns
 * an item into a loose physics object through InstantiateInteractableWashable, lowers the count,
 * and switches shaking off once the count reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L22 {
    public class LaundryBasketManager : MonoBehaviour {
        public LaundryController LaundryManager;
        public List<GameObject> Washables = new List<GameObject>();
        public PhysicsMaterial2D PhysicMaterial;

        private float StartTime = 1;
        private bool ShakeWashable;
        private int WashableNumber;
        private int WashablesInBasket;
        private float ShakeTime;

        // Update is called once per frame
        void Update() {
            ShakeElements();
        }

        void ResetTime() {
            StartTime = 1;
        }

        public void StartShake() {
            ShakeWashable = true;
        }

        public void StopShake() {
            ShakeWashable = false;
        }

        void ShakeElements() {
            if (!ShakeWashable) {
                return;
            }

            if (Washables.Count == 0) {
                return;
            }

            ShakeTime += Time.deltaTime;

            // The bounds and null checks let an index past the end or a destroyed item skip the
            // rotation without throwing. The offset is added to the current angle every frame, so
            // the tilt accumulates rather than being set.
            if (Washables.Count > WashableNumber && Washables[WashableNumber] != null) {
                Vector3 eulerAngle = Washables[WashableNumber].transform.eulerAngles;
                eulerAngle.z += ExtendedMethods.PingPong((Time.timeSinceLevelLoad - StartTime) / .5f, -.4f, .4f);
                Washables[WashableNumber].transform.eulerAngles = eulerAngle;
            }

            // With three washables the index goes 0, 1, 2, then 3, which equals Count and wraps to
            // 0. Resetting StartTime restarts the rocking phase for the new item.
            if (ShakeTime >= 2) {
                if (WashableNumber < Washables.Count) {
                    WashableNumber++;
                }

                if (WashableNumber == Washables.Count) {
                    WashableNumber = 0;
                }

                StartTime = Time.timeSinceLevelLoad;
                ShakeTime = 0;
            }
        }

        public void EnableStarterWashable(GameObject washable) {
            Washables.Add(washable);

            WashablesInBasket++;

            washable.SetActive(true);
        }

        public void DisableWashable(GameObject washableToDisable, Vector2 instantiatePosition) {
            InstantiateInteractableWashable(washableToDisable, instantiatePosition);

            WashablesInBasket--;

            ShakeWashable = !(WashablesInBasket <= 0);

        }

        public void InstantiateInteractableWashable(GameObject washable, Vector2 instantiatePosition) {
            WashableModel model = washable.GetComponent<WashableModel>();
            washable.transform.position = new Vector3(instantiatePosition.x, instantiatePosition.y, -.01f);
            washable.GetComponent<SpriteRenderer>().sprite = model.DirtySprite;
            washable.GetComponent<SpriteRenderer>().sortingOrder = 150;
            washable.tag = "LaundryCloth";
            washable.layer = LayerMask.NameToLayer("NoMyselfUI");
            // Gravity scale 2, mass 5 and frozen rotation make the item fall and stay upright. It
            // is then registered as the interaction manager's touched object, and the washing
            // machine starts blinking.
            washable.AddComponent<Rigidbody2D>();
            washable.GetComponent<Rigidbody2D>().sleepMode = RigidbodySleepMode2D.NeverSleep;
            washable.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            washable.GetComponent<Rigidbody2D>().angularDrag = 4;
            washable.GetComponent<Rigidbody2D>().mass = 5;
            washable.GetComponent<Rigidbody2D>().gravityScale = 2;
            washable.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            washable.transform.localScale = new Vector3(.7f, .7f, 1f);
            LaundryManager.InteractionManager.ObjectTouched = washable;
            LaundryManager.WashingMachineManager.StartBlink();
        }
    }
}
