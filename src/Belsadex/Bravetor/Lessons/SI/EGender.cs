namespace Belsadex.Bravetor.Lessons.SI
{
	/// <summary>
	/// Picks the boy or girl voice of a character.
	/// </summary>
	public enum EGender
	{
		boy, girl
	}
}
