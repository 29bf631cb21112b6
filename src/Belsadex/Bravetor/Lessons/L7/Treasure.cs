/*
 * Toggles a child particle emitter on a timer and plays a voice line when tapped. The first toggle
 * comes 5 seconds after Start.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class Treasure : MonoBehaviour {
	
	private EllipsoidParticleEmitter _emitter;
	private float _nextEvent;
	
	void Awake () {
		_emitter = GetComponentInChildren<EllipsoidParticleEmitter>();
	}
	
	// Use this for initialization
	void Start () {
		_nextEvent = Time.time + 5;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time < _nextEvent) return;
		
		// Off periods last 5 seconds and on periods 1 second. Adding to _nextEvent rather than to
		// Time.time keeps the schedule from drifting.
		_nextEvent += _emitter.emit ? 5 : 1;
		_emitter.emit = !_emitter.emit;
	}


	void click () {
		HAS2Voices.instance.playSecondaryVoice("139", ".mp3");
	}
}
}
