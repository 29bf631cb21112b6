/*
 * Moves fruits from the tree to the ground. A fruit is moved only if its canDrop flag is set. A
 * drop moves it between Fruits' two lists, reparents it under groundFruits, and gives it dynamic
 * physics and an active collider.
 */
namespace Belsadex.Bravetor.Lessons.L4
{
    using System.Linq;
    using UnityEngine;

    public class DropFruits : MonoBehaviour
    {
        public Transform groundFruits;
        private Fruits _fruits;

        private void Start()
        {
            this._fruits = this.GetComponent<Fruits>();
        }

        public void dropFruit()
        {
            // With no fruit left on the tree this does nothing; otherwise one tree fruit is picked
            // at random, and it may still refuse to drop.
            if (this._fruits.treeFruits.Count <= 0)
                return;

            int r = Random.Range(0, this._fruits.treeFruits.Count);
            Fruit fruit = this._fruits.treeFruits.ElementAt(r);
            this.dropFruit(fruit);
        }

        public void dropFruit(Fruit fruit)
        {
            if (!fruit.canDrop)
                return;

            this._fruits.treeFruits.Remove(fruit);
            this._fruits.groundFruits.Add(fruit);
            fruit.transform.parent = this.groundFruits;

            fruit.GetComponent<Rigidbody2D>().isKinematic = false;
            fruit.GetComponent<Collider2D>().enabled = true;
        }
    }
}
