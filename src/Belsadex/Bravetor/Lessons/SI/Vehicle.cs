namespace Belsadex.Bravetor.Lessons.SI
{
	/// <summary>
	/// The vehicles that carry the babies in L11. Exactly three, in this order: SI4Controller casts
	/// them from 0 to 2, and their names make the prefab paths.
	/// </summary>
	public enum Vehicle
	{
		Helicopter, AirBalloon, Plane
	}
}
