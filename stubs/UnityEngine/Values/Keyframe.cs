// Stand-in for Unity's UnityEngine.Keyframe (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>One key of an AnimationCurve: a time, a value and the slopes either side.</summary>
	[Serializable]
	public struct Keyframe
	{
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}
}
