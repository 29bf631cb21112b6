/*
 * Names five bathroom objects, valued 0 to 4 in declaration order.
 */
namespace Belsadex.Bravetor.Lessons.MH
{
	public enum BathroomObjects
	{
		Toothbrush, Sponge, Shower, WaterGlass, Dryer
	}
}
