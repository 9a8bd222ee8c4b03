// The example player: does the Unity player's part for the game's scripts. It registers the
// scenes, loads build index 0, then reads typed commands, one a line, from a script file or
// standard input: the player's taps and keys, and the physics engine's contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Example
{
	public static class Player
	{
		public static int Run(string[] args)
		{
			Start(Console.Out);
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			string line;
			while (!Host.QuitRequested && (line = input.ReadLine()) != null)
				Do(line);
			End();
			return 0;
		}

		/// <summary>Registers the scenes and loads the first one.</summary>
		public static void Start(TextWriter output)
		{
			Host.Out = output;
			Scenes.Register();
			Application.LoadLevel(0);
			Host.ProcessLoads();
		}

		public static void End()
		{
			Host.Shutdown();
		}

		/// <summary>Runs a whole script and returns what the player printed.</summary>
		public static string Session(string script)
		{
			StringWriter output = new StringWriter();
			Start(output);
			foreach (string line in script.Split('\n'))
			{
				if (Host.QuitRequested)
					break;
				Do(line);
			}
			End();
			return output.ToString();
		}

		/// <summary>Runs one command line.</summary>
		public static void Do(string line)
		{
			List<string> words = Split(line);
			if (words.Count == 0 || words[0].StartsWith("#"))
				return;
			try
			{
				Command(words[0], words.Skip(1).ToArray());
			}
			catch (Exception e)
			{
				Host.Print("error: " + line.Trim() + ": " + e.Message);
			}
		}

		static void Command(string verb, string[] a)
		{
			switch (verb)
			{
				case "wait": Host.Wait(Number(a[0])); break;
				case "tap":
					{
						GameObject go = Named(a[0]);
						go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
						go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
						go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
						Host.Frame();
						break;
					}
				case "press":
					Named(a[0]).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					Host.Frame();
					break;
				case "release":
					{
						GameObject go = Named(a[0]);
						go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
						go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
						Host.Frame();
						break;
					}
				case "slide":
					Named(a[0]).GetComponent<UISlider>().sliderValue = Number(a[1]);
					Host.Frame();
					break;
				case "key":
					Input.Hold(Key(a[0]));
					Host.Frame();
					Input.Let(Key(a[0]));
					break;
				case "hold": Input.Hold(Key(a[0])); break;
				case "let": Input.Let(Key(a[0])); break;
				case "click":
					{
						Vector3 at = OnScreen(Named(a[0]));
						Input.Mouse(true, at);
						Host.Frame();
						Input.Mouse(false, at);
						Host.Frame();
						break;
					}
				case "touch":
					{
						Vector3 at = OnScreen(Named(a[0]));
						Input.AddTouch(new Touch { position = at, phase = TouchPhase.Began, tapCount = 1 });
						Host.Frame();
						Input.AddTouch(new Touch { position = at, phase = TouchPhase.Ended, tapCount = 1 });
						Host.Frame();
						break;
					}
				case "drag":
					{
						Vector2 at = new Vector2(Number(a[0]), Number(a[1]));
						Input.AddTouch(new Touch { position = at, deltaPosition = new Vector2(Number(a[2]), Number(a[3])), phase = TouchPhase.Moved });
						// The object under the finger is told where on it the finger is.
						RaycastHit hit;
						if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(at), out hit))
							hit.collider.gameObject.SendMessage("OnDrag", new Vector3(hit.textureCoord.x, hit.textureCoord.y, 0f), SendMessageOptions.DontRequireReceiver);
						Host.Frame();
						break;
					}
				case "enter": Trigger(Named(a[0]), Named(a[1]), "OnTriggerEnter"); break;
				case "exit": Trigger(Named(a[0]), Named(a[1]), "OnTriggerExit"); break;
				case "hit": Hit(Named(a[0]), Named(a[1]), Number(a[2])); break;
				case "velocity": Named(a[0]).GetComponent<Rigidbody>().velocity = Vector(a); break;
				case "spin": Named(a[0]).GetComponent<Rigidbody>().angularVelocity = Vector(a); break;
				case "move": Named(a[0]).transform.position = Vector(a); break;
				case "look": Look(a.Length > 0 ? Named(a[0]) : null); break;
				case "show": Show(Named(a[0])); break;
				default: throw new ArgumentException("unknown command " + verb);
			}
		}

		static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			StringBuilder word = null;
			bool quoted = false;
			foreach (char c in line.Trim())
			{
				if (c == '"')
				{
					quoted = !quoted;
					word = word ?? new StringBuilder();
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (word != null)
						words.Add(word.ToString());
					word = null;
				}
				else
					(word = word ?? new StringBuilder()).Append(c);
			}
			if (word != null)
				words.Add(word.ToString());
			return words;
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		static Vector3 Vector(string[] a)
		{
			return new Vector3(Number(a[1]), Number(a[2]), Number(a[3]));
		}

		static KeyCode Key(string name)
		{
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		/// <summary>The first active object with that name, or whose path, from its root, is or ends
		/// with it.</summary>
		public static GameObject Named(string name)
		{
			foreach (GameObject go in Host.ActiveObjects())
				if (go.name == name || (name.Contains("/") && ("/" + Path(go)).EndsWith("/" + name)))
					return go;
			throw new ArgumentException("no active object " + name);
		}

		public static string Path(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.name + "/" + path;
			return path;
		}

		static Vector3 OnScreen(GameObject go)
		{
			Camera cam = Camera.main;
			if (cam == null)
				throw new InvalidOperationException("no main camera");
			return cam.WorldToScreenPoint(go.transform.position);
		}

		static Collider ColliderOf(GameObject go)
		{
			return go.GetComponent<Collider>() ?? go.GetComponentInChildren<Collider>();
		}

		/// <summary>The object, its collider's object and the collider's rigidbody's object, as
		/// Unity tells each of them of a contact.</summary>
		static IEnumerable<GameObject> Told(GameObject go, Collider c)
		{
			List<GameObject> told = new List<GameObject> { go };
			if (c != null)
			{
				told.Add(c.gameObject);
				if (c.attachedRigidbody != null)
					told.Add(c.attachedRigidbody.gameObject);
			}
			return told.Distinct();
		}

		static void Trigger(GameObject trigger, GameObject other, string message)
		{
			Collider triggerCollider = ColliderOf(trigger), otherCollider = ColliderOf(other);
			foreach (GameObject go in Told(trigger, triggerCollider))
				go.SendMessage(message, otherCollider, SendMessageOptions.DontRequireReceiver);
			foreach (GameObject go in Told(other, otherCollider))
				go.SendMessage(message, triggerCollider, SendMessageOptions.DontRequireReceiver);
			Host.Frame();
		}

		/// <summary>OTHER strikes NAME head-on at the speed: each side gets OnCollisionEnter and
		/// OnCollisionStay now, OnCollisionExit after the next frame.</summary>
		static void Hit(GameObject target, GameObject other, float speed)
		{
			Collider a = ColliderOf(target), b = ColliderOf(other);
			Vector3 normal = (target.transform.position - other.transform.position).normalized;
			if (normal == Vector3.zero)
				normal = Vector3.up;
			Bounds box = a != null ? a.bounds : new Bounds(target.transform.position, Vector3.zero);
			Vector3 p = other.transform.position;
			Vector3 point = Vector3.Max(box.min, Vector3.Min(box.max, p));
			Collision onTarget = new Collision
			{
				collider = b,
				relativeVelocity = normal * speed,
				contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = a, otherCollider = b } }
			};
			Collision onOther = new Collision
			{
				collider = a,
				relativeVelocity = -normal * speed,
				contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = b, otherCollider = a } }
			};
			foreach (string message in new[] { "OnCollisionEnter", "OnCollisionStay" })
			{
				foreach (GameObject go in Told(target, a))
					go.SendMessage(message, onTarget, SendMessageOptions.DontRequireReceiver);
				foreach (GameObject go in Told(other, b))
					go.SendMessage(message, onOther, SendMessageOptions.DontRequireReceiver);
			}
			Host.Frame();
			foreach (GameObject go in Told(target, a))
				go.SendMessage("OnCollisionExit", onTarget, SendMessageOptions.DontRequireReceiver);
			foreach (GameObject go in Told(other, b))
				go.SendMessage("OnCollisionExit", onOther, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The screen: each active label (not sent behind, at a negative depth) as
		/// `path: text`, each active object that takes taps as `path [button]`.</summary>
		static void Look(GameObject under)
		{
			foreach (GameObject go in Host.ActiveObjects())
			{
				if (under != null && !go.transform.IsChildOf(under.transform))
					continue;
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && label.enabled && label.depth >= 0)
					Host.Print(Path(go) + ": " + label.text);
				if (go.GetComponents<MonoBehaviour>().Any(TakesTaps))
					Host.Print(Path(go) + " [button]");
			}
		}

		/// <summary>What a screen or speaker would show of the object and its active children, one
		/// line each: the path, world position and rotation, local scale, each renderer's material
		/// and main texture, each mesh's bounds (a dent in the mud), each audio source's clip,
		/// off (switched off by the game), playing or stopped, volume and pitch, each particle system's playing and emission, whether each
		/// camera is enabled.</summary>
		static void Show(GameObject under)
		{
			foreach (GameObject go in Host.ActiveObjects().Where(o => o.transform.IsChildOf(under.transform)))
			{
				Transform t = go.transform;
				StringBuilder line = new StringBuilder(Path(go) + " pos " + t.position + " rot " + t.eulerAngles + " scale " + t.localScale);
				foreach (Renderer r in go.GetComponents<Renderer>())
					line.Append(" material " + Name(r.sharedMaterial) + " texture " + Name(r.sharedMaterial ? r.sharedMaterial.mainTexture : null));
				foreach (MeshFilter f in go.GetComponents<MeshFilter>())
					if (f.sharedMesh)
						line.Append(" mesh min " + f.sharedMesh.bounds.min + " max " + f.sharedMesh.bounds.max);
				foreach (AudioSource s in go.GetComponents<AudioSource>())
					line.Append(" audio " + Name(s.clip) + (!s.enabled ? " off" : s.isPlaying ? " playing" : " stopped") + " volume " + Plain(s.volume) + " pitch " + Plain(s.pitch));
				foreach (ParticleSystem p in go.GetComponents<ParticleSystem>())
					line.Append(" particles " + (p.isPlaying ? "playing" : "stopped") + " rate " + Plain(p.emissionRate) + (p.enableEmission ? " emission on" : " emission off"));
				foreach (Camera c in go.GetComponents<Camera>())
					line.Append(" camera " + (c.enabled ? "on" : "off"));
				Host.Print(line.ToString());
			}
		}

		static string Name(UnityEngine.Object o)
		{
			return o ? "\"" + o.name + "\"" : "none";
		}

		static string Plain(float f)
		{
			return f.ToString("0.##", CultureInfo.InvariantCulture);
		}

		static bool TakesTaps(MonoBehaviour b)
		{
			const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				if (t.GetMethods(all).Any(m => m.Name == "OnClick" || m.Name == "OnPress"))
					return true;
			return false;
		}
	}
}
