namespace Belsadex.Bravetor.Lessons.MH
{
	/// <summary>
	/// The bathroom lesson's objects. The names are parsed from the GameObject names.
	/// </summary>
	public enum BathroomObjects
	{
		Toothbrush,
		Sponge,
		Shower,
		WaterGlass,
		Dryer
	}
}
