/*
 * Names the five polar animals, valued 0 to 4 in order.
 */
namespace Belsadex.Bravetor.Lessons.SI
{
	public enum Animals
	{
		Seal, PolarHare, PolarBear, Penguin, PolarFox
	}
}
