// Stand-in for Unity's rendering side. Nothing is drawn: renderers, materials, meshes, particle
// systems (one that does not loop stops when its duration has passed), line renderers, animations
// and GUI texts hold their values; textures hold real pixels and encode to PNG; a camera has a
// simple perspective projection for screen points and rays, and Render() sends OnPreCull and
// OnPostRender to its object.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, whose Shader.Find returns null when no
		/// shader of that name is available.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			// The format and mipmap arguments are ignored in this stub, while a Unity texture
			// records its format and keeps a mip chain when mipmap is true.
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			base.width = w;
			base.height = h;
			pixels = new Color[Math.Max(w, 0) * Math.Max(h, 0)];
		}

		public Color GetPixel(int x, int y)
		{
			// A pixel outside the texture reads as clear here, while Unity clamps or repeats the
			// coordinates according to the texture's wrap mode.
			return x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		/// <summary>Writes a block row by row, from its bottom-left corner; the block must lie inside.</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Texture2D.SetPixels: the block lies outside the texture");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}

		/// <summary>
		/// Empty here since nothing is drawn; in Unity, Apply uploads the changed pixels to the
		/// graphics card.
		/// </summary>
		public void Apply() { }

		/// <summary>Copies from the active render target; nothing is drawn, so it reads the blank
		/// (black) render.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[(height - 1 - y) * width + x];
					int o = (y * width + x) * 4;
					rgba[o] = c.r; rgba[o + 1] = c.g; rgba[o + 2] = c.b; rgba[o + 3] = c.a;
				}
			using (MemoryStream stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		/// <summary>Decodes PNG or JPEG data into this texture, taking the image's size.</summary>
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try
			{
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
				for (int x = 0; x < image.Width; x++)
				{
					int o = (y * image.Width + x) * 4;
					pixels[(image.Height - 1 - y) * image.Width + x] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
				}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		/// <summary>
		/// The shader is ignored here, while a Unity material keeps it.
		/// </summary>
		public Material(Shader shader) { }
		/// <summary>
		/// Only the textures and the name are copied, so the copy's color starts as white; Unity's
		/// copy constructor copies every property, color included.
		/// </summary>
		public Material(Material source) { textures = new Dictionary<string, Texture>(source.textures); name = source.name; }

		public Color color { get; set; } = Color.white;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		internal override Object CloneAsset()
		{
			return new Material(this);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		public Material material
		{
			// Reading material gives the shared one itself here, so changing it changes every
			// renderer that shares it; in Unity the first read gives the renderer its own copy.
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { return sharedMaterial ? new[] { sharedMaterial } : new Material[0]; }
			// Only the first material is kept, unlike Unity, where a renderer holds every material
			// in the array.
			set { sharedMaterial = value.Length > 0 ? value[0] : null; }
		}

		public Material[] sharedMaterials
		{
			get { return materials; }
			set { materials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector3[] normalArray = new Vector3[0];
		int[] triangleArray = new int[0];

		public Bounds bounds { get; set; }

		public Vector3[] vertices
		{
			get { return (Vector3[])vertexArray.Clone(); }
			set { vertexArray = (Vector3[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])normalArray.Clone(); }
			set { normalArray = (Vector3[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])triangleArray.Clone(); }
			set { triangleArray = (int[])value.Clone(); }
		}

		public int vertexCount { get { return vertexArray.Length; } }

		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(vertexArray[0], Vector3.zero);
			foreach (Vector3 v in vertexArray)
				b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>Each vertex normal is the normalised sum of its triangles' face normals.</summary>
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[vertexArray.Length];
			for (int i = 0; i + 2 < triangleArray.Length; i += 3)
			{
				int a = triangleArray[i], b = triangleArray[i + 1], c = triangleArray[i + 2];
				Vector3 face = Vector3.Cross(vertexArray[b] - vertexArray[a], vertexArray[c] - vertexArray[a]);
				sums[a] += face;
				sums[b] += face;
				sums[c] += face;
			}
			for (int i = 0; i < sums.Length; i++)
				sums[i] = sums[i].normalized;
			normalArray = sums;
		}

		internal override Object CloneAsset()
		{
			Mesh copy = new Mesh { name = name, bounds = bounds };
			copy.vertexArray = (Vector3[])vertexArray.Clone();
			copy.normalArray = (Vector3[])normalArray.Clone();
			copy.triangleArray = (int[])triangleArray.Clone();
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool ownsMesh;

		/// <summary>As in Unity, the first read gives this filter its own copy of the shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (!ownsMesh && sharedMesh)
				{
					sharedMesh = (Mesh)sharedMesh.CloneAsset();
					ownsMesh = true;
				}
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				ownsMesh = true;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public List<Vector3> positions = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
				positions.Add(Vector3.zero);
			if (positions.Count > count)
				positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Count)
				throw new ArgumentOutOfRangeException("index", "LineRenderer.SetPosition index out of bounds");
			positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return positions[index]; }

		public int positionCount { get { return positions.Count; } }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public bool loop = true;
		public float duration = 5f;
		public bool playing;
		float playedAt;

		/// <summary>A system that does not loop stops when its duration has passed.</summary>
		public bool isPlaying { get { return playing && (loop || Time.time - playedAt < duration); } }
		public bool isStopped { get { return !isPlaying; } }

		public void Play()
		{
			if (!isPlaying)
				playedAt = Time.time;
			playing = true;
		}

		public void Stop() { playing = false; }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = string.Empty;
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name;
		public WrapMode wrapMode;
		public float speed = 1f;
		public float time;
	}

	public class Animation : Behaviour
	{
		public List<string> clipNames = new List<string>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				if (!clipNames.Contains(name))
					return null;
				AnimationState state;
				if (!states.TryGetValue(name, out state))
					states[name] = state = new AnimationState { name = name, wrapMode = wrapMode };
				return state;
			}
		}

		/// <summary>
		/// This only reports whether the clip name is known, while Unity also starts the clip
		/// playing.
		/// </summary>
		public bool Play(string name) { return clipNames.Contains(name); }
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.ActiveObjects())
					if (go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c && c.enabled)
							return c;
					}
				return null;
			}
		}

		float PixelWidth { get { return Screen.width * rect.width; } }
		float PixelHeight { get { return Screen.height * rect.height; } }

		/// <summary>x, y in pixels from the bottom left; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float w = PixelWidth, h = PixelHeight;
			float x0 = Screen.width * rect.x, y0 = Screen.height * rect.y;
			if (orthographic)
				return new Vector3(x0 + w / 2f + local.x / (orthographicSize * w / h) * w / 2f, y0 + h / 2f + local.y / orthographicSize * h / 2f, local.z);
			float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			return new Vector3(x0 + w / 2f + local.x * f / z * h / 2f, y0 + h / 2f + local.y * f / z * h / 2f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = PixelWidth, h = PixelHeight;
			float sx = position.x - Screen.width * rect.x - w / 2f;
			float sy = position.y - Screen.height * rect.y - h / 2f;
			if (orthographic)
			{
				Vector3 offset = new Vector3(sx / (w / 2f) * orthographicSize * w / h, sy / (h / 2f) * orthographicSize, 0f);
				return new Ray(transform.position + transform.rotation * offset, transform.forward);
			}
			float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			Vector3 dir = new Vector3(sx / (h / 2f) / f, sy / (h / 2f) / f, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}

		public void Render()
		{
			// Unity's Camera.Render draws the scene and sends more messages, such as OnPreRender,
			// between these two; this stub sends only these two.
			gameObject.SendMessage("OnPreCull", null, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("OnPostRender", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
