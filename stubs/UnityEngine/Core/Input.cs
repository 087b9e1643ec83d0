// Stands in for the engine's UnityEngine.Input: key, mouse and touch state fed by StandIn.SetKey from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static HashSet<KeyCode> pending = new HashSet<KeyCode>();
		private static HashSet<KeyCode> current = new HashSet<KeyCode>();
		private static HashSet<KeyCode> previous = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		// the characters typed this frame: a key's own character for printable keys, '\b' for Backspace, '\n' for Return
		public static string inputString = "";
		// the wheel's turn this frame, in notches (y > 0 away from the user)
		public static Vector2 mouseScrollDelta;
		private static float pendingScroll;

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down)
				pending.Add(key);
			else
				pending.Remove(key);
		}

		internal static void SetScroll(float notches)
		{
			pendingScroll += notches;
		}

		internal static void NextFrame()
		{
			mouseScrollDelta = new Vector2(0f, pendingScroll);
			pendingScroll = 0f;
			previous = current;
			current = new HashSet<KeyCode>(pending);
			inputString = "";
			// Shift is not read, so letters come out lower case, and a held key adds its character
			// only once; Unity's inputString follows the typed text and key repeat.
			foreach (KeyCode key in current)
			{
				if (previous.Contains(key))
					continue;
				if (key == KeyCode.Backspace)
					inputString += "\b";
				else if (key == KeyCode.Return || key == KeyCode.KeypadEnter)
					inputString += "\n";
				else if (key >= KeyCode.Space && key <= KeyCode.Z)
					inputString += (char)key;
			}
		}

		internal static void Reset()
		{
			pending.Clear();
			current.Clear();
			previous.Clear();
			inputString = "";
			mousePosition = new Vector3(0f, 0f, 0f);
			mouseScrollDelta = new Vector2(0f, 0f);
			pendingScroll = 0f;
		}

		public static bool GetKey(KeyCode key)
		{
			return current.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return current.Contains(key) && !previous.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !current.Contains(key) && previous.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static bool anyKey
		{
			get { return current.Count > 0; }
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}
}
