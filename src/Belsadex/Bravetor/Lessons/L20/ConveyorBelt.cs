/*
 * Animates a conveyor at an integer speed set through SetPlatformSpeed. Each frame it scrolls the
 * belt texture, slides every piece in controller.piecesInstantiated along x, and turns the
 * rollers. A nonzero speed starts a looping sound and enables the pieces' colliders; zero stops
 * the sound and disables them.
 */
namespace Belsadex.Bravetor.Lessons.L20
{
	using UnityEngine;
	public class ConveyorBelt : MonoBehaviour
	{

		public MF3Controller controller;
		public MeshRenderer beltMesh;
		private float conveyorSpeed;
		private float timeOffset;
		public GameObject[] rollers;
		public string pathSound;
		public Core.Audio.AudioFormat soundFormat;
		void Update ()
		{
			MoveConveyor ();
			MovePieces ();
			MoveConveyorParts ();
		}

		public void SetPlatformSpeed (int speed)
		{
			if (speed != 0) {
				Core.Audio.AudioEngine.Sound (pathSound, pathSound, string.Empty).SetFormat (soundFormat).Loop (true).SetVolume (50f).Play ();
			} else {
				Core.Audio.AudioEngine.StopSound (pathSound);
			}
			// Only pieces already in the list are toggled here.
			enableColliders (!(speed == 0));
			conveyorSpeed = speed;
		}
		
		void MoveConveyor()
		{
			if (conveyorSpeed != 0) {
				// At speed 2 and deltaTime 0.02 the offset grows by 2*0.02/1.88 ≈ 0.0213 per
				// frame.
				timeOffset += Time.deltaTime * conveyorSpeed / 1.88f;
			}
			beltMesh.material.SetTextureOffset ("_Lines", new Vector2 (timeOffset, 0));
		}
		void MovePieces()
		{
			for (int i = 0; i < controller.piecesInstantiated.Count; i++) {
				controller.piecesInstantiated[i].transform.position += new Vector3 (Time.deltaTime * conveyorSpeed, 0, 0);
			}
		}
		void MoveConveyorParts()
		{
			for (int i = 0; i < rollers.Length; i++) {
				GameObject go = rollers [i];
				Vector3 coordinates = go.transform.rotation.eulerAngles;
				// Rollers turn speed degrees per frame, and this is not scaled by frame time.
				coordinates += new Vector3 (0, 0, -1) * conveyorSpeed;
				go.transform.rotation = Quaternion.Euler (coordinates);
			}
		}

		private void enableColliders(bool value)
		{
			for(int i = 0; i < controller.piecesInstantiated.Count; i++)
			{
				Collider2D col = controller.piecesInstantiated[i].GetComponent<Collider2D>();
				if(col != null)
				{
					col.enabled = value;
				}
			}
		}
	}	
}
