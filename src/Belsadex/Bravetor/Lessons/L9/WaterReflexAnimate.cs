/*
 * Makes a sprite shimmer: alpha swings between about 0.1 and 1, and the x position sways up to
 * MOVEMENT either side of its start. Each instance starts both swings at a random phase.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class WaterReflexAnimate : MonoBehaviour {
		private const float MOVEMENT = 0.5f;
		private SpriteRenderer render;
		private float alpha;
		private Color color;
		private bool ascending;

		private float pos;
		private bool right;

		private float originalX;

		private Vector3 position;

		private void Awake() {
			color = Color.white;
			render = GetComponent<SpriteRenderer>();
			ascending = Random.Range(0, 2) == 0;
			alpha = Random.Range(.1f, 1);
			right = Random.Range(0, 2) == 0;
			pos = Random.Range(-1f, 1f);
			position = this.transform.localPosition;
			originalX = position.x;
		}

		private void Update () {
			if(ascending){
				alpha += Time.deltaTime;
				// Direction flips only after a bound is crossed, so alpha can briefly go above 1
				// or below 0.1.
				if(alpha > 1)
					ascending = false;
			}
			else {
				alpha -= Time.deltaTime;
				if(alpha < .1f)
					ascending = true;
			}
			if(right){
				pos += Time.deltaTime;
				if(pos > 1)
					right = false;
			}
			else {
				pos -= Time.deltaTime;
				if(pos < -1)
					right = true;
			}
			color.a = alpha;
			render.color = color;

			// pos spans about -1 to 1, so the offset stays within about ±0.5 units.
			position.x = originalX + pos * MOVEMENT;
			transform.localPosition = position;
		}
	}
}
