namespace Belsadex.Bravetor.Core.Audio
{
	/// <summary>
	/// Which list of the AudioEngine a clip belongs to: spoken voices or sound effects.
	/// </summary>
	public enum AudioCategory {
		voice,
		sound
	}
}
