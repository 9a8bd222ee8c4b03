// Shared helpers for composing scenes and prefab placeholders, as the Unity editor would hold
// them: named objects in a hierarchy with the game's components, fields set as the inspector
// would set them. Art is a blank placeholder: empty materials, textures, clips and meshes.
using UnityEngine;

namespace Example
{
	public static class Build
	{
		public static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.SetActive(active);
			return go;
		}

		public static GameObject At(this GameObject go, float x, float y, float z)
		{
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static GameObject Tagged(this GameObject go, string tag)
		{
			go.tag = tag;
			return go;
		}

		public static GameObject OnLayer(this GameObject go, int layer)
		{
			go.layer = layer;
			return go;
		}

		public static T Add<T>(this GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static UILabel Label(GameObject parent, string name, string text = "", int depth = 0)
		{
			UILabel label = Obj(name, parent).Add<UILabel>();
			label.text = text;
			label.depth = depth;
			return label;
		}

		public static UISprite Sprite(GameObject parent, string name, string spriteName = "", bool active = true)
		{
			UISprite sprite = Obj(name, parent, active).Add<UISprite>();
			sprite.spriteName = spriteName;
			return sprite;
		}

		/// <summary>A tappable object that tells its listeners when it is clicked.</summary>
		public static GetButtonPress Button(GameObject parent, string name, bool active = true)
		{
			GameObject go = Obj(name, parent, active);
			go.Add<BoxCollider>();
			return go.Add<GetButtonPress>();
		}

		/// <summary>A tuning lock: a checkbox that tells the panel's Tuning of its state.</summary>
		public static UICheckbox Lock(GameObject panel, string name, string function)
		{
			GameObject go = Obj(name, panel);
			go.Add<BoxCollider>();
			UICheckbox box = go.Add<UICheckbox>();
			box.eventReceiver = panel;
			box.functionName = function;
			return box;
		}

		public static UISlider Slider(GameObject parent, string name, float value = 0f)
		{
			GameObject go = Obj(name, parent);
			go.Add<BoxCollider>();
			UISlider slider = go.Add<UISlider>();
			slider.sliderValue = value;
			return slider;
		}

		public static GameObject Panel(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = Obj(name, parent, active);
			go.Add<UIPanel>();
			return go;
		}

		public static Material Mat(string name)
		{
			return new Material { name = name };
		}

		public static Texture2D Tex(string name)
		{
			return new Texture2D(4, 4) { name = name };
		}

		public static AudioClip Clip(string name)
		{
			return new AudioClip { name = name };
		}

		public static AudioSource Audio(GameObject go, string clipName = null)
		{
			AudioSource source = go.Add<AudioSource>();
			if (clipName != null)
				source.clip = Clip(clipName);
			return source;
		}

		public static Camera Camera(string name, GameObject parent = null, string tag = "Untagged")
		{
			GameObject go = Obj(name, parent);
			go.tag = tag;
			return go.Add<Camera>();
		}

		public static BoxCollider Box(GameObject go, float sx, float sy, float sz)
		{
			BoxCollider box = go.Add<BoxCollider>();
			box.size = new Vector3(sx, sy, sz);
			return box;
		}

		/// <summary>A mesh of a flat grid of quads, size by size, on the x-z plane, normals up.</summary>
		public static Mesh Grid(string name, int cells, float size)
		{
			int n = cells + 1;
			Vector3[] vertices = new Vector3[n * n];
			Vector3[] normals = new Vector3[n * n];
			for (int z = 0; z < n; z++)
				for (int x = 0; x < n; x++)
				{
					vertices[z * n + x] = new Vector3(size * x / cells - size / 2f, 0f, size * z / cells - size / 2f);
					normals[z * n + x] = Vector3.up;
				}
			int[] triangles = new int[cells * cells * 6];
			int t = 0;
			for (int z = 0; z < cells; z++)
				for (int x = 0; x < cells; x++)
				{
					int i = z * n + x;
					triangles[t++] = i; triangles[t++] = i + n; triangles[t++] = i + 1;
					triangles[t++] = i + 1; triangles[t++] = i + n; triangles[t++] = i + n + 1;
				}
			Mesh mesh = new Mesh { name = name, vertices = vertices, normals = normals, triangles = triangles };
			mesh.RecalculateBounds();
			return mesh;
		}
	}
}
