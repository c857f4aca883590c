// Stands in for the Unity engine: pointer, touches and keys, set by the host for the next frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Stationary = 2, Ended = 3 }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Touch(Vector2 position, TouchPhase phase) : this() { this.position = position; this.phase = phase; }

		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
		public int fingerId { get; set; }
	}

	public static class Input
	{
		static Vector3 pointer = Vector3.zero;
		static bool down, wasDown;
		static List<Touch> current = new List<Touch>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return pointer; } }
		public static Touch[] touches { get { return current.ToArray(); } }

		public static bool GetMouseButton(int button) { return button == 0 && down; }
		// Only on the frame the button goes from up to down.
		public static bool GetMouseButtonDown(int button) { return button == 0 && down && !wasDown; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		// Host: mouse position and button 0 from the next frame on.
		public static void SetPointer(Vector3 screenPosition, bool down)
		{
			pointer = screenPosition;
			Input.down = down;
		}

		// Host: the touches from the next frame on; Began turns Stationary and Ended goes away after a frame.
		public static void SetTouches(Touch[] touches) { current = new List<Touch>(touches); }

		// Host: GetKeyDown(key) is true during the next frame only.
		public static void PressKey(KeyCode key) { keys.Add(key); }

		// End of a frame: the one-frame states are used up.
		internal static void EndFrame()
		{
			wasDown = down;
			keys.Clear();
			current.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < current.Count; i++)
				if (current[i].phase == TouchPhase.Began) current[i] = new Touch(current[i].position, TouchPhase.Stationary) { fingerId = current[i].fingerId };
		}

		internal static void Reset()
		{
			pointer = Vector3.zero;
			down = wasDown = false;
			current.Clear();
			keys.Clear();
		}
	}
}
