namespace Belsadex.Bravetor.Core.Audio
{
	/// <summary>
	/// File format of a clip. The name is used as the file extension, so aif becomes ".aif".
	/// </summary>
	public enum AudioFormat {
		aif,
		wav,
		mp3
	}
}
