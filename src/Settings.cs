using UnityEngine;

//	The device's values the menus read; Menus adds this component first thing in its Awake
public class Settings : MonoBehaviour
{
	public static float Scale;
	public static float DPI;
	public static string Suffix;
	public static string Language;
	public static string DeviceID;
	public static bool IsPro;

	public virtual void Awake()
	{
		GetScale();
		DPI = Screen.dpi;
		Suffix = Scale > 1 ? "@2x" : string.Empty;
		Language = System.Array.IndexOf(App.SupportedLanguages, Application.systemLanguage) >= 0 ? Application.systemLanguage.ToString() : "English";
		DeviceID = SystemInfo.deviceUniqueIdentifier;
		//	This is the free edition: App.Initialize fills its names only when IsPro is false
		IsPro = false;
		App.Initialize();
	}

	//	The GUI is laid out for 480x320 points, so Scale is pixels per point: 2 at 960x640
	public static void GetScale()
	{
		Scale = System.Math.Min(Screen.width, Screen.height) / 320f;
	}
}
