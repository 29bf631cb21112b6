namespace Belsadex.Bravetor.Lessons.MH
{
	/// <summary>
	/// How the animal wants its food: grilled in the microwave or fried in the pan. The values are
	/// drawn at random as 0 and 1.
	/// </summary>
	public enum CookType
	{
		Grilled,
		Fried
	}
}
