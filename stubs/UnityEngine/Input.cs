// Stand-in for the Unity engine: Input, filled in by the host once a frame.
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	/// <summary>Mouse (button 0 only) and keys as the host set them for this frame; no touches.</summary>
	public static class Input
	{
		static bool mouseDown, mouseHeld, mouseUp;
		static KeyCode[] keysDown = new KeyCode[0];

		/// <summary>Screen pixels, y up.</summary>
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButton(int button) => button == 0 && (mouseDown || mouseHeld);
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKeyDown(KeyCode key) => Array.IndexOf(keysDown, key) >= 0;

		/// <summary>Replaces the previous frame's mouse state.</summary>
		public static void SetMouse(Vector3 position, bool down, bool held, bool up)
		{
			mousePosition = position;
			mouseDown = down;
			mouseHeld = held;
			mouseUp = up;
		}

		/// <summary>Replaces the previous frame's pressed keys.</summary>
		public static void SetKeys(params KeyCode[] down)
		{
			keysDown = down;
		}
	}
}
