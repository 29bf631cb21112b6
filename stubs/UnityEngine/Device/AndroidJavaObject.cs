// Stand-in for Unity's UnityEngine.AndroidJavaObject (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A Java object on Android. There is no Java VM here: every call is accepted and answers
	/// the default value of its type (0, false, null), except that a call for a Java object answers
	/// another blank object like this one, so chained calls (getInstance().isAvailable...) go on.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		internal AndroidJavaObject(string className, bool isClass)
		{
			m_ClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Answer<ReturnType>(methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Answer<ReturnType>(methodName);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return Answer<FieldType>(fieldName);
		}

		public void Set<FieldType>(string fieldName, FieldType val)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Answer<FieldType>(fieldName);
		}

		// A blank Java object (named after the member that gave it) for object results, else the type's default.
		static T Answer<T>(string memberName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(memberName, false);
			return default(T);
		}

		public IntPtr GetRawObject()
		{
			return IntPtr.Zero;
		}

		public void Dispose()
		{
		}
	}
}
