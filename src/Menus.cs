/*
 * Runs the game's shell as a single persistent component: it keeps global game state in static
 * fields, sets up the menu, popup, loading, fade, audio, store, prize, leaderboard and keyboard
 * subsystems, and switches between game modes. Awake makes sure only one instance survives,
 * publishes it through the static Menu field, and prepares touch state before anything that
 * depends on the GUI object. LoadGame is the single path for changing mode: it fades out, updates
 * the mode flags, saves, stops game coroutines, broadcasts a reset and then asks listeners to show
 * the new mode. Input code asks Began, Moved, Stationary or Ended about a touch, and a true answer
 * consumes that touch through RemoveTouch, so each touch is handled once.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Array = UnityScript.Lang.Array;

[System.SerializableAttribute]
public partial class Menus : MonoBehaviour
{
	/// <summary>
	/// Root object found by name in Awake. If it is missing, Awake stops before any menu subsystem
	/// is initialized.
	/// </summary>
	private GameObject GUI;
	
	/// <summary>
	/// Points at the surviving instance and is set in Awake after the duplicate check. Static
	/// members reach the component through this field.
	/// </summary>
	[System.NonSerializedAttribute]
	public static Menus Menu;
	
	/// <summary>
	/// Stays true for the rest of the session once the first instance wakes. Every later Menus
	/// destroys its own GameObject.
	/// </summary>
	[System.NonSerializedAttribute]
	public static bool InstanceExists = false;
	
	public bool ModeChangeFadeOut = true;
	
	/// <summary>
	/// Cleared by LoadGame whenever the mode is 0 or below, and never changed there for positive
	/// modes.
	/// </summary>
	[System.NonSerializedAttribute]
	public static bool IsSim = true;
	
	[System.NonSerializedAttribute]
	public static bool IsSinglePlayer = true;
	
	[System.NonSerializedAttribute]
	public static bool FirstOpen = true;
	
	/// <summary>
	/// Current mode number. LoadGame copies the old value into LastMode before overwriting it.
	/// </summary>
	[System.NonSerializedAttribute]
	public static int GameMode;
	
	/// <summary>
	/// Named values for GameMode. LoadGame treats 0 as the menu or campaign case and positive modes
	/// as multiplayer.
	/// </summary>
	public static class GameModes
	{
		//	Mode 0 is the menu, where the guns do not fire
		public const int Campaign = 0;
	}
	
	[System.NonSerializedAttribute]
	public static int LastMode;
	
	[System.NonSerializedAttribute]
	public static int NextMode;
	
	/// <summary>
	/// Holds a value in the range -200 to 199 that is never 0 once GenerateRandom has assigned it.
	/// </summary>
	[System.NonSerializedAttribute]
	public static int RandomSeed;
	
	/// <summary>
	/// Identifies the current selection by name. Empty means no button is selected.
	/// </summary>
	[System.NonSerializedAttribute]
	public static string SelectedButton = string.Empty;
	
	[System.NonSerializedAttribute]
	public static bool GameEnded = false;
	
	[System.NonSerializedAttribute]
	public static bool IsTutorial;
	
	[System.NonSerializedAttribute]
	public static int TutorialState;
	
	[System.NonSerializedAttribute]
	public static string TutorialAllow;
	
	[System.NonSerializedAttribute]
	public static bool LoadingGame;
	
	private bool FirstLoad = false;
	
	/// <summary>
	/// ShaderLab source kept as a string for the VR texture shader, presumably compiled at runtime
	/// into VRTextureShader. It uses ZTest Always so overlay quads draw over scene geometry.
	/// </summary>
	[System.NonSerializedAttribute]
	public static string VRTextureShaderString = "Shader \"Mobile/Transparent/Vertex Color Simple\" {\n" + "Properties {\n" + "_Color (\"Main Color\", Color) = (1,1,1,1)\n" + "_MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}\n" + "}\n" + "Category {\n" + "Tags {\"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\"}\n" + "ZWrite Off\n" + "ZTest Always\n" + "Alphatest Greater 0\n" + "Blend SrcAlpha OneMinusSrcAlpha\n" + "SubShader {\n" + "Material {\n" + "Diffuse [_Color]\n" + "Ambient [_Color]\n" + "}\n" + "Pass {\n" + "ColorMaterial AmbientAndDiffuse\n" + "Fog { Mode Off }\n" + "Lighting Off\n" + "SetTexture [_MainTex] {" + "Combine texture * primary, texture * primary" + "}" + "SetTexture [_MainTex] {" + "constantColor [_Color]" + "Combine previous * constant DOUBLE, previous * constant" + "}" + "}" + "}" + "}" + "}";
	
	/// <summary>
	/// ShaderLab source for 3D text in VR, tinted by _Color. It also ignores depth through ZTest
	/// Always and ZWrite Off.
	/// </summary>
	[System.NonSerializedAttribute]
	public static string VRTextShaderString = "Shader \"GUI/3D Text Shader\" {\n" + "Properties {\n" + "_MainTex (\"Font Texture\", 2D) = \"white\" {}\n" + "_Color (\"Text Color\", Color) = (1,1,1,1)\n" + "}\n" + "SubShader {\n" + "Tags { \"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\" }\n" + "Lighting Off Cull Off ZWrite Off Fog { Mode Off }\n" + "ZTest Always\n" + "Blend SrcAlpha OneMinusSrcAlpha\n" + "Pass {\n" + "Color [_Color]\n" + "SetTexture [_MainTex] {\n" + "combine primary, texture * primary\n" + "}\n" + "}}}";
	
	/// <summary>
	/// Shared touch list that RemoveTouch searches by fingerId. InitializeTouch resets it to an
	/// empty array, and a fingerId of -1 marks an entry as already consumed.
	/// </summary>
	[System.NonSerializedAttribute]
	public static CustomTouch[] Touches;
	
	private GameObject HighlightedButton;
	
	private GameObject HighlightedText;
	
	private Color HighlightedButtonOriginalColor;
	
	private bool HighlightedButtonOriginalEnabled;
	
	private Color HighlightedTextOriginalColor;
	
	private GameObject ActiveScroll;
	
	private float ActiveScrollLimit;
	
	private bool CurrentScrollHorizontal;
	
	/// <summary>
	/// Stores -1 when no touch is pressing a menu button.
	/// </summary>
	private int TouchOnMenuButton = -1;
	
	private Vector2 MousePositionLastFrame;
	
	private int TouchCountLastFrame;
	
	[System.NonSerializedAttribute]
	public static bool DeterminedWindowsExternalInput;
	
	[System.NonSerializedAttribute]
	public static bool WindowsExternalInput;
	
	[System.NonSerializedAttribute]
	public static bool JustLockedCursor;
	
	[System.NonSerializedAttribute]
	public static bool IsController;
	
	[System.NonSerializedAttribute]
	public static bool TriggerRightInitialized;
	
	[System.NonSerializedAttribute]
	public static bool TriggerLeftInitialized;
	
	/// <summary>
	/// Both start true so that the first trigger pull counts as a fresh press.
	/// </summary>
	private bool TriggerRightReleased = true;
	
	private bool TriggerLeftReleased = true;
	
	private bool MouseTouched;
	
	/// <summary>
	/// Created in InitializeTouch, so it is null until Awake has run.
	/// </summary>
	private List<GameObject> RecentlyHighlighted;
	
	private bool ReleasedTheButton;
	
	private bool ShiftedY;
	
	private bool ShiftedX;
	
	private GameObject ChosenButton;
	
	private float CurrentY;
	
	private float CurrentX;
	
	private GameObject ControllerHighlightedButton;
	
	private Color ControllerHighlightedButtonOriginalColor;
	
	/// <summary>
	/// Named text colours. The five Main shades step down from white to 0.44 grey and share an
	/// alpha of 0.91, while the accent colours are fully opaque.
	/// </summary>
	public FontColors[] Colors = new FontColors[] {new FontColors("Main", new Color(1f, 1f, 1f, 0.91f)), new FontColors("MainDarkish", new Color(0.9f, 0.9f, 0.9f, 0.91f)), new FontColors("MainDark", new Color(0.78f, 0.78f, 0.78f, 0.91f)), new FontColors("MainDarker", new Color(0.65f, 0.65f, 0.65f, 0.91f)), new FontColors("MainDarkest", new Color(0.44f, 0.44f, 0.44f, 0.91f)), new FontColors("Currency", new Color(1f, 0.8f, 0.27f, 1f)), new FontColors("Level", new Color(1f, 0.22f, 0.22f, 1f)), new FontColors("Timer", new Color(0.13f, 0.13f, 0.13f, 1f)), new FontColors("Friend", new Color(0.21f, 1f, 0.13f, 1f)), new FontColors("Upgrade", new Color(0.34f, 0.97f, 0.36f, 1f))};
	
	public Material[] LocalizedMaterials;
	
	private GameObject GUICamera = null;
	
	private bool[] OriginalState = null;
	
	private Array MenusArray = null;
	
	
	private Array ParentsArray = null;
	
	private GameObject[] Parents = null;
	
	private Array ChildrenArray = null;
	
	private GameObject[] Children = null;
	
	private Array ButtonsArray = null;
	
	private GameObject[] Buttons = new GameObject[0];
	
	private Array ButtonsTouchZonesArray = null;
	
	private Vector2[] ButtonsTouchZones = null;
	
	private Array ScrollsArray = null;
	
	private GameObject[] Scrolls = null;
	
	private Array ScrollsDirectionArray = null;
	
	private bool[] ScrollsDirection = null;
	
	private Array ScrollsLimitArray = null;
	
	/// <summary>
	/// Shared by all instances because it is static. Unity never serializes static fields, with or
	/// without the attribute.
	/// </summary>
	[System.NonSerializedAttribute]
	private static float Inertia;
	
	private Array GUITextsArray = null;
	
	private Array GUITexturesArray = null;
	
	private Texture2D DarkTexture = null;
	
	private bool FirstMenuInitialization = true;
	
	private bool FirstTime;
	
	private string[] OriginalMenuNames = null;
	
	private GameObject[] MenuObjects = null;
	
	private Array OriginalTexturePositions = null;
	
	private int OriginalTextureIndex;
	
	private Array OriginalTextPositions = null;
	
	private Array OriginalTextSizes = null;
	
	private int OriginalTextIndex;
	
	/// <summary>
	/// Last known screen size, kept so a resolution change can be spotted by comparison.
	/// </summary>
	private int LastScreenWidth;
	
	private int LastScreenHeight;
	
	[System.NonSerializedAttribute]
	public static bool IsVR;
	
	private GameObject GUI3D;
	
	[System.NonSerializedAttribute]
	public static Transform OVRCameraController;
	
	[System.NonSerializedAttribute]
	public static Transform OVRCameraLeft;
	
	[System.NonSerializedAttribute]
	public static Transform OVRCameraRight;
	
	private Array GUITexturesArray3D = null;
	
	private GameObject[] GUITextureParents;
	
	private GUITexture[] GUITextures;
	
	private GameObject[] GUITextures3D;
	
	private Array GUITextsArray3D = null;
	
	private GameObject[] GUITextParents;
	
	private GUIText[] GUITexts;
	
	private GameObject[] GUITexts3D;
	
	private TextMesh[] GUITextsMeshes3D;
	
	private GameObject LitButton;
	
	private GameObject VRFade =  null;
	
	private Shader VRTextureShader;
	
	private Shader VRTextShader;
	
	private GameObject VRDot;
	
	private bool UseVRDot = true;
	
	private Transform VRGunsReloadShoot;
	
	private Transform VRGunsReloadLookDown;
	
	[System.NonSerializedAttribute]
	public static GameObject VRCrosshairParent = null;
	
	private Texture2D VRCrosshairH;
	
	private Texture2D VRCrosshairV;
	
	private GUITexture GunsCrosshairH1;
	
	private Transform VRCrosshairH1;
	
	private Transform VRCrosshairH2;
	
	private Transform VRCrosshairV1;
	
	private Transform VRCrosshairV2;
	
	private Transform VRPointFont1;
	
	private Transform VRPointFontShadow1;
	
	[System.NonSerializedAttribute]
	public static Vector3 VRPointFontPosition1;
	
	private Transform VRPointFont2;
	
	private Transform VRPointFontShadow2;
	
	[System.NonSerializedAttribute]
	public static Vector3 VRPointFontPosition2;
	
	[System.NonSerializedAttribute]
	public static bool VRGamepadAiming;
	
	private bool GunsModulePresent;
	
	private Vector2 CrosshairOffset;
	
	private Quaternion CrosshairRotationLastFrame;
	
	/// <summary>
	/// Distance used for menu placement in VR, in world units.
	/// </summary>
	private float VRMenuDistance = 0.9f;
	
	[System.NonSerializedAttribute]
	public static GameObject LoadingMenu;
	
	private GUITexture LoadingWheel;
	
	[System.NonSerializedAttribute]
	public static GUIText LoadingText;
	
	[System.NonSerializedAttribute]
	public static GUIText LoadingMatchText;
	
	private GameObject LoadingExitButton;
	
	private GameObject LoadingDarkButton;
	
	[System.NonSerializedAttribute]
	public static string PopupInstance;
	
	private int PopupType;
	
	private GUITexture PopupImage;
	
	private GUIText PopupHeadText;
	
	private GUIText PopupText;
	
	private GUIText Popup1Text;
	
	private GUIText PopupTwo1Text;
	
	private GUIText PopupTwo2Text;
	
	private GameObject PopupShareHolder;
	
	/// <summary>
	/// Length used when breaking popup text into lines.
	/// </summary>
	public int PopupBreakLength = 25;
	
	private GUITexture FadeTexture;
	
	private bool IsFadingOut = false;
	
	private Texture2D LightTexture;
	
	private float FadeSpeed = 0f;
	
	/// <summary>
	/// GUI depth given to the fade overlay, separate from the depths of the menu elements.
	/// </summary>
	public int FadeDepth = 300;
	
	[System.NonSerializedAttribute]
	public static AudioSource EffectsSource;
	
	public AudioClip TapSound;
	
	public float TapVolume = 0.8f;
	
	public AudioClip BackSound;
	
	public float BackVolume = 0.3f;
	
	[System.NonSerializedAttribute]
	public static bool Mute = false;
	
	[System.NonSerializedAttribute]
	public static float OriginalVolume = 1f;
	
	/// <summary>
	/// Inspector switch read when the store is set up.
	/// </summary>
	public bool UseIAP = true;
	
	[System.NonSerializedAttribute]
	public static bool RetrievedAndroidStorefrontThisSession = false;
	
	[System.NonSerializedAttribute]
	public static AndroidStorefronts RetainedAndroidStorefront = default(AndroidStorefronts);
	
	[System.NonSerializedAttribute]
	public static bool PlatformUsesOwnNotifications = false;
	
	[System.NonSerializedAttribute]
	public static string AndroidStorefrontPath = "Evbebex/AndroidStorefront";
	
	private bool IsARestore = false;
	
	public bool AdsEnabledFree = true;
	
	public bool AdsEnabledPro = true;
	
	[System.NonSerializedAttribute]
	public static bool MadePurchase = false;
	
	/// <summary>
	/// Counters paired with the ad flags. LoadGame itself only decides between pause ads and end
	/// ads.
	/// </summary>
	private int AdFirstRun;
	
	private int ReturnAdFirstRun;
	
	[System.NonSerializedAttribute]
	public static bool HoldAds;
	
	private GUIText BoardsLeftNum;
	
	private GUIText BoardsLeftName;
	
	private GUIText BoardsLeftScore;
	
	private GUIText BoardsRightNum;
	
	private GUIText BoardsRightName;
	
	private GUIText BoardsRightScore;
	
	private GUIText BoardsTitle;
	
	private GUIText BoardsError;
	
	[System.NonSerializedAttribute]
	private static int CurrentBoard;
	
	[System.NonSerializedAttribute]
	private static string GameName;
	
	public bool PayOutAchievementValue = false;
	
	[System.NonSerializedAttribute]
	public static string PlayerName = string.Empty;
	
	/// <summary>
	/// Upper bound on the length of a player name.
	/// </summary>
	public int PlayNameMaxLength = 20;
	
	/// <summary>
	/// Level cap and scaling factor for experience. ExperienceFunction selects which curve is
	/// applied.
	/// </summary>
	public int kMaxLevel = 100;
	
	public int kFactor = 20;
	
	[System.NonSerializedAttribute]
	private static string kExperienceKey = "n3d2er2sa";
	
	public int ExperienceFunction = 0;
	
	public int TimeBetweenPrizes = 3600;
	
	[System.NonSerializedAttribute]
	public static float TimeSinceLastPrize = 0;
	
	[System.NonSerializedAttribute]
	public static bool FirstPrize;
	
	[System.NonSerializedAttribute]
	public static float TimeUntilNextPrize;
	
	private GUIText StorePrizeText;
	
	public int MinActionForReporting = 100;
	
	[System.NonSerializedAttribute]
	public static int OpponentDatabaseID;
	
	[System.NonSerializedAttribute]
	public static int OpponentFriends;
	
	[System.NonSerializedAttribute]
	public static string MatchPrefix;
	
	[System.NonSerializedAttribute]
	public static int Advantage;
	
	[System.NonSerializedAttribute]
	public static string OpponentName = string.Empty;
	
	[System.NonSerializedAttribute]
	public static string MatchAction = string.Empty;
	
	[System.NonSerializedAttribute]
	public static string MatchActionOpp = string.Empty;
	
	[System.NonSerializedAttribute]
	public static bool IsFriendMatch;
	
	public int MinimumModeForMultiplayerSync = 1;
	
	[System.NonSerializedAttribute]
	public static bool RetainingRandomSeed = false;
	
	[System.NonSerializedAttribute]
	public static bool FoundOpponent = false;
	
	/// <summary>
	/// Holds the reply to a rematch request. 0 is the starting, unanswered value.
	/// </summary>
	[System.NonSerializedAttribute]
	public static int RematchResponse = 0;
	
	[System.NonSerializedAttribute]
	public static bool WaitingForRematch = false;
	
	public bool WaitForRematchCue = false;
	
	[System.NonSerializedAttribute]
	public static bool IsRematch = false;
	
	[System.NonSerializedAttribute]
	public static Array RematchData = new Array();
	
	[System.NonSerializedAttribute]
	public static string FlurryStats = string.Empty;
	
	public bool UseGameCenterForPlayerName = false;
	
	[System.NonSerializedAttribute]
	private static bool GameCenterFoundMatchRecently = false;
	
	[System.NonSerializedAttribute]
	private static bool GameCenterYouDisconnectedRecently = false;
	
	[System.NonSerializedAttribute]
	private static bool GameServicesAuthenticated = false;
	
	[System.NonSerializedAttribute]
	private static int GameServicesTargetMode;
	
	[System.NonSerializedAttribute]
	public static GameObject CustomKeyboard = null;
	
	private GUIText TargetText;
	
	private delegate void KeyboardCheckCallback(GameObject Target, Array Arguments);
	
	private Func<string, string> CheckFunction;
	
	private int MaxLength;
	
	private GameObject KeyboardNumbers;
	
	private GameObject KeyboardLetters;
	
	private bool KeyboardRestrictTouch;
	
	private GameObject PublishingPurchaseReceiver;
	
	/// <summary>
	/// Native entry points resolved at runtime. "__Internal" binds to code linked into the player
	/// itself, and the others bind to a VR plugin library, so calling any of them on a platform
	/// without that library throws DllNotFoundException.
	/// </summary>
	[DllImport("__Internal",EntryPoint="TorrotorSDKInit")]
	public static extern void TorrotorSDKInit();
	
	[DllImport("OculusPlugin",EntryPoint="OVR_IsHMDPresent")]
	public static extern bool OVR_IsHMDPresent();
	
	[DllImport("OculusPlugin",EntryPoint="OVR_IsSensorPresent")]
	public static extern bool OVR_IsSensorPresent(int sensor);
	
	[DllImport("OculusPlugin",EntryPoint="OVR_ResetSensorOrientation")]
	public static extern bool OVR_ResetSensorOrientation();
	
	[DllImport("OculusPlugin",EntryPoint="OVR_VrModeParms_SetAllowPowerSave")]
	public static extern void OVR_VrModeParms_SetAllowPowerSave(bool Allow);
	
	public virtual void Awake()
	{
		// Keeps a single instance alive. A second Menus, for example from reloading a scene that
		// contains one, removes its whole GameObject and returns before touching any shared state.
		if (!InstanceExists)
		{
			InstanceExists = true;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		// Settings is attached before any Initialize call, so those calls can rely on it being
		// present.
		gameObject.AddComponent(typeof(Settings));
		Menu = this;
		// Touch setup runs before the GUI lookup, so the static Touches array and the controller
		// check exist even when no GUI object is in the scene.
		InitializeTouch();
		GUI = GameObject.Find("GUI");
		if (GUI == null)
		{
			return;
		}
		// InitializeMenus runs as a coroutine, so it may still be building menus after the
		// synchronous Initialize calls below have returned.
		StartCoroutine_Auto(InitializeMenus());
		InitializePopup();
		InitializeLoading();
		InitializeFade();
		InitializeAudio();
		InitializeIAP();
		InitializePrizes();
		InitializeAchievements();
		InitializeLeaderboards();
		InitializePush();
		InitializeUser();
		InitializeKeyboard();
		InitializePublishing();
	}
	
	/// <summary>
	/// Runs as a coroutine and waits only for the optional fade-out. The fade-in at the end is
	/// started but not awaited, and ShowGame goes out immediately afterwards.
	/// </summary>
	public virtual IEnumerator LoadGame(int Mode)
	{
		LoadingGame = true;
		// SendMessage reaches only components on this same GameObject. With DontRequireReceiver, a
		// missing handler is ignored instead of logging an error.
		SendMessage("LoadingGame", SendMessageOptions.DontRequireReceiver);
		if (LoadingMatchText != null)
		{
			LoadingMatchText.text = string.Empty;
		}
		if (ModeChangeFadeOut)
		{
			yield return StartCoroutine("Fade", 0.5f);
		}
		// Zero or negative modes count as single player and also clear IsSim. Positive modes
		// switch to multiplayer and leave IsSim as it was.
		if (Mode <= 0)
		{
			IsSinglePlayer = true;
			IsSim = false;
		}
		else
		{
			IsSinglePlayer = false;
		}
		if (Mode == 0)
		{
			IsRematch = false;
			IsFriendMatch = false;
			// The first return to mode 0 skips the pause ad. Every later return to the menu caches
			// one, while any nonzero mode caches an end ad instead.
			if (!FirstLoad)
			{
				FirstLoad = true;
			}
			else
			{
				CachePauseAds();
			}
		}
		else
		{
			CacheEndAds();
		}
		LastMode = GameMode;
		GameMode = Mode;
		GameEnded = false;
		MatchAction = string.Empty;
		// Saves after the mode fields change and before the reset broadcast, so the stored data
		// reflects the new mode.
		Saver.Save();
		if (Mode == 0)
		{
			FoundOpponent = false;
		}
		// Game coroutines are stopped before ResetVariables, so no running routine from the
		// previous mode writes into freshly reset state.
		GetComponent<Game>().StopAllCoroutines();
		SendMessage("ResetVariables", SendMessageOptions.DontRequireReceiver);
		StartCoroutine_Auto(Fade(0));
		LoadingGame = false;
		SendMessage("ShowGame", Mode, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Produces a nonzero seed. Random.Range with integer bounds excludes the maximum, so values
	/// run from -200 to 199, and a draw of 0 is retried until another value comes up. While
	/// RetainingRandomSeed is set, the existing seed is kept unchanged.
	/// </summary>
	public static void GenerateRandom()
	{
		if (RetainingRandomSeed)
		{
			return;
		}
		RandomSeed = UnityEngine.Random.Range(-200, 200);
		while (RandomSeed == 0)
		{
			RandomSeed = UnityEngine.Random.Range(-200, 200);
		}
	}
	
	public static void InitializeEvbebexSDK()
	{
		return;
	}
	/// <summary>
	/// Empties the touch list, starts the coroutine that checks for controllers, and allocates the
	/// highlight history. Awake calls this before anything else that touches input.
	/// </summary>
	public virtual void InitializeTouch()
	{
		Touches = new CustomTouch[0];
		StartCoroutine_Auto(new CheckControllerGenerator(this).GetEnumerator());
		RecentlyHighlighted = new List<GameObject>();
		return;
	}
	
	/// <summary>
	/// &amp;&amp; short-circuits, so the touch is consumed only when its phase matches. For
	/// example, a Moved touch tested with Began returns false and stays available for Moved.
	/// </summary>
	public virtual bool Began(CustomTouch TheTouch)
	{
		return TheTouch.phase == TouchPhase.Began && RemoveTouch(TheTouch) ? true : false;
	}
	
	public virtual bool Moved(CustomTouch TheTouch)
	{
		return TheTouch.phase == TouchPhase.Moved && RemoveTouch(TheTouch) ? true : false;
	}
	
	public virtual bool Stationary(CustomTouch TheTouch)
	{
		return TheTouch.phase == TouchPhase.Stationary && RemoveTouch(TheTouch) ? true : false;
	}
	
	public virtual bool Ended(CustomTouch TheTouch)
	{
		return TheTouch.phase == TouchPhase.Ended && RemoveTouch(TheTouch) ? true : false;
	}
	
	/// <summary>
	/// Consumes the first entry in Touches whose fingerId matches by setting it to -1. A later
	/// query for the same finger then finds no entry and returns false, so a touch is answered true
	/// only once. A negative fingerId on the argument is treated as already consumed and returns
	/// false without searching.
	/// </summary>
	public virtual bool RemoveTouch(CustomTouch TheTouch)
	{
		if (TheTouch.fingerId >= 0)
		{
			for (int i = 0; i < Touches.Length; i++)
			{
				if (TheTouch.fingerId == Touches[i].fingerId)
				{
					Touches[i].fingerId = -1;
					return true;
				}
			}
		}
		return false;
	}
}
