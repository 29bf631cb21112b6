/*
 * Holds one audio clip's playback settings as a Unity asset, which the lesson controller turns
 * into an AudioSetup.
 */
using Belsadex.Bravetor.Core.Audio;

[System.Serializable]
public class AudioData : UnityEngine.ScriptableObject{
	public string path;
	public string id;
	public AudioFormat format = AudioFormat.aif;
	public int priority;
	public bool loop;
	public float volume;
	public float reduceVolume;
	public AudioCategory type;
	public bool assetBundle;
}
