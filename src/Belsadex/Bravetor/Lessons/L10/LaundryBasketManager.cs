/*
 * Manages the clothes in the laundry basket. While shaking is on, Update rocks one cloth at a
 * time, moving to the next every two seconds and wrapping around. EnableStarterCloth shows basket
 * clothes whose names match a LaundryCloth value. DisableCloth hides a clicked basket cloth and
 * spawns a physics-driven copy at the click point, which becomes the interaction manager's held
 * object and sets the washing machine blinking.
 */
using Belsadex.Bravetor.Lessons.MH;
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
    public class LaundryBasketManager : MonoBehaviour
    {
        public MH3Controller              laundryManager;
        public List<GameObject>           starterClothes = new List<GameObject>();
        public PhysicsMaterial2D          physicMaterial;

        public GameObject[] clothes;

        /// <summary>
        /// shakeClothes gates all rocking, clothNumber indexes the cloth being rocked, shakeTime
        /// counts seconds spent on it and startTime is the level time its rocking began.
        /// </summary>
        private bool  shakeClothes;
        private int   clothNumber;
        private float shakeTime;
        private float startTime = 1.0f;

        private void ResetTime()
        {
            startTime = 1.0f;
        }

        void Update()
        {
            shakeElements();
        }

        public void StartShake()
        {
            shakeClothes = true;
        }

        public void StopShake()
        {
            shakeClothes = false;
        }

        void shakeElements()
        {
            if (!shakeClothes)
            {
                return;
            }

            shakeTime += Time.deltaTime;

            if (clothes.Length > clothNumber && clothes[clothNumber] != null)
            {
                // The PingPong result is added to the current z angle each frame, so the rotation
                // builds up rather than being set; its input grows by two per second from
                // startTime.
                clothes[clothNumber].transform.eulerAngles = new Vector3(clothes[clothNumber].transform.eulerAngles.x, clothes[clothNumber].transform.eulerAngles.y, clothes[clothNumber].transform.eulerAngles.z + ExtendedMethods.PingPong((Time.timeSinceLevelLoad - startTime) / 0.5f, -0.4f, 0.4f));
            }

            if (shakeTime >= 2.0f)
            {
                // With three clothes the index goes 0, 1, 2, then 3 equals Length and resets to 0;
                // with an empty array it stays 0.
                if (clothNumber < clothes.Length)
                    clothNumber += 1;
                if (clothNumber == clothes.Length)
                    clothNumber = 0;

                startTime = Time.timeSinceLevelLoad;
                shakeTime = 0.0f;
            }
        }

        public void EnableStarterCloth(LaundryCloth clothName)
        {
            for (int i = 0; i < clothes.Length; i++)
            {
                // Matching ignores case, and every matching cloth is shown and added, so repeated
                // calls add the same object again.
                if (clothName.ToString().ToLower() == clothes[i].name.ToLower())
                {
                    clothes[i].SetActive(true);
                    starterClothes.Add(clothes[i]);
                }
            }
        }

        public void DisableCloth(GameObject clothToDisable, Vector2 instantiatePosition)
        {
            for (int i = 0; i < clothes.Length; i++)
            {
                if (clothToDisable.name.ToLower() == clothes[i].name.ToLower())
                {
                    clothes[i].SetActive(false);
                    // The spawned copy keeps the basket cloth's name, which the interaction
                    // manager later parses back to a LaundryCloth.
                    instantiateInteractableCloth(clothToDisable.name, instantiatePosition);
                }
            }
        }

        public void instantiateInteractableCloth(string nameOfCloth, Vector2 instantiatePosition)
        {
            Sprite newSprite = null;
            // Finds the enum value whose name matches, ignoring case, to load its dirty sprite and
            // set the interaction manager's objectEnum; with no match the sprite stays null and
            // replaces the prefab's sprite.
            foreach (LaundryCloth enumValue in System.Enum.GetValues(typeof(LaundryCloth)))
            {
                if (nameOfCloth.ToLower() == enumValue.ToString().ToLower())
                {
                    newSprite = ResourcesMgr.instance.LoadFromBundle<Sprite>("Assets/Graphics/Laundry/Clothes/Dirty/" + enumValue + ".png", Model.Bundle.Type.other);
                    laundryManager.laundryInteractionManager.objectEnum = enumValue;
                }
            }
            GameObject cloth = Instantiate(ResourcesMgr.instance.LoadFromBundle<GameObject>("Assets/Graphics/Laundry/" + nameOfCloth + ".prefab", Model.Bundle.Type.other));
            cloth.name = nameOfCloth;
            cloth.transform.position = new Vector3(instantiatePosition.x, instantiatePosition.y, -0.01f);
            cloth.GetComponent<SpriteRenderer>().sprite = newSprite;
            cloth.GetComponent<SpriteRenderer>().sortingOrder = 150;
            // The LaundryCloth tag lets the interaction manager drag this copy and restart the
            // basket shake when it is released.
            cloth.tag = "LaundryCloth";
            cloth.layer = LayerMask.NameToLayer("NoMyselfUI");
            cloth.AddComponent<Rigidbody2D>();
            cloth.GetComponent<Rigidbody2D>().sleepMode             = RigidbodySleepMode2D.NeverSleep;
            cloth.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            cloth.GetComponent<Rigidbody2D>().angularDrag           = 4;
            cloth.GetComponent<Rigidbody2D>().mass                  = 5;
            cloth.GetComponent<Rigidbody2D>().gravityScale          = 2;
            cloth.GetComponent<Rigidbody2D>().constraints           = RigidbodyConstraints2D.FreezeRotation;
            cloth.transform.localScale                              = new Vector3(0.7f, 0.7f, 1f);
            // Setting objectTouched makes the new cloth the held object at once, so it follows the
            // pointer without a fresh grab.
            laundryManager.laundryInteractionManager.objectTouched  = cloth;
            laundryManager.laundryWashingMachineManager.StartBlink();
        }
    }
}
