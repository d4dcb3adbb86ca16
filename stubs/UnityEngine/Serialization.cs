// Stands in for the game engine's serializer: what a new component's serialized fields hold, and how
// Instantiate copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Serialization {
		const int MaxDepth = 7;

		internal static IEnumerable<FieldInfo> AllFields(Type type) {
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// The fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized].
		static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
						yield return f;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

		static bool SerializableClass(Type t) {
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Serialization).Assembly;
		}

		static bool Serializable(Type t) {
			if (t.IsArray || IsList(t)) {
				Type e = Element(t);
				return !e.IsArray && !IsList(e) && Serializable(e);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && (t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false)))
				|| SerializableClass(t);
		}

		internal static void ApplyDefaults(object o) { ApplyDefaults(o, 0); }

		static void ApplyDefaults(object o, int depth) {
			if (depth >= MaxDepth) return;
			foreach (FieldInfo f in Fields(o.GetType())) {
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (t == typeof(string)) {
					if (v == null) f.SetValue(o, "");
				} else if (t.IsArray) {
					if (v == null) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				} else if (IsList(t)) {
					if (v == null) f.SetValue(o, Activator.CreateInstance(t));
				} else if (SerializableClass(t)) {
					if (v == null) {
						v = Activator.CreateInstance(t, true);
						f.SetValue(o, v);
					}
					ApplyDefaults(v, depth + 1);
				}
			}
		}

		internal static void Copy(object from, object to, Func<object, object> remap) { Copy(from, to, remap, 0); }

		static void Copy(object from, object to, Func<object, object> remap, int depth) {
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Value(f.FieldType, f.GetValue(from), remap, depth));
		}

		static object Value(Type t, object v, Func<object, object> remap, int depth) {
			if (t.IsArray || IsList(t)) {
				if (v == null) return t.IsArray ? Array.CreateInstance(Element(t), 0) : Activator.CreateInstance(t);
				var src = (IList)v;
				Type e = Element(t);
				IList dst = t.IsArray ? (IList)Array.CreateInstance(e, src.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < src.Count; i++) {
					object x = Value(e, src[i], remap, depth);
					if (t.IsArray) dst[i] = x; else dst.Add(x);
				}
				return dst;
			}
			if (typeof(Object).IsAssignableFrom(t)) return remap(v);
			if (t == typeof(string)) return v ?? "";
			if (SerializableClass(t)) {
				if (depth >= MaxDepth) return null;
				// The copy keeps the value's runtime type; the engine's serializer, for a field
				// without [SerializeReference], makes an object of the field's declared type
				// instead.
				Type rt = v == null ? t : v.GetType();
				object copy = Activator.CreateInstance(rt, true);
				if (v != null) Copy(v, copy, remap, depth + 1);
				else ApplyDefaults(copy, depth + 1);
				return copy;
			}
			return v;
		}
	}
}
