// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the script base with its life
// cycle state, coroutines and the Unity 4 shortcut properties.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject { get { return gameObjectValue; } }

		public Transform transform { get { return gameObjectValue.transform; } }

		public override string name
		{
			get { return gameObjectValue is null ? base.name : gameObjectValue.name; }
			set { if (gameObjectValue is null) base.name = value; else gameObjectValue.name = value; }
		}

		public string tag
		{
			get { return gameObjectValue.tag; }
			// Any string is taken here, while Unity rejects setting a tag that isn't defined.
			set { gameObjectValue.tag = value; }
		}

		/// <summary>
		/// This is a plain string comparison in this stub, while Unity reports an error when the
		/// tag isn't defined.
		/// </summary>
		public bool CompareTag(string value) { return gameObjectValue.tag == value; }

		public Rigidbody rigidbody { get { return gameObjectValue.rigidbody; } }
		public AudioSource audio { get { return gameObjectValue.audio; } }
		public Collider collider { get { return gameObjectValue.collider; } }
		public Renderer renderer { get { return gameObjectValue.renderer; } }
		public Camera camera { get { return gameObjectValue.camera; } }
		public Animation animation { get { return gameObjectValue.animation; } }
		public GUIText guiText { get { return gameObjectValue.guiText; } }
		public ParticleSystem particleSystem { get { return gameObjectValue.particleSystem; } }

		public T GetComponent<T>() where T : Component { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return gameObjectValue.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectValue.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectValue.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObjectValue.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { gameObjectValue.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (!(gameObjectValue is null))
					Lifecycle.Refresh(gameObjectValue);
			}
		}

		public bool isActiveAndEnabled { get { return enabledValue && !(gameObjectValue is null) && gameObjectValue.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enabledState;
		internal bool started;
		internal int order;

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo method = Messages.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)method.Invoke(this, value == null ? null : new[] { value });
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(this, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
