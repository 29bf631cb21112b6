// Stand-in for Unity's UnityEngine.Audio.AudioMixerGroup (engine not available here).
namespace UnityEngine.Audio
{
	/// <summary>A group of an audio mixer that sources can route to; nothing is mixed here.</summary>
	public class AudioMixerGroup : Object
	{
	}
}
