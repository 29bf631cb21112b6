// Stand-in for Unity's UnityEngine.LayerMask (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A bit mask of layers. Layer names come from Unity's built-in layers; any other
	/// name is given the next free user layer (8..31) the first time it is asked for,
	/// and keeps it for the rest of the run (the project's layer settings are not available here).
	/// </summary>
	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		static readonly string[] Names = new string[32];
		static readonly object Gate = new object();

		static LayerMask()
		{
			Names[0] = "Default";
			Names[1] = "TransparentFX";
			Names[2] = "Ignore Raycast";
			Names[4] = "Water";
			Names[5] = "UI";
		}

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m.m_Mask = intVal;
			return m;
		}

		/// <summary>Layer index for a name; -1 for an empty name or when all 32 layers are taken.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (Gate)
			{
				for (int i = 0; i < Names.Length; i++)
				{
					if (Names[i] == layerName) return i;
				}
				for (int i = 8; i < Names.Length; i++)
				{
					if (Names[i] == null)
					{
						Names[i] = layerName;
						return i;
					}
				}
			}
			return -1;
		}
	}
}
