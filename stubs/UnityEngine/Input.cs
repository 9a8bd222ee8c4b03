// Stand-in for Unity's Input: keys, mouse and touches, fed by the host (the example's typed
// commands) and read by the scripts. GetAxis("Horizontal"/"Vertical") follows the held arrow keys.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressedNext = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> releasedNext = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		static readonly List<Touch> touchesNext = new List<Touch>();
		static Touch[] touchList = new Touch[0];
		static bool mouseHeld;
		static bool mouseDownNext, mouseUpNext, mouseDown, mouseUp;

		public static Vector3 mousePosition { get; private set; }

		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>Host side: a key goes down (reported as pressed in the next frame).</summary>
		public static void Hold(KeyCode key)
		{
			if (held.Add(key))
				pressedNext.Add(key);
		}

		/// <summary>Host side: a key comes up (reported as released in the next frame).</summary>
		public static void Let(KeyCode key)
		{
			if (held.Remove(key))
				releasedNext.Add(key);
		}

		/// <summary>Host side: the mouse button goes down or up at a screen position.</summary>
		public static void Mouse(bool down, Vector3 position)
		{
			mousePosition = position;
			if (down && !mouseHeld)
				mouseDownNext = true;
			if (!down && mouseHeld)
				mouseUpNext = true;
			mouseHeld = down;
		}

		/// <summary>Host side: a touch that the next frame reports.</summary>
		public static void AddTouch(Touch touch)
		{
			touchesNext.Add(touch);
		}

		internal static void BeginFrame()
		{
			pressed.Clear();
			pressed.UnionWith(pressedNext);
			pressedNext.Clear();
			released.Clear();
			released.UnionWith(releasedNext);
			releasedNext.Clear();
			mouseDown = mouseDownNext;
			mouseUp = mouseUpNext;
			mouseDownNext = mouseUpNext = false;
			touchList = touchesNext.ToArray();
			touchesNext.Clear();
		}

		internal static void EndFrame()
		{
			touchList = new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key) || pressed.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		public static bool GetMouseButton(int button) { return button == 0 && (mouseHeld || mouseDown); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}
	}
}
