// Stand-in for Unity's UnityEngine.jvalue (engine not available here).
// src only makes empty argument arrays of it (AppController.cs) for the AndroidJNI calls.

#pragma warning disable CS8981 // Unity names this type in lower case.

namespace UnityEngine
{
	/// <summary>An argument of a raw JNI call.</summary>
	public struct jvalue
	{
	}
}
