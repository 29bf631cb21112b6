// Stand-in for Unity's UnityEngine.AudioType (engine not available here).
namespace UnityEngine
{
	/// <summary>The format of an audio file; numbers as the engine stores them in serialized data.</summary>
	public enum AudioType
	{
		UNKNOWN = 0,
		AIFF = 2,
		MPEG = 13,
		OGGVORBIS = 14,
		WAV = 20
	}
}
