namespace Belsadex.Bravetor.Lessons.MH
{
	/// <summary>
	/// The laundry lesson's clothes. MH3Controller casts the ints 0..7 to these, and the names must
	/// equal the cloth GameObject names, because they are parsed from them.
	/// </summary>
	public enum LaundryCloth
	{
		Coat,
		Dress,
		Pants,
		Scarf,
		Skirt,
		Socks,
		Sweater,
		Tee
	}
}
