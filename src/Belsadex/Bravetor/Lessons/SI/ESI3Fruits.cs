namespace Belsadex.Bravetor.Lessons.SI
{
	/// <summary>
	/// Values 0 to 4. The names are also the fruit prefab names and the marker element names.
	/// </summary>
	public enum ESI3Fruits
	{
		cerezas, manzana, naranja, platano, uvas
	}
}
