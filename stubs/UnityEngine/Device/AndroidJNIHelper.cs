// Stand-in for Unity's UnityEngine.AndroidJNIHelper (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>JNI lookups; with no Java VM here they answer null handles.</summary>
	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			return IntPtr.Zero;
		}
	}
}
