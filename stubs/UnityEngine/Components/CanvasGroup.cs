// Stand-in for Unity's UnityEngine.CanvasGroup (engine not available here).
namespace UnityEngine
{
	/// <summary>Alpha and input switches shared by a UI subtree; UI raycasts and Selectables honour them.</summary>
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;
		[SerializeField] bool m_IgnoreParentGroups;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }

		/// <summary>Walks the active, enabled groups from t upwards (stopping at ignoreParentGroups) and combines them.</summary>
		internal static void Combine(Transform t, out bool interactable, out bool blocksRaycasts, out float alpha)
		{
			interactable = true;
			blocksRaycasts = true;
			alpha = 1f;
			while (t != null)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.isActiveAndEnabled) continue;
					interactable &= g.m_Interactable;
					blocksRaycasts &= g.m_BlocksRaycasts;
					alpha *= g.m_Alpha;
					if (g.m_IgnoreParentGroups) stop = true;
				}
				if (stop) break;
				t = t.parent;
			}
		}
	}
}
