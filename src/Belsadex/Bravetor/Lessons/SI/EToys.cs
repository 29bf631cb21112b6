/*
 * SI2Controller casts marker indexes 0 to 4 to these and matches marker element names.
 */
namespace Belsadex.Bravetor.Lessons.SI
{
	public enum EToys
	{
		ball, bike, doll, teddy, train
	}
}
