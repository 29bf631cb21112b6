// Stand-in for Unity's UnityEngine.jvalue (engine not available here).
using System;
using System.Runtime.InteropServices;

#pragma warning disable CS8981 // Unity names this type in lower case.

namespace UnityEngine
{
	/// <summary>An argument of a raw JNI call.</summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct jvalue
	{
		[FieldOffset(0)] public bool z;
		[FieldOffset(0)] public sbyte b;
		[FieldOffset(0)] public char c;
		[FieldOffset(0)] public short s;
		[FieldOffset(0)] public int i;
		[FieldOffset(0)] public long j;
		[FieldOffset(0)] public float f;
		[FieldOffset(0)] public double d;
		[FieldOffset(0)] public IntPtr l;
	}
}
