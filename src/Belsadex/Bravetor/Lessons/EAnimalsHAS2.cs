namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// The animals that hide in the hide-and-seek worlds, in the order HAS2Voices lists them.
	/// AnimalHAS2.type is stored by value, so the order must not change.
	/// </summary>
	public enum EAnimalsHAS2 { billy, lisa, elliot, bobby, cowy };
}
