// Part of the Unity engine stand-in (engine not available here): which fields Unity would serialize,
// and a deep copy of serialized values (used by Instantiate and the prefab / asset loader).
// Rules for the game's own types: public (not readonly, not [NonSerialized]) or [SerializeField] fields
// whose type Unity can serialize. The stand-in's own engine types keep their state in private fields,
// so for them every field of a copyable type counts. Delegates, interfaces, dictionaries and other
// non-serializable types are never copied: the copy keeps what its constructor gave it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly s_engine = typeof(Object).Assembly;

		internal sealed class RefMap : Dictionary<object, object>
		{
			public RefMap() : base(new IdentityComparer()) { }
		}

		sealed class IdentityComparer : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		static bool IsBaseStop(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		public static bool IsEngineType(Type t)
		{
			return t.Assembly == s_engine;
		}

		// The serialized fields of a type, base classes included (the engine's own bookkeeping excluded).
		public static FieldInfo[] Fields(Type type)
		{
			lock (s_fields)
			{
				FieldInfo[] result;
				if (s_fields.TryGetValue(type, out result))
					return result;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && !IsBaseStop(t); t = t.BaseType)
				{
					bool engine = IsEngineType(t);
					foreach (FieldInfo f in t.GetFields(Declared))
					{
						if (f.IsLiteral || f.IsNotSerialized)
							continue;
						if (!engine)
						{
							bool marked = f.IsDefined(typeof(SerializeField), true);
							if (!marked && (!f.IsPublic || f.IsInitOnly))
								continue;
						}
						if (!IsSerializableType(f.FieldType, engine))
							continue;
						list.Add(f);
					}
				}
				result = list.ToArray();
				s_fields[type] = result;
				return result;
			}
		}

		public static bool IsSerializableType(Type t, bool engineRules)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (t == typeof(object))
				return engineRules;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
				return false;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				return t.GetArrayRank() == 1 && !IsCollection(e) && IsSerializableType(e, engineRules);
			}
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				return !IsCollection(e) && IsSerializableType(e, engineRules);
			}
			if (t.IsValueType)
				return engineRules || IsEngineType(t) || t.IsSerializable;
			if (t.IsAbstract)
				return false;
			if (IsEngineType(t))
				return true;
			return t.IsSerializable && t.Assembly.GetName().Name != "System.Private.CoreLib" && !t.Namespace.StartsWithOrdinal("System");
		}

		static bool StartsWithOrdinal(this string s, string prefix)
		{
			return s != null && s.StartsWith(prefix, StringComparison.Ordinal);
		}

		static bool IsCollection(Type t)
		{
			return t.IsArray || IsList(t);
		}

		public static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		public static object CreateInstance(Type t)
		{
			if (t.IsValueType)
				return Activator.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
				return ctor.Invoke(null);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// Copies the serialized fields of one object onto another of the same type.
		public static void CopyFields(object from, object to, RefMap map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map, 0));
		}

		// A deep copy of a serialized value: engine objects are kept (or remapped through map), containers
		// and plain serializable objects are copied.
		public static object Copy(object v, RefMap map, int depth)
		{
			if (v == null)
				return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
			{
				object mapped;
				return map != null && map.TryGetValue(uo, out mapped) ? mapped : v;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
				return v;
			if (depth > 10)
				return null;
			Array arr = v as Array;
			if (arr != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					copy.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t))
			{
				IList src = (IList)v;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
					copy.Add(Copy(item, map, depth + 1));
				return copy;
			}
			if (!IsSerializableType(t, true))
				return v;
			if (t.IsValueType && IsEngineType(t))
				return v;
			object result = CreateInstance(t);
			foreach (FieldInfo f in Fields(t))
				f.SetValue(result, Copy(f.GetValue(v), map, depth + 1));
			return result;
		}
	}
}
