// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here).
// A data asset; Resources.Load fills its public and [SerializeField] fields from JSON.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineCore.SendAssetMessage(so, "Awake");
			EngineCore.SendAssetMessage(so, "OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
