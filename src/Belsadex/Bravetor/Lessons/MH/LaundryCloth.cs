/*
 * Names the eight laundry clothes, valued 0 to 7 in order.
 */
namespace Belsadex.Bravetor.Lessons.MH
{
	public enum LaundryCloth
	{
		Coat, Dress, Pants, Scarf, Skirt, Socks, Sweater, Tee
	}
}
