// Stand-in for Unity's UnityEngine.Audio.AudioMixerGroup (engine not available here).
// src only imports the UnityEngine.Audio namespace (DownloadableObject.cs); this type keeps that namespace in being.
namespace UnityEngine.Audio
{
	/// <summary>A group of an audio mixer; nothing is mixed here.</summary>
	public class AudioMixerGroup : Object
	{
	}
}
