namespace Belsadex.Bravetor.Lessons.L20
{
	/// <summary>
	/// The colours of the puzzle pieces and reward toys.
	/// </summary>
	public enum ColorName
	{
		Blue,
		Green,
		Red,
		Yellow
	}
}
