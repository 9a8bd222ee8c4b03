// Stand-in for Unity's serialization as far as Instantiate and AddComponent show it: a clone gets
// a fresh instance of every component with its serialized fields (public or [SerializeField])
// copied, lists, arrays and [Serializable] classes deep, references into the cloned hierarchy
// pointed at the clones; new scripts get empty strings and lists where a serialized field is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Serialized fields of a script or [Serializable] class; for the engine's own
		/// components every field of the concrete type.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			bool engineComponent = typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type);
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (engineComponent || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
						list.Add(f);
				}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		internal static bool Serializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			// Through this recursion, arrays and lists of arrays or lists pass the check, while
			// Unity serializes neither nested lists nor jagged arrays.
			if (type.IsArray)
				return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(type.GetGenericArguments()[0]);
			// Any non-generic struct counts as serializable here, while Unity serializes a
			// script's own struct only when it carries [Serializable].
			if (type.IsValueType)
				return !type.IsGenericType;
			return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(type) && !type.IsAbstract;
		}

		/// <summary>What Unity gives a script's null serialized fields: "" and empty lists and
		/// arrays, new [Serializable] objects.</summary>
		internal static void FillDefaults(object target)
		{
			if (!(target is MonoBehaviour))
				return;
			foreach (FieldInfo f in Fields(target.GetType()))
				if (f.GetValue(target) == null)
				{
					object empty = EmptyValue(f.FieldType);
					if (empty != null)
						f.SetValue(target, empty);
				}
		}

		static object EmptyValue(Type type)
		{
			if (type == typeof(string))
				return string.Empty;
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
				return null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			object made = Activator.CreateInstance(type);
			FillFields(made);
			return made;
		}

		static void FillFields(object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
				if (f.GetValue(target) == null)
				{
					object empty = typeof(Object).IsAssignableFrom(f.FieldType) ? null : EmptyValue(f.FieldType);
					if (empty != null)
						f.SetValue(target, empty);
				}
		}

		/// <summary>A copy of a serialized value; references found in the map are redirected.</summary>
		internal static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object obj = value as Object;
			if (!(obj is null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(Copy(item, map));
				return copy;
			}
			if (type.IsValueType)
				return value;
			object made = Activator.CreateInstance(type, true);
			CopyFields(value, made, map);
			return made;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map));
		}
	}

	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source is null && original is Component)
				source = ((Component)original).gameObject;
			if (source is null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Host.suspended++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPositionValue = position ?? source.transform.position;
				clone.transform.localRotationValue = rotation ?? source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					Component from = pair.Key as Component;
					if (!(from is null) && !(from is Transform))
					{
						Serialization.CopyFields(from, pair.Value, map);
						if (from is Behaviour)
							((Behaviour)pair.Value).enabledValue = ((Behaviour)from).enabledValue;
					}
				}
			}
			finally
			{
				Host.suspended--;
			}
			Host.Build(() => { });
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.hideFlags = source.hideFlags;
			copy.activeSelfValue = source.activeSelfValue;
			Transform t = copy.transform;
			t.parentValue = parent;
			if (!(parent is null))
				parent.children.Add(t);
			t.localPositionValue = source.transform.localPositionValue;
			t.localRotationValue = source.transform.localRotationValue;
			t.localScaleValue = source.transform.localScaleValue;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, t, map);
			return copy;
		}
	}
}
