// Stand-in for the Unity engine: Time, Debug, Screen, SystemInfo, Application and Handheld. Logs, opened URLs,
// quit requests and vibrations are recorded on Engine for the host.
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Time
	{
		/// <summary>Seconds since the first Step: frames run x Engine.FrameTime.</summary>
		public static float time => (float)Engine.now;
		public static float deltaTime => Engine.FrameTime;
		public static float timeScale => 1;
		public static int frameCount => Engine.frame;
	}

	public static class Debug
	{
		public static bool isDebugBuild => false;
		public static void Log(object message) => Engine.Log.Add(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Engine.Log.Add("WARNING: " + (message?.ToString() ?? "Null"));
		public static void LogError(object message) => Engine.Log.Add("ERROR: " + (message?.ToString() ?? "Null"));
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static float dpi => 326;
		public static bool fullScreen { get; set; } = true;
		public static bool lockCursor { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	public static class SystemInfo
	{
		/// <summary>Set by the host; true by default.</summary>
		public static bool supportsGyroscope { get; set; } = true;
		/// <summary>Settable; by default the environment variable DEVICE_ID, else a fixed id.</summary>
		public static string deviceUniqueIdentifier { get; set; } = Environment.GetEnvironmentVariable("DEVICE_ID") ?? "0f1e2d3c4b5a69788796a5b4c3d2e1f0";
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static void OpenURL(string url) => Engine.OpenedURLs.Add(url);
		public static void Quit() => Engine.QuitRequested = true;
	}

	public static class Handheld
	{
		public static void Vibrate() => Engine.Vibrations++;
	}
}
