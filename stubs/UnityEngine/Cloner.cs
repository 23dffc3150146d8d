// Stand-in of the Unity engine: Object.Instantiate. A GameObject is copied with its children and components;
// serialized fields (public or [SerializeField], not [NonSerialized]) are copied, and references that point
// inside the copied hierarchy point to the copies, as Unity's Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject or a component can be copied here, because anything else leaves go
			// null; Unity's Instantiate also copies other objects such as materials.
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			Engine.BeginDefer();
			try {
				GameObject root = CopyTree(go, null, map, pairs);
				root.name = go.name + "(Clone)";
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
				return (Object)map[original];
			} finally {
				Engine.EndDefer();
			}
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			if (parent != null) dst.transform.SetParent(parent, false);
			dst.tag = src.tag;
			dst.activeFlag = src.activeFlag;
			map[src] = dst;
			foreach (Component c in src.components) {
				Component d;
				if (c is Transform) {
					if (c is RectTransform) dst.AddComponent<RectTransform>();
					d = dst.transform;
					d.transform.localPosition = c.transform.localPosition;
					d.transform.localRotation = c.transform.localRotation;
					d.transform.localScale = c.transform.localScale;
				} else {
					d = (Component)Activator.CreateInstance(c.GetType(), true);
					dst.Attach(d);
					Engine.ComponentAdded(d);
				}
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)d).enabled = b.enabled;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, dst.transform, map, pairs);
			return dst;
		}

		static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsNotSerialized || f.IsLiteral) return false;
			if (IsEngine(f.DeclaringType)) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
				&& t != typeof(Component) && t != typeof(Object) && t != typeof(Transform); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Serialized(f)) continue;
					bool copied;
					object v = CopyValue(f.GetValue(src), f.FieldType, map, out copied);
					if (copied) f.SetValue(dst, v);
				}
			}
		}

		static object CopyValue(object v, Type declared, Dictionary<object, object> map, out bool copied)
		{
			copied = true;
			if (v == null) return null;
			Type t = v.GetType();
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			// A struct is kept whole as it stands, so an Object reference inside it is not pointed
			// at the copy, and a struct type not marked [Serializable] is copied too; Unity points
			// such references at the copies and leaves a non-serializable struct field at its
			// default.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (t.IsArray) {
				Array a = (Array)v;
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, out copied), i);
				copied = true;
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) r.Add(CopyValue(e, t.GetGenericArguments()[0], map, out copied));
				copied = true;
				return r;
			}
			if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(v is IDictionary) && !(v is ICollection)) {
				object r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, r, map);
				return r;
			}
			copied = false;
			return null;
		}
	}
}
