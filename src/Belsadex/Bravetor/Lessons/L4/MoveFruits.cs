/*
 * Handles the drag events that ElementMover sends for fruits and decides whether a fruit is eaten.
 * Taking a fruit of the current type opens the animal's mouth, and a fruit still on the tree is
 * dropped first. On release, tryEat checks the distance to the mouth, that fruits remain to be
 * eaten, and the type. Only a matching fruit is eaten; a wrong one triggers the bad-food reaction,
 * and any other miss closes the mouth.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L4
{
    public class MoveFruits : MonoBehaviour
    {
        public SI3Animal animal;
        public Transform groundFruits;

        private void Start()
        {
            this.animal = SI3Controller.instance.animal;
        }

        private void takeElement(GameObject fruitObject)
        {

            Fruit fruit = fruitObject.GetComponent<Fruit>();
            if (fruit.type == SI3Controller.instance.currentFruitType)
            {
                animal.takeCorrect();
            }

            if (SI3Controller.instance.fruits.treeFruits.Contains(fruit))
            {
                SI3Controller.instance.fruits._dropFruits.dropFruit(fruit);
            }

            // The fruit is reparented to the ground even when DropFruits refused the drop because
            // canDrop was false.
            fruitObject.transform.parent = groundFruits;
        }

        private void dropElement(GameObject fruit)
        {
            bool eated = this.tryEat(fruit.GetComponent<Fruit>());
            if (eated)
            {
                // An eaten fruit is stopped so its throw does not carry it away during the move
                // into the mouth.
                fruit.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                fruit.GetComponent<Rigidbody2D>().angularVelocity = 0;
            }
            if (!eated)
            {
                animal.dropElement();
            }
        }

        public bool tryEat(Fruit fruit)
        {
            Transform mouth = this.animal.mouth;

            float distance = Vector2.Distance(mouth.position, fruit.transform.position);
            // Must be released within 1.1 world units of the mouth.
            if(distance > 1.1f)
            {
                return false;
            }

            if (SI3Controller.instance.numFruits <= 0)
            {
                return false;
            }

            if(fruit.type != SI3Controller.instance.currentFruitType)
            {
                SI3Controller.instance.animal.eatBadFood();
                return false;
            }

            // Sets both how long the fruit takes to reach the mouth and how long the animal waits
            // before chewing.
            float delay = 1f;

			fruit.eat();
			fruit.startDisappear(mouth.position, delay);

            animal.eat(delay);

            return true;
        }
    }
}
