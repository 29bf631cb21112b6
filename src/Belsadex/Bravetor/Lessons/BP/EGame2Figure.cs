namespace Belsadex.Bravetor.Lessons.BP
{
	/// <summary>
	/// The shape of a piñata treat. The four shapes are 0 to 3; nothing lies outside that range.
	/// </summary>
	public enum EGame2Figure
	{
		circle, heart, square, triangle, nothing
	}
}
