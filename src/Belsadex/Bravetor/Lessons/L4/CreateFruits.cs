/*
 * Fills the tree's slot transforms with fruit instances. The slots are first shuffled in place.
 * Then the first numFruits slots get SI3Controller's current fruit type and the rest get one of
 * the enum values 0 to 4, which may also be the current type; e.g. 5 slots and numFruits 3 give at
 * least 3 current fruits. Each instance is parented to its slot, starts with its collider off, and
 * is added to Fruits.treeFruits.
 */
using UnityEngine;
using Belsadex.Bravetor.Lessons.SI;
using Belsadex.Bravetor.Model;

namespace Belsadex.Bravetor.Lessons.L4
{
    public class CreateFruits : MonoBehaviour
    {
        [SerializeField] private Transform[] positions;

        private Fruits _fruits; 

	    // Use this for initialization
	    void Start() 
        {
            this._fruits = GetComponent<Fruits>();
	    }

        void randomPositions()
        {
            for (int i = 0; i < positions.Length; i++)
			{
                // Swaps each slot with a random slot, which may be itself.
                int j = Random.Range(0, positions.Length);
                Transform tmp = positions[i];
                positions[i] = positions[j];
                positions[j] = tmp;
            }
        }

        public void createFruits()
        {
            randomPositions();
            
            int numFruits = SI3Controller.instance.numFruits;
            ESI3Fruits fruit = SI3Controller.instance.currentFruitType;

            for (int i = 0; i < positions.Length; i++)
            {
                // The post-decrement means numFruits counts down only here, in a local copy; the
                // controller's value is untouched.
                ESI3Fruits fruitChose = (numFruits-- > 0)? fruit : (ESI3Fruits) Random.Range(0, 5);
                GameObject f = Instantiate<GameObject>(ResourcesMgr.instance.LoadFromBundle<GameObject>(fruitChose.ToString(), Bundle.Type.other));
                // The "(Clone)" suffix is stripped so the name equals the enum name, which
                // Fruits.EnhanceFruits compares against.
                f.name = f.name.Remove(f.name.IndexOf("(Clone)"));
                f.transform.parent = positions[i];
                f.transform.localPosition = Vector3.zero;

                // Fruit.Update turns the collider back on once the fruit falls below y = 0.
                f.GetComponent<Collider2D>().enabled = false;
                
                this._fruits.treeFruits.Add(f.GetComponent<Fruit>());
            }
        }
		
	    // Update is called once per frame
	    void Update() 
        {
	    }
    }
}
