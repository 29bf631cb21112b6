// Stand-in for Unity's UnityEngine.Touch (engine not available here).
namespace UnityEngine
{
	/// <summary>One finger on the screen during a frame; built by a test or the player and fed to Input.</summary>
	public struct Touch
	{
		int m_FingerId;
		Vector2 m_Position;
		Vector2 m_PositionDelta;
		TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
		public Vector2 position { get { return m_Position; } set { m_Position = value; } }
		public Vector2 deltaPosition { get { return m_PositionDelta; } set { m_PositionDelta = value; } }
		public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
	}
}
