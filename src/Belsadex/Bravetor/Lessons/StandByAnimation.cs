/*
 * Cycles idle animations for a list of character animators. Each entry gets a table of pauses per
 * animation index, chosen by its Character. Update walks the list each frame. When an entry's next
 * time is reached, it advances the index and sets the animator's standBy integer to index + 1 for
 * 0.2 seconds, then back to 0. Entries can be set up in the inspector or added at runtime with
 * addAnimal.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Lessons 
{
    
    public class StandByAnimation : MonoBehaviour
    {

        [System.Serializable]
        public class AnimalAnimation { 
            public Animator animator;
            public Character animalType;
            public bool jacket;

            /// <summary>
            /// Per-entry timers in Time.time seconds; they start at 0, so a new entry fires on its
            /// first update.
            /// </summary>
            public float timeSetStandBy {get; set;}
            public int currectStandby {get; set;}
            public float nextStandBy {get; set;}
            public Dictionary<int, float> dicTimeBetweenAnimations {get; set;}
        }

        public List<AnimalAnimation> animalAnimationList;
        
        void Start()
        {
            foreach(AnimalAnimation animal in animalAnimationList)
            {
                initAnimalAnimation(animal);
            }
        }

        void initAnimalAnimation(AnimalAnimation animalAnimation)
        {
            // Only these four characters receive a table; Bobby's depends on jacket, which must be
            // set before this runs.
            switch(animalAnimation.animalType)
            {
            case Character.Billy:
                animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float>() {
                    {0, 5}, {1, 4}, {2, 2}, {3, 6}, {4, 6}
                };
                break;
            case Character.Cowy:
                animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float>() {
                    {0, 2}, {1, 4}, {2, 4}, {3, 8}, {4, 8}, {5, 4}, {6, 4}
                };
                break;
            case Character.Lisa:
                animalAnimation.dicTimeBetweenAnimations = new Dictionary<int, float> (){
                    {0, 5}, {1, 3}, {2, 6}, {3, 6}
                };
                break;
            case Character.Bobby:
                animalAnimation.dicTimeBetweenAnimations = animalAnimation.jacket ? new Dictionary<int, float> (){
                        {0, 4}, {1, 3}, {2, 2}, {3, 6}, {4, 6}
                    } : new Dictionary<int, float> () { // without jacket
                        {0, 4.5f}, {1, 3.75f}, {2, 3}, {3, 4.5f}, {4, 1.25f}
                    };
                break;
            }
        }
        
        void Update()
        {
            foreach( AnimalAnimation animalAnimation in animalAnimationList) {
                standBy(animalAnimation);
            }
        }



        void standBy(AnimalAnimation animalAnimation)
        {
            Animator animator = animalAnimation.animator;
            if (animator == null || !animator.gameObject.activeInHierarchy) return;

            // Resets the value to 0 0.2 s after it was set, so the animator sees a short pulse;
            // Infinity keeps it from resetting again until the next animation.
            if (Time.time > animalAnimation.timeSetStandBy) {
                animator.SetInteger("standBy", 0);
                animalAnimation.timeSetStandBy = Mathf.Infinity;
            }
            if (Time.time < animalAnimation.nextStandBy) return;
            
            // The index is advanced before use, so the first animation fired is index 1. Billy
            // example: index 1 waits 4 s and sets standBy 2, then 2 waits 2 s, 3 and 4 wait 6 s,
            // and 0 waits 5 s with standBy 1.
            animalAnimation.currectStandby = ++animalAnimation.currectStandby % animalAnimation.dicTimeBetweenAnimations.Count;
            
            animalAnimation.nextStandBy = Time.time + animalAnimation.dicTimeBetweenAnimations[animalAnimation.currectStandby];
            
            animalAnimation.timeSetStandBy = Time.time + 0.2f;
            animalAnimation.animator.SetInteger("standBy", animalAnimation.currectStandby + 1);
        }

        public void addAnimal(Character animalType, GameObject animalObj, bool jacket = false)
        {
            AnimalAnimation animalAnimation = new AnimalAnimation();
            animalAnimation.animalType = animalType;
            animalAnimation.animator = animalObj.GetComponentInChildren<Animator>();
            animalAnimation.jacket = jacket;
            initAnimalAnimation(animalAnimation);
            animalAnimationList.Add(animalAnimation);
        }

        public void clearAnimals()
        {
            animalAnimationList.Clear();
        }
    }
}
