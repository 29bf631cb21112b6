// Stand-in for Unity's UnityEngine.AndroidJNI (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>Raw JNI calls; with no Java VM here they answer null handles and null strings.</summary>
	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name)
		{
			return IntPtr.Zero;
		}

		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return IntPtr.Zero;
		}

		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return null;
		}
	}
}
