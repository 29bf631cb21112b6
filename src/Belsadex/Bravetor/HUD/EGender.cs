namespace Belsadex.Bravetor.HUD
{
	/// <summary>
	/// Picks the male or female voice (Util.PlayGenderVoice).
	/// </summary>
	public enum EGender
	{
		Male, Female
	}
}
