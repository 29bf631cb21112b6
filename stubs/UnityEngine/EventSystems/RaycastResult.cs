// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>One object a UI raycast found under a screen point.</summary>
	public struct RaycastResult
	{
		GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
			set { m_GameObject = value; }
		}

		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;

		public bool isValid
		{
			get { return module != null && m_GameObject != null; }
		}

		public void Clear()
		{
			m_GameObject = null;
			module = null;
			distance = 0f;
			index = 0f;
			depth = 0;
			sortingLayer = 0;
			sortingOrder = 0;
			worldPosition = Vector3.zero;
			worldNormal = Vector3.up;
			screenPosition = Vector2.zero;
		}

		public override string ToString()
		{
			return "Name: " + (m_GameObject != null ? m_GameObject.name : "null") + "\nmodule: " + module + "\ndistance: " + distance + "\ndepth: " + depth;
		}
	}
}
