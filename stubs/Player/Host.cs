// Stand-in for the engine's player on a device: loads the layout, steps frames and passes a person's input (taps,
// drags, the back key, the gyroscope, a gamepad, the screen size) to the engine stand-in, and reads back what the
// screen shows. The console player and the tests both drive the game through it; it decides no game logic.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public class Host
{
	/// <summary>Pace frames in real time (the interactive player); tests leave it off and run as fast as they can.</summary>
	public bool RealTime;
	readonly Stopwatch clock = Stopwatch.StartNew();
	int errorsSeen;

	/// <summary>Starts the game afresh, as a new launch of the app, and runs frames until the main menu shows (at
	/// most 20 seconds of game time).</summary>
	public void Load()
	{
		Engine.Reset();
		RestoreStatics();
		Input.SetJoystickNames(joysticks);
		errorsSeen = 0;
		Layout.Build(((TextAsset)Resources.Load("Layout")).text);
		for (int i = 0; i < 20 / Engine.FrameTime && !MainMenuShown(); i++) Step();
	}

	static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>A new launch starts with the game's static fields as they first were (Menus.InstanceExists among them):
	/// a deep copy is kept when the Host is first used, and each Load puts a fresh copy back.</summary>
	static readonly (FieldInfo Field, object Value)[] initialStatics = FirstStatics();

	static (FieldInfo, object)[] FirstStatics()
	{
		var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		return typeof(Game).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null), copies))).ToArray();
	}

	static void RestoreStatics()
	{
		var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		foreach (var (field, value) in initialStatics) field.SetValue(null, Copy(value, copies));
	}

	static object Copy(object value, Dictionary<object, object> copies)
	{
		if (value == null || value is string || value is Delegate || value is UnityEngine.Object || value is MemberInfo || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
		if (copies.TryGetValue(value, out var done)) return done;
		object copy = value is Array array ? array.Clone() : memberwiseClone.Invoke(value, null);
		copies[value] = copy;
		if (copy is Array items) for (int i = 0; i < items.Length; i++) items.SetValue(Copy(items.GetValue(i), copies), i);
		else
			for (Type type = copy.GetType(); type != null; type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					field.SetValue(copy, Copy(field.GetValue(copy), copies));
		return copy;
	}

	bool MainMenuShown()
	{
		var fade = GameObject.Find("Fade")?.GetComponent<GUITexture>();
		return GameObject.Find("Main") != null && GameObject.Find("Ticker") != null && GameObject.Find("Settings") == null && fade != null && !fade.enabled;
	}

	public void Step()
	{
		Engine.Step();
		if (!RealTime) return;
		int wait = (int)(Engine.FrameTime * 1000 - clock.ElapsedMilliseconds);
		if (wait > 0) Thread.Sleep(wait);
		clock.Restart();
	}

	public void Frames(int count) { for (int i = 0; i < count; i++) Step(); }

	public void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / Engine.FrameTime - 0.001f));

	/// <summary>The active button with that name (the front one if several), or null.</summary>
	public GUITexture Button(string name) =>
		Engine.Objects.Where(g => g.name == name && g.activeInHierarchy && IsButton(g) && g.GetComponent<GUITexture>() != null)
			.OrderByDescending(g => g.transform.position.z).Select(g => g.GetComponent<GUITexture>()).FirstOrDefault();

	static bool IsButton(GameObject g) => Layout.AuthoredNames.TryGetValue(g, out var name) && name.Split(' ').Skip(1).Any(tag => tag.StartsWith("B"));

	/// <summary>Touches the centre of the named button; false if no such button is showing.</summary>
	public bool Tap(string buttonName)
	{
		var button = Button(buttonName);
		if (button == null) return false;
		Vector2 centre = button.GetScreenRect().center;
		Touch(centre.x, centre.y);
		return true;
	}

	/// <summary>A finger down at (x, y) for one frame, then up (pixels, origin bottom-left).</summary>
	public void Touch(float x, float y)
	{
		var at = new Vector2(x, y);
		Input.SetTouches(new UnityEngine.Touch(0, at, TouchPhase.Began, Vector2.zero, Engine.FrameTime));
		Step();
		Input.SetTouches(new UnityEngine.Touch(0, at, TouchPhase.Ended, Vector2.zero, Engine.FrameTime));
		Step();
		Input.SetTouches();
		Step();
	}

	/// <summary>A finger down at the first point, moved to the second over eight frames, then up.</summary>
	public void Drag(float x1, float y1, float x2, float y2)
	{
		const int moves = 8;
		Vector2 from = new Vector2(x1, y1), step = (new Vector2(x2, y2) - from) / moves;
		Input.SetTouches(new UnityEngine.Touch(0, from, TouchPhase.Began, Vector2.zero, Engine.FrameTime));
		Step();
		for (int i = 1; i <= moves; i++)
		{
			Input.SetTouches(new UnityEngine.Touch(0, from + step * i, TouchPhase.Moved, step, Engine.FrameTime));
			Step();
		}
		Input.SetTouches(new UnityEngine.Touch(0, new Vector2(x2, y2), TouchPhase.Ended, Vector2.zero, Engine.FrameTime));
		Step();
		Input.SetTouches();
		Step();
	}

	/// <summary>The device's back key.</summary>
	public void Back()
	{
		Input.PressKey(KeyCode.Escape);
		Step();
		Step();
	}

	/// <summary>Turns the device so the camera looks yawDegrees right and pitchDegrees up of the way it looked when the
	/// round began (the gyroscope's reference, taken then, whatever way the device was held).</summary>
	public void Aim(float yawDegrees, float pitchDegrees)
	{
		// Gyro turns the attitude, taken relative to the round's first one, (x, y, z, w) into the camera rotation
		// (y, -x, z, w), which keeps products; so the device turns on from where it is held by the turn that takes the
		// camera from where it looks to the new direction, whatever attitude the round began with.
		Quaternion turn = Quaternion.Inverse(Camera.main.transform.rotation) * Quaternion.Euler(-pitchDegrees, yawDegrees, 0);
		Input.SetGyroAttitude(Input.gyro.attitude * new Quaternion(-turn.y, turn.x, turn.z, turn.w));
		Step();
	}

	/// <summary>Aims at the centre of a target listed by Targets (its path or its name); false if none is there.</summary>
	public bool AimAt(string target)
	{
		GameObject g = TargetObjects().FirstOrDefault(t => Path(t) == target) ?? TargetObjects().FirstOrDefault(t => t.name == target);
		if (g == null) return false;
		AimAt(Centre(g));
		return true;
	}

	/// <summary>Aims the camera at a point in the world.</summary>
	public void AimAt(Vector3 point)
	{
		Vector3 d = point - Camera.main.transform.position;
		Aim(Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg);
	}

	string[] joysticks = new string[0];

	/// <summary>Connects gamepads with these names (none disconnects); they stay connected across Load, and the game
	/// looks for them when it starts.</summary>
	public void Joystick(params string[] names)
	{
		joysticks = names;
		Input.SetJoystickNames(names);
		Step();
	}

	/// <summary>Holds a gamepad axis ("X Axis", "Y Axis", "3rd Axis", ...) at a value until changed.</summary>
	public void JoystickAxis(string axis, float value)
	{
		Input.SetAxis(axis, value);
		Step();
	}

	/// <summary>Presses a gamepad button ("Button 0" confirm, "Button 1" cancel) for one frame.</summary>
	public void JoystickButton(string button)
	{
		Input.SetButton(button, true);
		Step();
		Input.SetButton(button, false);
		Step();
	}

	/// <summary>Changes the screen size, as turning or resizing the device would.</summary>
	public void Resize(int width, int height)
	{
		UnityEngine.Screen.SetResolution(width, height, true);
		Step();
		Step();
	}

	/// <summary>What the screen shows: each active button with its centre (marked hidden, grey when dimmed or pressed, lit when
	/// highlighted, and its alpha when not the usual 0.5), then each text showing, in layout order.</summary>
	public string Screen()
	{
		var buttons = new StringBuilder();
		var texts = new StringBuilder();
		foreach (var g in Engine.Objects)
		{
			if (!g.activeInHierarchy) continue;
			var texture = g.GetComponent<GUITexture>();
			if (texture != null && IsButton(g))
			{
				Vector2 c = texture.GetScreenRect().center;
				buttons.Append(Invariant($"button {g.name} {c.x:F0},{c.y:F0}"));
				if (!texture.enabled) buttons.Append(" hidden");
				if (texture.color.r < 0.4f) buttons.Append(" grey");
				if (texture.color.r > 0.9f) buttons.Append(" lit");
				if (texture.color.a != 0.5f) buttons.Append(Invariant($" alpha {texture.color.a:0.##}"));
				buttons.AppendLine();
			}
			var text = g.GetComponent<GUIText>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) texts.AppendLine("text " + g.name + ": " + text.text.Replace("\n", " / "));
		}
		return buttons.ToString() + texts;
	}

	/// <summary>The camera, then the world targets that can be hit (active colliders on the game's target layers).</summary>
	public string Targets()
	{
		Transform camera = Camera.main.transform;
		Vector3 forward = camera.forward;
		var sb = new StringBuilder(Invariant($"camera at {Show(camera.position)} yaw {Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg:F1} pitch {Mathf.Asin(Mathf.Clamp(forward.y, -1, 1)) * Mathf.Rad2Deg:F1}\n"));
		foreach (var g in TargetObjects()) sb.AppendLine(Invariant($"target {Path(g)} layer {g.layer} at {Show(Centre(g))}"));
		return sb.ToString();
	}

	static IEnumerable<GameObject> TargetObjects() =>
		Engine.Objects.Where(g => g.activeInHierarchy && g.layer >= 10 && g.GetComponents<Collider>().Any(c => c.enabled));

	/// <summary>The centre of an object's box collider, or its position.</summary>
	public static Vector3 Centre(GameObject g)
	{
		var box = g.GetComponent<BoxCollider>();
		return box == null ? g.transform.position : g.transform.TransformPoint(box.center);
	}

	static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

	static string Show(Vector3 v) => Invariant($"{v.x:F1},{v.y:F1},{v.z:F1}");

	static string Invariant(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);

	public IList<string> OpenedURLs => Engine.OpenedURLs;

	public IEnumerable<string> Errors => Engine.Log.Where(l => l.StartsWith("ERROR: "));

	/// <summary>Errors logged since the last call.</summary>
	public IEnumerable<string> NewErrors()
	{
		var all = Errors.ToList();
		if (errorsSeen > all.Count) errorsSeen = 0;
		var fresh = all.Skip(errorsSeen).ToList();
		errorsSeen = all.Count;
		return fresh;
	}
}
