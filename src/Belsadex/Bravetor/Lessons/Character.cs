namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// The lesson characters. ToString gives the prefab names and sound ids.
	/// </summary>
	public enum Character
	{
		Billy, Cowy, Lisa, Bobby, Elliot
	}
}
