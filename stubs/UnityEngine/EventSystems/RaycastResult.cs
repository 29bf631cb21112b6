// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>One object a UI raycast found under a screen point.</summary>
	public struct RaycastResult
	{
		GameObject m_GameObject;

		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;

		public override string ToString()
		{
			return "Name: " + (m_GameObject != null ? m_GameObject.name : "null") + "\nmodule: " + module + "\ndistance: " + distance + "\ndepth: " + depth;
		}
	}
}
