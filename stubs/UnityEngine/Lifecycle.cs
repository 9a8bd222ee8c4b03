// Stand-in for the Unity engine's script life cycle: Awake, OnEnable, Start, OnDisable, OnDestroy,
// and the messages found by name by reflection, private ones included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		/// <summary>The most derived method of that name taking argCount parameters (0 or 1).</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the method with the argument, or without it when it takes none; false when
		/// the object has no such method.</summary>
		internal static bool Call(Component target, string name, object arg, bool hasArg)
		{
			MethodInfo m = null;
			if (hasArg)
			{
				m = FindMethod(target.GetType(), name, 1);
				if (m != null && !Accepts(m.GetParameters()[0].ParameterType, arg))
					m = null;
			}
			bool withArg = m != null;
			if (m == null)
				m = FindMethod(target.GetType(), name, 0);
			if (m == null)
				return false;
			Invoke(target, m, withArg ? new[] { arg } : null);
			return true;
		}

		static bool Accepts(Type type, object arg)
		{
			return arg == null ? !type.IsValueType : type.IsInstanceOfType(arg);
		}

		internal static object Invoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Host.LogException(e.InnerException ?? e, target, m.Name);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Call(c, name, arg, true);
			return received;
		}
	}

	internal static class Lifecycle
	{
		static void CallIfPresent(MonoBehaviour b, string name)
		{
			MethodInfo m = Messages.FindMethod(b.GetType(), name, 0);
			if (m != null)
				Messages.Invoke(b, m, null);
		}

		/// <summary>Brings each script of the object in line with its active and enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (Host.suspended > 0)
			{
				if (!Host.deferred.Contains(go))
					Host.deferred.Add(go);
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b is null || b.destroyed)
					continue;
				if (go.activeInHierarchy && !b.awoken)
				{
					b.awoken = true;
					CallIfPresent(b, "Awake");
				}
				bool want = b.enabledValue && !b.destroyed && go.activeInHierarchy;
				if (want && !b.enabledState)
				{
					b.enabledState = true;
					CallIfPresent(b, "OnEnable");
				}
				else if (!want && b.enabledState)
				{
					b.enabledState = false;
					CallIfPresent(b, "OnDisable");
				}
			}
			if (!go.activeInHierarchy)
				Coroutines.StopAllOn(go);
		}

		internal static void RefreshTree(Transform t)
		{
			Refresh(t.gameObject);
			foreach (Transform child in t.children.ToArray())
				RefreshTree(child);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			// In this stub a Transform passed to Destroy or DestroyImmediate takes its whole game
			// object with it, whereas Unity refuses to destroy a Transform component and logs an
			// error.
			if (comp is Transform)
				go = comp.gameObject;
			if (!(go is null))
				DestroyGameObjects(new[] { go });
			else if (!(comp is null))
				DestroyComponent(comp);
			else
				obj.OnDestroyNow();
		}

		/// <summary>As in Unity, every script of every object going is disabled before any is
		/// destroyed, so OnDisable still finds the other objects and components.</summary>
		internal static void DestroyGameObjects(IEnumerable<GameObject> roots)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots)
				Collect(root.transform, all);
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray())
					Disable(c as MonoBehaviour);
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray())
					if (!(c is Transform))
						DestroyComponent(c);
			foreach (GameObject go in all)
			{
				Transform parent = go.transform.parentValue;
				if (!(parent is null))
					parent.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				Host.gameObjects.Remove(go);
			}
		}

		static void Collect(Transform t, List<GameObject> all)
		{
			if (t.gameObject.destroyed)
				return;
			all.Add(t.gameObject);
			foreach (Transform child in t.children)
				Collect(child, all);
		}

		static void Disable(MonoBehaviour b)
		{
			if (!(b is null) && b.enabledState)
			{
				b.enabledState = false;
				CallIfPresent(b, "OnDisable");
			}
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (!(b is null))
			{
				Disable(b);
				Coroutines.Stop(b, null);
				if (b.awoken)
					CallIfPresent(b, "OnDestroy");
				Host.scripts.Remove(b);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		/// <summary>Start, once, for each enabled script that has not started, in creation order.</summary>
		internal static void RunStarts()
		{
			bool ran = true;
			while (ran)
			{
				ran = false;
				foreach (MonoBehaviour b in Host.scripts.ToArray())
				{
					if (b.started || b.destroyed || !b.enabledState)
						continue;
					b.started = true;
					ran = true;
					CallIfPresent(b, "Start");
				}
			}
		}

		internal static void RunPhase(string name)
		{
			foreach (MonoBehaviour b in Host.scripts.ToArray())
			{
				if (!b.started || b.destroyed || !b.enabledState)
					continue;
				MethodInfo m = Messages.FindMethod(b.GetType(), name, 0);
				if (m != null)
					Messages.Invoke(b, m, null);
			}
		}
	}
}
