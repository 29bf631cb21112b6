using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L4 {
	/// <summary>
	/// Sways the tree parts from device shakes and finger drags, and drops a fruit once enough
	/// force builds up.
	/// </summary>
	public class TreeTop : MonoBehaviour {

		public DropFruits dropFruits;

		public Rigidbody2D[] parts;

		Vector3 _lastAceleration;
		Vector3 _lastTouchPos;
		float _totalForce;
	
		// Use this for initialization
		void Start () {
			_lastAceleration = Input.acceleration;
		}
	
		// Update is called once per frame
		void Update () {

			if(Time.timeScale == 0f) {
				return;
			}

			checkShake ();
			checkFinger ();
		}

		void checkShake(){

			// Only the change in acceleration counts, so a steady tilt adds no force.
			Vector3 acceleration = Input.acceleration - _lastAceleration;
			_lastAceleration = Input.acceleration;

			addForce(acceleration);

			// A jolt of 1 g or more drops a fruit. The last reading is kept, so the next frame
			// only counts a new change.
			if(acceleration.magnitude >= 1f){
				dropFruits.dropFruit();
			}
		}

		void addForce(Vector2 f){
			foreach(Rigidbody2D rigidbody in parts){

				//efecto de fuerza de rozamiento
				rigidbody.velocity *= (1f - Time.deltaTime);

				//aplicamos la nueva fuerza
				Vector2 newForce = f * Random.Range(40f, 60f);
				// Each push takes the sign of the part's current velocity, so it strengthens the
				// swing it is already making.
				newForce.x = Mathf.Abs(newForce.x) * (rigidbody.velocity.x > 0f ? 1f : -1f);
				newForce.y = Mathf.Abs(newForce.y) * (rigidbody.velocity.y > 0f ? 1f : -1f);
				rigidbody.AddForce(newForce);

			}
		}

		void addForce(float f){

			addForce(new Vector2(f * Random.Range(0.75f, 1.33f), f * Random.Range(0.75f, 1.33f)));
		}


		void checkFinger(){

			if(Input.GetMouseButtonDown(0)){
				//obtenemos la posición del tap
				_lastTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// Only taps above world y = 2 move the tree.
				if(_lastTouchPos.y > 2f){
					addForce(0.8f);
					_totalForce += 0.8f;
				}

			} else if(Input.GetMouseButton(0)) {

				Vector3 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// Drag force per frame is capped at 4 × deltaTime, about 0.067 at 60 fps.
				float distance = (newPos - _lastTouchPos).magnitude * 0.1f;
				_lastTouchPos = newPos;

				//si es muy rápido lo ajustamos
				if(distance > 4f * Time.deltaTime){
					distance = 4f * Time.deltaTime;
				}

				if(newPos.y > 2f){
					addForce(distance);
					_totalForce += distance;
				}

			}

			//quitamos fuerza extra
			_totalForce -= Time.deltaTime * 2f;
			if( _totalForce < 0f ){
				_totalForce = 0f;
			}

			//si son muchas cosas caen las frutas
			if(_totalForce > 2f){
				dropFruits.dropFruit();
				_totalForce -= 2f;
			}
		}

	}
}
