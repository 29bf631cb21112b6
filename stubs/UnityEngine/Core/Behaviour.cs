// Stand-in for Unity's UnityEngine.Behaviour (engine not available here).
// A component that can be enabled and disabled; toggling raises OnEnable/OnDisable on scripts.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				bool wasActive = isActiveAndEnabled;
				m_enabled = value;
				if (m_destroyed || m_gameObject == null)
					return;
				bool nowActive = isActiveAndEnabled;
				if (!wasActive && nowActive)
					EngineCore.OnBehaviourBecameEnabled(this);
				else if (wasActive && !nowActive)
					EngineCore.OnBehaviourBecameDisabled(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
