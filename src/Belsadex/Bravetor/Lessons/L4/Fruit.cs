/*
 * Controls one fruit's life: a delayed appear animation on the tree, then either falling, hiding
 * or being eaten. Update re-enables a disabled collider once the fruit drops below y = 0. Eating
 * leaves SI3Controller's lists and strips physics and animation, then Update slides and shrinks
 * the fruit into a target point until it is destroyed. treeHide and groundHide play exit effects
 * and destroy the object after a delay.
 */
using UnityEngine;
using System.Collections;
using Belsadex.Bravetor.Lessons.SI;

namespace Belsadex.Bravetor.Lessons.L4
{
    public class Fruit : MonoBehaviour
    {
        public ESI3Fruits type = ESI3Fruits.manzana;

        // Constants
        private const float TIME_SHAKE = 7f;

        // Writings
        private float _timeisappear;
        /// <summary>
        /// While set, Update only runs the fly-to-mouth animation.
        /// </summary>
        private bool disappear;
        private Vector3 _targetPosition;
        private Vector3 _originalPosition;
        private float _time;
        private Animator _animator;

        // Propierties
        public bool canDrop = false;

        /// <summary>
        /// Makes the ground-hit sound play only on the first contact with "ground".
        /// </summary>
        private bool collisionGround;


        private void Awake()
        {
            this._animator = this.GetComponent<Animator>();
        }
        
	    // Use this for initialization
	    void Start() 
        {
            this.appear();
	    }

        void appear()
        {
            StartCoroutine(appear2());
        }
        
        // Tree Appear.
        private IEnumerator appear2()
        {
            // A random 0–4 s delay staggers when the fruits show up.
            yield return new WaitForSeconds(Random.Range(0f, 4f));

            this._animator.SetTrigger("appear");
            UtilSound.PlaySound("Game/fruitAppear", ".aif");
        }

	    // Update is called once per frame
	    void Update() 
        {
            if (this.disappear)
            {
                this.disappearing();
                return;
            }

            if (!GetComponent<Collider2D>().enabled)
            {

                if (transform.position.y < 0)
                {
                    GetComponent<Collider2D>().enabled = true;
                }
            }
	    }

        public void startDisappear(Vector2 position, float time)
        {
            // Removing the fruit from the ground and tree lists keeps it out of destroyAllFruits and
            // EnhanceFruits.
            SI3Controller.instance.fruits.groundFruits.Remove(this);
            SI3Controller.instance.fruits.treeFruits.Remove(this);

            this._timeisappear = time;
            this._originalPosition = transform.position;
            this._targetPosition = position;
            // Keeps the fruit's own depth, so only x and y move toward the target.
            this._targetPosition.z = transform.position.z;
            this._time = 0;
            // Physics and the animator are removed so nothing fights the scripted movement below.
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<Collider2D>());
            Destroy(GetComponent<Animator>());
            this.disappear = true;
        }

        public void disappearing()
        {
            // Normalized progress: with time = 1 s and 50 frames per second, it grows 0.02 a frame
            // and reaches 1 after about 50 frames.
            this._time += Time.deltaTime / _timeisappear;

            if(this._time > 1f)
            {
                Destroy(gameObject);
                return;
            }

            transform.position = Vector3.Lerp(this._originalPosition, this._targetPosition, this._time);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, this._time);
        }

        public void dissapear()
        {
            Destroy(gameObject);
        }

        public void treeHide()
        {
            this._animator.SetTrigger("hide");
            StartCoroutine(this.destroyEvent(2));
        }

        IEnumerator destroyEvent(float delay) 
        {
            yield return new WaitForSeconds(delay);
            Destroy(gameObject);
        }

        public void groundHide ()
        {
            GetComponent<Rigidbody2D>().isKinematic = false;
            // A strong random spin makes the fruit tumble away before it is destroyed 3 s later.
            GetComponent<Rigidbody2D>().angularVelocity -= Random.Range(1000f, 1500f);
            StartCoroutine(destroyEvent(3.0f));
        }


        private void enableCanDrop()
        {
            this.canDrop = true;
        }

        public void eat()
        {
            // Removes the first child object, the visible part that gets eaten.
            Destroy(transform.GetChild(0).gameObject);
        }

        private void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.gameObject.name == "ground" && !collisionGround)
            {
                collisionGround = true;
                UtilSound.PlaySound("Game/dropFruit", ".aif");
            }
        }
    }
}
