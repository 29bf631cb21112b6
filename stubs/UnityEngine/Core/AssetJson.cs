// Part of the Unity engine stand-in (engine not available here): reads prefabs and data assets from JSON.
//
// PREFAB FORMAT (src/Resources/<path>.json) - one object, with its children nested:
// {
//   "name": "Panel",                       object name (the root defaults to the file name)
//   "active": true,                        activeSelf (default true)
//   "tag": "Untagged", "layer": 5,         optional
//   "rect": true,                          optional: the object has a RectTransform (UI)
//   "transform": {                         optional: Transform / RectTransform members by name, e.g.
//       "localPosition": [0,0,0], "localEulerAngles": [0,0,90], "localScale": [1,1,1],
//       "anchoredPosition": [0,0], "sizeDelta": [100,50], "anchorMin": [0,0], "anchorMax": [1,1], "pivot": [0.5,0.5] },
//   "components": [                        in order; "type" is a full or simple type name from any loaded assembly
//       { "type": "UnityEngine.UI.Text", "enabled": true, "fields": { "text": "hi", "fontSize": 20 } },
//       { "type": "SubscriptionView", "fields": { "title": "Panel/Title", "button": "Buttons/Ok" } } ],
//   "children": [ { ...same form... },
//                 { "prefab": "Interface/Other", "name": "Copy", "active": false } ]   a copy of another prefab
// }
// Field values ("fields" sets a field of that name - public or private - or else a settable property):
//   numbers, strings, booleans; enums by name ("Center" or "A, B") or number;
//   Vector2/3/4, Quaternion, Color, Color32, Rect as arrays [x, y, ...] (or objects {"x":..});
//   arrays and List<T> as JSON arrays; [Serializable] classes / structs as objects of their fields;
//   GameObject / Transform / component fields: the path of an object in the same prefab, relative to the root
//     ("" or "." = root, "Panel/Title"; a leading root name is allowed); a component field takes the first
//     component of its type on that object. {"resource": "Prefabs/X"} refers to another prefab asset instead;
//   other engine objects (Sprite, AudioClip, Font, a ScriptableObject...): a Resources path string
//     (or {"resource": "path"}); art gives a blank placeholder;
//   UnityEvent fields (e.g. Button.onClick): an array of persistent calls
//     [{"target": "Path/To/Object", "component": "TypeName", "method": "OnPress", "arg": 3}]
//     (no "component": the call goes to the GameObject itself; "arg" is optional; an object argument is
//     {"target": "Path", "component": "TypeName"}, an object or component in the same prefab).
// Fields are set while the tree is inactive, before any Awake; prefab assets themselves never run.
//
// DATA ASSET FORMAT (ScriptableObject): {"$type": "AutomatizerData", "field": value, ...}; "$type" may be left
// out when the requested type (or the file's name) names the class. Same value forms; object fields are
// Resources paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class AssetJson
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly JsonDocumentOptions Options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		sealed class Pending
		{
			public object target;
			public JsonElement fields;
		}

		// Tracks one prefab while it is read: its root (for paths) and the field lists to apply once every object exists.
		sealed class PrefabContext
		{
			public GameObject root;
			public readonly List<Pending> pending = new List<Pending>();
		}

		public static string Kind(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json, Options))
				{
					JsonElement r = doc.RootElement;
					if (r.ValueKind != JsonValueKind.Object)
						return "text";
					JsonElement dummy;
					if (r.TryGetProperty("components", out dummy) || r.TryGetProperty("children", out dummy))
						return "prefab";
					if (r.TryGetProperty("$type", out dummy))
						return "asset";
					return "text";
				}
			}
			catch (JsonException)
			{
				return "text";
			}
		}

		// ---------------- ScriptableObject ----------------

		public static Object ReadScriptableObject(string json, Type requested, string name)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, Options))
			{
				JsonElement r = doc.RootElement;
				Type type = null;
				JsonElement t;
				if (r.TryGetProperty("$type", out t))
					type = TypeFinder.Find(t.GetString());
				if (type == null && !requested.IsAbstract && requested != typeof(ScriptableObject))
					type = requested;
				if (type == null)
					type = TypeFinder.Find(name);
				if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
				{
					Debug.LogError("Asset '" + name + "': no ScriptableObject type found (add \"$type\").");
					return null;
				}
				ScriptableObject so = (ScriptableObject)Serialization.CreateInstance(type);
				so.name = name;
				JsonElement fields;
				ApplyFields(so, r.TryGetProperty("fields", out fields) ? fields : r, null);
				EngineCore.SendAssetMessage(so, "Awake");
				EngineCore.SendAssetMessage(so, "OnEnable");
				return so;
			}
		}

		// ---------------- Prefab ----------------

		public static GameObject ReadPrefab(string json, string defaultName)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, Options))
			{
				PrefabContext ctx = new PrefabContext();
				GameObject root = BuildObject(doc.RootElement, defaultName, null, ctx);
				ctx.root = root;
				foreach (Pending p in ctx.pending)
					ApplyFields(p.target, p.fields, ctx);
				return root;
			}
		}

		static string Str(JsonElement e, string prop)
		{
			JsonElement v;
			return e.TryGetProperty(prop, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		static GameObject BuildObject(JsonElement e, string defaultName, GameObject parent, PrefabContext ctx)
		{
			string name = Str(e, "name") ?? defaultName;
			JsonElement v;
			GameObject go;
			string nested = Str(e, "prefab");
			if (nested != null)
			{
				GameObject other = Resources.Load<GameObject>(nested);
				if (other == null)
					throw new Exception("nested prefab '" + nested + "' not found");
				go = Cloner.CopyAsAsset(other);
				if (Str(e, "name") != null)
					go.name = name;
			}
			else
			{
				bool rect = e.TryGetProperty("rect", out v) && v.ValueKind == JsonValueKind.True;
				go = GameObject.CreateForBuild(name, rect, true);
			}
			if (ctx.root == null)
				ctx.root = go;
			if (parent != null)
			{
				go.m_transform.m_parent = parent.m_transform;
				parent.m_transform.m_children.Add(go.m_transform);
			}
			if (e.TryGetProperty("active", out v))
				go.m_activeSelf = v.ValueKind != JsonValueKind.False;
			if (e.TryGetProperty("tag", out v))
				go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v))
				go.layer = v.GetInt32();

			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = Str(ce, "type");
					Type type = TypeFinder.Find(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError("Prefab '" + ctx.root.name + "': component type '" + typeName + "' not found.");
						continue;
					}
					Component c;
					if (typeof(Transform).IsAssignableFrom(type))
					{
						if (type == typeof(RectTransform))
							go.ReplaceTransformWithRect();
						c = go.m_transform;
					}
					else
					{
						c = go.GetComponent(type);
						if (c == null || c.GetType() != type || nested == null)
						{
							c = (Component)Serialization.CreateInstance(type);
							c.m_gameObject = go;
							go.m_components.Add(c);
						}
					}
					JsonElement en;
					if (ce.TryGetProperty("enabled", out en) && c is Behaviour)
						((Behaviour)c).m_enabled = en.ValueKind != JsonValueKind.False;
					JsonElement fields;
					if (ce.TryGetProperty("fields", out fields))
						ctx.pending.Add(new Pending { target = c, fields = fields });
				}
			}
			// Transform values go last so that a RectTransform listed among the components is already in place.
			if (e.TryGetProperty("transform", out v))
				ctx.pending.Add(new Pending { target = go.m_transform, fields = v });
			if (e.TryGetProperty("children", out v))
			{
				int i = 0;
				foreach (JsonElement child in v.EnumerateArray())
					BuildObject(child, "GameObject" + (i++ == 0 ? "" : " (" + (i - 1) + ")"), go, ctx);
			}
			return go;
		}

		// ---------------- Fields ----------------

		static void ApplyFields(object target, JsonElement fields, PrefabContext ctx)
		{
			if (fields.ValueKind != JsonValueKind.Object)
				return;
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				if (p.Name == "$type")
					continue;
				try
				{
					SetMember(target, type, p.Name, p.Value, ctx);
				}
				catch (Exception ex)
				{
					Debug.LogError("Asset field " + type.Name + "." + p.Name + ": " + ex.Message);
				}
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (f != null && !f.IsStatic)
					return f;
			}
			return null;
		}

		static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
					return p;
			}
			return null;
		}

		static void SetMember(object target, Type type, string name, JsonElement value, PrefabContext ctx)
		{
			FieldInfo f = FindField(type, name);
			PropertyInfo prop = f == null ? FindProperty(type, name) : null;
			if (f == null && prop == null)
			{
				Debug.LogWarning("Asset: " + type.Name + " has no field or property '" + name + "'.");
				return;
			}
			Type memberType = f != null ? f.FieldType : prop.PropertyType;
			if (typeof(UnityEventBase).IsAssignableFrom(memberType))
			{
				object ev = f != null ? f.GetValue(target) : (prop.CanRead ? prop.GetValue(target, null) : null);
				if (ev == null)
				{
					ev = Serialization.CreateInstance(memberType);
					if (f != null) f.SetValue(target, ev); else prop.SetValue(target, ev, null);
				}
				AddPersistentCalls((UnityEventBase)ev, value, ctx);
				return;
			}
			object converted = Convert(value, memberType, ctx);
			if (f != null)
				f.SetValue(target, converted);
			else
				prop.SetValue(target, converted, null);
		}

		static void AddPersistentCalls(UnityEventBase ev, JsonElement calls, PrefabContext ctx)
		{
			if (calls.ValueKind != JsonValueKind.Array)
				throw new FormatException("a UnityEvent takes an array of calls");
			foreach (JsonElement call in calls.EnumerateArray())
			{
				string path = Str(call, "target") ?? "";
				string comp = Str(call, "component");
				string method = Str(call, "method");
				Object target = ctx != null ? (Object)ResolvePath(ctx, path) : null;
				if (target != null && comp != null)
				{
					Type ct = TypeFinder.Find(comp);
					target = ct == null ? null : ((GameObject)target).GetComponent(ct);
				}
				if (target == null)
				{
					Debug.LogError("UnityEvent call target '" + path + "' " + (comp ?? "") + " not found.");
					continue;
				}
				JsonElement arg;
				if (call.TryGetProperty("arg", out arg))
					ev.AddPersistentListener(target, method, arg.ValueKind == JsonValueKind.Object ? Reference(ctx, arg) : Plain(arg));
				else
					ev.AddPersistentListener(target, method);
			}
		}

		// An object argument, {"target": "Path", "component": "TypeName"}: that object in the same prefab, or its component.
		static object Reference(PrefabContext ctx, JsonElement arg)
		{
			GameObject go = ctx != null ? ResolvePath(ctx, Str(arg, "target") ?? "") : null;
			string comp = Str(arg, "component");
			if (go == null || comp == null)
				return go;
			Type ct = TypeFinder.Find(comp);
			return ct == null ? null : go.GetComponent(ct);
		}

		static object Plain(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					int i;
					if (e.TryGetInt32(out i)) return i;
					return e.GetSingle();
				default: return null;
			}
		}

		static GameObject ResolvePath(PrefabContext ctx, string path)
		{
			GameObject root = ctx.root;
			string p = (path ?? "").Trim().Trim('/');
			if (p.Length == 0 || p == ".")
				return root;
			Transform t = root.m_transform.Find(p);
			if (t == null)
			{
				string prefix = root.name + "/";
				if (p == root.name)
					return root;
				if (p.StartsWith(prefix, StringComparison.Ordinal))
					t = root.m_transform.Find(p.Substring(prefix.Length));
			}
			return t == null ? null : t.m_gameObject;
		}

		static object Convert(JsonElement e, Type t, PrefabContext ctx)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			Type under = Nullable.GetUnderlyingType(t);
			if (under != null)
				return Convert(e, under, ctx);
			if (t == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool))
				return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
			if (t.IsEnum)
			{
				if (e.ValueKind == JsonValueKind.String)
					return Enum.Parse(t, e.GetString(), true);
				return Enum.ToObject(t, e.GetInt64());
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (e.ValueKind == JsonValueKind.String)
					return System.Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
				if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
					return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
				return System.Convert.ChangeType(e.GetInt64(), t, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(t))
				return ConvertObjectRef(e, t, ctx);
			if (t == typeof(object))
				return Plain(e);
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				List<object> items = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					items.Add(Convert(item, et, ctx));
				Array arr = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++)
					arr.SetValue(items[i], i);
				return arr;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Convert(item, et, ctx));
				return list;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) && e.ValueKind == JsonValueKind.Object)
			{
				Type[] ga = t.GetGenericArguments();
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				foreach (JsonProperty p in e.EnumerateObject())
					dict[System.Convert.ChangeType(p.Name, ga[0], CultureInfo.InvariantCulture)] = Convert(p.Value, ga[1], ctx);
				return dict;
			}
			if (e.ValueKind == JsonValueKind.Array)
				return FromArray(e, t);
			if (e.ValueKind == JsonValueKind.Object)
			{
				object o = Serialization.CreateInstance(t);
				ApplyFields(o, e, ctx);
				return o;
			}
			throw new FormatException("can't read " + e.ValueKind + " as " + t.Name);
		}

		// A value type such as Vector3 or Color from [x, y, z...]: the constructor with that many arguments.
		static object FromArray(JsonElement e, Type t)
		{
			List<JsonElement> items = new List<JsonElement>(e.EnumerateArray());
			foreach (ConstructorInfo c in t.GetConstructors())
			{
				ParameterInfo[] ps = c.GetParameters();
				if (ps.Length != items.Count)
					continue;
				bool ok = true;
				foreach (ParameterInfo p in ps)
					if (!p.ParameterType.IsPrimitive) { ok = false; break; }
				if (!ok)
					continue;
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					args[i] = System.Convert.ChangeType(items[i].GetDouble(), ps[i].ParameterType, CultureInfo.InvariantCulture);
				return c.Invoke(args);
			}
			throw new FormatException(t.Name + " has no constructor taking " + items.Count + " numbers");
		}

		static object ConvertObjectRef(JsonElement e, Type t, PrefabContext ctx)
		{
			string resource = null;
			string path = null;
			if (e.ValueKind == JsonValueKind.Object)
				resource = Str(e, "resource");
			else if (e.ValueKind == JsonValueKind.String)
			{
				bool sceneRef = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
				if (sceneRef && ctx != null)
					path = e.GetString();
				else
					resource = e.GetString();
			}
			else
				throw new FormatException("an object reference is a path string or {\"resource\": path}");

			if (resource != null)
			{
				Object loaded = Resources.Load(resource, t);
				if (loaded == null)
					Debug.LogWarning("Asset reference '" + resource + "' (" + t.Name + ") not found in Resources.");
				return loaded;
			}
			GameObject go = ResolvePath(ctx, path);
			if (go == null)
			{
				Debug.LogError("Prefab '" + ctx.root.name + "': no object at path '" + path + "'.");
				return null;
			}
			if (t == typeof(GameObject) || t == typeof(Object))
				return go;
			Component c = go.GetComponent(t);
			if (c == null)
				Debug.LogError("Prefab '" + ctx.root.name + "': object '" + path + "' has no " + t.Name + ".");
			return c;
		}
	}
}
