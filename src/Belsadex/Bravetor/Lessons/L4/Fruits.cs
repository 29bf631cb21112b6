/*
 * Holds the fruits of one round in two lists, one for the tree and one for the ground. Creation
 * and dropping go through the sibling CreateFruits and DropFruits components. initFruits spawns a
 * round. destroyAllFruits hides every listed fruit and empties both lists. EnhanceFruits enables
 * the shake effect on fruits of a chosen type by matching the object name to the enum name.
 */
namespace Belsadex.Bravetor.Lessons.L4
{
    using System.Collections.Generic;

    using UnityEngine;
    using Belsadex.Bravetor.Lessons.SI;

    public class Fruits : MonoBehaviour
    {
        public List<Fruit> treeFruits;

        public List<Fruit> groundFruits;

        private CreateFruits _createFruits;

        /// <summary>
        /// Public so that other scripts, such as MoveFruits, can drop a given fruit.
        /// </summary>
        public DropFruits _dropFruits;

        private void Awake()
        {
            this._createFruits = GetComponent<CreateFruits>();
            this._dropFruits = GetComponent<DropFruits>();
        }

        public void initFruits()
        {
            this._createFruits.createFruits();
        }

        public void destroyAllFruits()
        {
            // Each fruit only starts its own delayed destroy, so the lists are cleared afterwards
            // without being changed during the loops.
            foreach (Fruit f in this.treeFruits)
            {
                f.treeHide();
            }
            treeFruits.Clear();

            foreach (Fruit f in groundFruits)
            {
                // A ground fruit loses its first child before it tumbles away, as happens when a
                // fruit is eaten.
                Destroy(f.transform.GetChild(0).gameObject);
                f.groundHide();
            }
            groundFruits.Clear();
        }

        public void EnhanceFruits(ESI3Fruits fruit)
        {
            foreach (Fruit f in this.treeFruits)
            {
                if (f.gameObject.name == fruit.ToString())
                {
                    f.gameObject.GetComponent<EnhancementShake>().enabled = true;
                }
            }
            foreach (Fruit f in groundFruits)
            {
                if (f.gameObject.name == fruit.ToString())
                {
                    f.gameObject.GetComponent<EnhancementShake>().enabled = true;
                }
            }
        }

    }
}
