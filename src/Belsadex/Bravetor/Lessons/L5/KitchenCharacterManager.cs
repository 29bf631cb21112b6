using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    /// <summary>
    /// Holds the character's mouth state and marker count. Init must run (from the listener's
    /// Start) before OpenMouth or CloseMouth use the animator.
    /// </summary>
    public class KitchenCharacterManager : MonoBehaviour
    {
        //ENGLISH COMMENTS
        /// <summary>
        /// Reference to the KitchenManager (GameObject)
        /// </summary>
        public MH1Controller kitchenManager;

        /// <summary>
        /// Reference to the KitchenCharacterListener
        /// </summary>
        public KitchenCharacterListener characterListener;
        
        /// <summary>
        /// Animator component of the character
        /// </summary>
        public Animator animator;

        /// <summary>
        /// Reference to the anymal of the minigame
        /// </summary>
        public GameObject animal;

        /// <summary>
        /// Food triggered name
        /// </summary>
        public string foodTriggeredName;

        /// <summary>
        /// Number of markers that are going to appear
        /// </summary>
        public int markerLeft = 4;

        /// <summary>
        /// If the mouth is opened
        /// </summary>
        public bool mouthOpened;


        /// <summary>
        /// Method that initialize the Animator component
        /// </summary>
        public void Init()
        {
            animator = animal.GetComponent<Animator>();
        }

        /// <summary>
        /// Corroutine that enables the marker objects and the reward
        /// </summary>
        public IEnumerator giveReward()
        {
            // Shows a marker and waits one second. The food name and mouth are reset, and one
            // marker is used, only if the controller accepts the reward.
            kitchenManager.markerManager.ShowMarker();
            yield return new WaitForSeconds(1f);

            if (kitchenManager.GiveReward(foodTriggeredName))
            {
                UtilSound.ChangeVoicePriority(0);
                foodTriggeredName = null;
                mouthOpened = false;
                markerLeft--;
            }

            // After the last marker the marker stays shown; otherwise it is closed one second
            // later.
            if(kitchenManager.kitchenCharacterManager.markerLeft == 0)
                yield break;

            yield return new WaitForSeconds(1f);
            kitchenManager.markerManager.CloseMarker(false);
        }

        public void OpenMouth()
        {
            if (kitchenManager.kitchenInteractionManager.objectTouched == null)
            {
                return;
            }

            // Opens only for the wanted food, only once until closed, and not while the animator
            // is disabled.
            if (!mouthOpened && kitchenManager.wantedFood.ToString() == kitchenManager.kitchenInteractionManager.objectTouched.name && animator.isActiveAndEnabled)
            {
                animator.SetTrigger("OpenMouth");
                mouthOpened = true;
            }
        }

        public void CloseMouth()
        {            
            // Stays open while any object overlaps the character.
            if (mouthOpened && characterListener.objectTriggering == null && animator.isActiveAndEnabled)
            {
                animator.SetTrigger("StandBy");
                mouthOpened = false;
            }
        }
    }
}
