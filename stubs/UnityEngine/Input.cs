// Stand-in for the Unity engine: Input (touches, mouse, keys, joystick buttons and axes, gyroscope) as the host
// sets it through the Set*/PressKey calls below.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition, float deltaTime)
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition; this.deltaTime = deltaTime;
		}
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
		public Vector2 deltaPosition { get; }
		public float deltaTime { get; }
		/// <summary>
		/// Always 1 in this stub, whereas Unity counts quick successive taps at the same place.
		/// </summary>
		public int tapCount => 1;
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; internal set; } = Quaternion.identity;
	}

	public static class Input
	{
		static Touch[] touchList = new Touch[0];
		static Vector2 mouse;
		static bool mouseHeld, mouseWasHeld, mouseDown, mouseUp;
		static HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>(), buttonsBefore = new Dictionary<string, bool>();
		static readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joystickNames = new string[0];

		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static int touchCount => touchList.Length;
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static Touch GetTouch(int index) => touchList[index];
		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only button 0 ever reports as held, down or up in this stub, and any other button number
		/// gives false; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool anyKeyDown => keysDown.Count > 0 || buttonsDown.Count > 0 || mouseDown;
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		/// <summary>
		/// Returns the value last set with SetAxis, or 0 for a name never set. Neither call smooths
		/// here, unlike Unity, where GetAxis eases keyboard and joystick input toward its target.
		/// </summary>
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetButton(string buttonName) => buttons.TryGetValue(buttonName, out var v) && v;
		public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);
		public static string[] GetJoystickNames() => (string[])joystickNames.Clone();

		// ---- host side ----
		/// <summary>The touches the game sees from now until changed.</summary>
		public static void SetTouches(params Touch[] t) => touchList = t ?? new Touch[0];
		/// <summary>Mouse position and left button; GetMouseButtonDown/Up are true in the first Step after a change.</summary>
		public static void SetMouse(Vector2 position, bool down) { mouse = position; mouseHeld = down; }
		/// <summary>GetKeyDown(key) is true during the next Step only.</summary>
		public static void PressKey(KeyCode key) => pressedKeys.Add(key);
		public static void SetJoystickNames(string[] names) => joystickNames = names ?? new string[0];
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		/// <summary>GetButtonDown is true in the first Step after it goes down, GetButtonUp after it goes up.</summary>
		public static void SetButton(string buttonName, bool down) => buttons[buttonName] = down;
		public static void SetGyroAttitude(Quaternion attitude) => gyro.attitude = attitude;

		internal static void BeginFrame()
		{
			(keysDown, pressedKeys) = (pressedKeys, keysDown);
			pressedKeys.Clear();
			mouseDown = mouseHeld && !mouseWasHeld;
			mouseUp = !mouseHeld && mouseWasHeld;
			mouseWasHeld = mouseHeld;
			foreach (var b in buttons)
			{
				bool before = buttonsBefore.TryGetValue(b.Key, out var v) && v;
				if (b.Value && !before) buttonsDown.Add(b.Key);
				if (!b.Value && before) buttonsUp.Add(b.Key);
			}
			buttonsBefore.Clear();
			foreach (var b in buttons) buttonsBefore[b.Key] = b.Value;
		}
		internal static void EndFrame()
		{
			keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			mouseDown = mouseUp = false;
		}
		internal static void Reset()
		{
			touchList = new Touch[0]; mouse = Vector2.zero; mouseHeld = mouseWasHeld = mouseDown = mouseUp = false;
			pressedKeys.Clear(); keysDown.Clear(); buttons.Clear(); buttonsBefore.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			axes.Clear(); joystickNames = new string[0]; gyro = new Gyroscope();
		}
	}
}
