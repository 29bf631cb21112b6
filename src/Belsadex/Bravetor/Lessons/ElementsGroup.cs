namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// The group of elements a shake-it lesson shows.
	/// </summary>
	public enum ElementsGroup
	{
		fruits, animals
	}
}
