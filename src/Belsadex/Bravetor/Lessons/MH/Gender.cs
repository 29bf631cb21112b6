namespace Belsadex.Bravetor.Lessons.MH
{
	/// <summary>
	/// The lesson character's gender: it picks the gendered voice clips ("bis" for Female).
	/// </summary>
	public enum Gender
	{
		Male,
		Female
	}
}
