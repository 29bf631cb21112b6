// Stand-in for Unity's UnityEngine.LineRenderer (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>Keeps the points of a drawn line.</summary>
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_Positions[index] = position;
		}
	}
}
