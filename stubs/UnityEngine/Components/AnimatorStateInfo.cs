// Stand-in for Unity's UnityEngine.AnimatorStateInfo (engine not available here).
namespace UnityEngine
{
	/// <summary>A snapshot of the state an Animator layer is in: its name and tag hashes, length and progress.</summary>
	public struct AnimatorStateInfo
	{
		internal int m_FullPath;
		internal int m_Name;
		internal int m_Tag;
		internal float m_Length;
		internal float m_NormalizedTime;
		internal float m_Speed;
		internal bool m_Loop;

		/// <summary>True when name is the state's short name or its "Layer.State" path.</summary>
		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == m_FullPath || h == m_Name;
		}

		public bool IsTag(string tag)
		{
			return Animator.StringToHash(tag) == m_Tag;
		}

		public int fullPathHash { get { return m_FullPath; } }
		public float length { get { return m_Length; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
	}
}
