/*
 * Names the five instruments, valued 0 to 4 in declaration order.
 */
namespace Belsadex.Bravetor.Lessons.SI
{
	public enum ESI1Instrument
	{
		bateria, flauta, guitarra, piano, violin
	}
}
