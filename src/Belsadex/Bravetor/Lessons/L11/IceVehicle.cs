/*
 * Runs the vehicle that carries the baby in, drops it and leaves, as a state machine. Update calls
 * the handler mapped to the current EState every frame. The moving state lasts 5 seconds, then
 * startDrop begins the drop voices, shifts the baby for the balloon, and asks SI4Controller to
 * drop it. After a one-second dropBaby wait, moving runs again outward and then hands over to
 * finish. finish waits for the voices to end, and destroy removes the children of vehicleParent.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	public class IceVehicle : MonoBehaviour
	{
		private void Awake()
		{
			vehicleParent = SI4Controller.instance.vehicleParent;
			// Places the shared parent at a fixed world position, then reparents this object under
			// it while keeping the same local offset.
			vehicleParent.transform.position = new Vector3(0f, 10f, -1.5f);
			Vector3 localPosition = transform.localPosition;
			transform.parent = vehicleParent;
			transform.localPosition = localPosition;
			// Every EState needs an entry here, because Update indexes the dictionary directly.
			this.dicFuc = new global::System.Collections.Generic.Dictionary<IceVehicle.EState, IceVehicle.Function>
			{
				{
					IceVehicle.EState.moving,
					new IceVehicle.Function(movingState)
				},
				{
					IceVehicle.EState.startDrop,
					new IceVehicle.Function(startDropState)
				},
				{
					IceVehicle.EState.dropBaby,
					new IceVehicle.Function(dropBabyState)
				},
				{
					IceVehicle.EState.finish,
					new IceVehicle.Function(finishState)
				},
				{
					IceVehicle.EState.destroy,
					new IceVehicle.Function(destroyState)
				}
			};
			// Called in Awake so that the state and targets are set before the first Update.
			startCarryBaby();
		}

		private void Start()
		{
			if (this.isAirBallon)
			{
				this.airBallonCamera = GetComponentInChildren<Camera>();
			}
		}

		private void Update()
		{
			this.dicFuc[this._state]();
		}

		private void startCarryBaby()
		{
			this._state = IceVehicle.EState.moving;
			this._origin = new Vector3(-VEHICLE_STARTX, VEHICLE_POSY, 0f);
			this._target = new Vector3(0f, VEHICLE_POSY, 0f);
			this._time = 0f;
			// Because _time grows by deltaTime/5, each moving leg takes 5 seconds to reach 1.
			this._timeLerp = 5f;
			this._nextState = IceVehicle.EState.startDrop;
			SI4Controller.instance.baby.transform.parent = this.babyPosition;
			SI4Controller.instance.baby.transform.localPosition = Vector3.zero;
		}

		private void movingState()
		{
			this._time += Time.deltaTime / this._timeLerp;
			if (this.isAirBallon)
			{
				this.movingAirBallon();
			}
			else
			{
				this.normalMoving();
			}
			if (this._time < 1f)
			{
				return;
			}
			// A leg ends on the first frame _time reaches 1; _nextState decides where it goes
			// next.
			this._state = this._nextState;
		}

		private void normalMoving()
		{
			this.vehicleParent.localPosition = new Vector3(Util.movementWithAcceleration(this._origin.x, this._target.x, this._time), VEHICLE_POSY, 0f);
		}

		private void movingAirBallon()
		{
			// The balloon moves its camera instead of vehicleParent, using negated x: from 12 to 0
			// on the way in and from 0 to −12 on the way out, at local y 18 and z −10.
			this.airBallonCamera.transform.localPosition = new Vector3(Util.movementWithAcceleration(-this._origin.x, -this._target.x, this._time), 18f, -10f);
		}

		private void startDropState()
		{
			base.StartCoroutine(playDropVoice());
			this._state = IceVehicle.EState.dropBaby;
			this._time = 0f;
			base.StartCoroutine(changeBabyCamera());
			SI4Controller.instance.dropBaby();
		}

		private IEnumerator playDropVoice()
		{
			// The two voice clips play one after the other. Only after both end do finger control,
			// the baby's movement and the new objective start.
			float length = UtilSound.PlayVoiceLength("Other/46", 1, ".wav");
			yield return new WaitForSeconds(length);
			length = UtilSound.PlayVoiceLength("Other/46b", 1, ".wav");
			yield return new WaitForSeconds(length);
			this.voicesEnded = true;
			SI4Controller.instance.NewObjective();
			SI4Controller.instance.GetComponent<MoveBabyWithFinger>().enabled = true;
			SI4Controller.instance.baby.movingState = true;
			yield break;
		}

		private void finishState()
		{
			if (!this.voicesEnded)
			{
				return;
			}
			this._state = IceVehicle.EState.destroy;
		}

		private void destroyState()
		{
			// Runs every frame while in destroy and destroys every child of vehicleParent.
			for (int i = 0; i < this.vehicleParent.childCount; i++)
			{
				UnityEngine.Object.Destroy(this.vehicleParent.GetChild(i).gameObject);
			}
		}

		private void dropBabyState()
		{
			// Advances by raw deltaTime, so this wait lasts one second; it then sets up the
			// outward leg from 0 to VEHICLE_STARTX.
			this._time += Time.deltaTime;
			if (this._time < 1f)
			{
				return;
			}
			this._time = 0f;
			this._state = IceVehicle.EState.moving;
			this._nextState = IceVehicle.EState.finish;
			this._origin = new Vector3(0f, VEHICLE_POSY, 0f);
			this._target = new Vector3(VEHICLE_STARTX, VEHICLE_POSY, 0f);
		}

		private IEnumerator changeBabyCamera()
		{
			yield return new WaitForSeconds(0.35f);
			if (this.isAirBallon)
			{
				Vector3 position = SI4Controller.instance.baby.transform.position;
				// Moves the baby down 18 units, the same as the balloon camera's local y.
				position.y -= 18f;
				SI4Controller.instance.baby.transform.position = position;
			}
			yield break;
		}

		private const float VEHICLE_POSY = 2.5f;

		private const float AIRBALLON_POSY = 2f;

		private const float VEHICLE_STARTX = 12f;

		private Transform vehicleParent;

		private Vector3 _origin;

		private Vector3 _target;

		private IceVehicle.EState _state;

		private global::System.Collections.Generic.Dictionary<IceVehicle.EState, IceVehicle.Function> dicFuc;

		private float _timeLerp;

		private float _time;

		private IceVehicle.EState _nextState;

		public Transform babyPosition;

		public bool isAirBallon;

		private Camera airBallonCamera;

		private bool voicesEnded;

		private enum EState
		{
			moving,
			startDrop,
			dropBaby,
			finish,
			destroy
		}

		private delegate void Function();
	}
}
