/*
 * Makes a water reflection shimmer. Each instance starts at a random phase and direction. Its
 * alpha then bounces between 0.1 and 1, and its x sways up to 0.5 either side of its start, at one
 * unit per second.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class WaterReflexAnimate : MonoBehaviour
	{
		SpriteRenderer render;
		float alpha;
		Color color;
		bool ascending;
		private float pos;
		bool right;
		float originalX;
		Vector3 position;
		const float MOVEMENT = 0.5f;
	


		void Awake () 
		{
			color  = Color.white;
			render = GetComponent<SpriteRenderer>();
			ascending = Random.Range(0,2) == 0;
			alpha = Random.Range(0.1f , 1);
			right = Random.Range(0,2) == 0;
			pos = Random.Range(-1f,1f);
			position = transform.localPosition;
			originalX = position.x;
		}


		void Update () 
		{
			if (ascending) 
			{
				alpha += Time.deltaTime;
				// Bounds are checked after each step, so values overshoot slightly; alpha can
				// reach about 1.02 before turning back.
				if (alpha > 1)
					ascending = false ;
			} 
			else 
			{
				alpha -= Time.deltaTime;
				if (alpha < 0.1)
					ascending = true ;
			}

			if (right) 
			{
				pos += Time.deltaTime;
				if (pos > 1)
					right = false ;
			} 
			else 
			{
				pos -= Time.deltaTime;
				// pos runs from -1 to 1 and is scaled by MOVEMENT, e.g. pos 1 puts the sprite 0.5
				// right of originalX.
				if (pos < -1)
					right = true ;
			}
			color.a = alpha;
			render.color = color;
			position.x = originalX + pos * MOVEMENT ;
			transform.localPosition = position;

		}
	}
}
