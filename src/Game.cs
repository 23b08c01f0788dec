/*
 * Holds the scene references for menus, HUD, audio and per-mode board objects, and in Start builds
 * the lookup tables they use: gun stats, upgrade costs, mode names, requirements and descriptions,
 * rank names and login prizes. Start also loads textures by index from Resources and
 * pre-instantiates the fragment and gold-bar objects, then begins Menu.LoadGame(0). Each frame
 * Update lets the Menus component check buttons, updates the gun outside Campaign mode, mirrors
 * score text onto the HUD and keeps the HUD following this transform. GunsFired appends each
 * shot's timing and hit position to Menus' match action string and counts shots in Saver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

[System.Serializable]
public partial class Game : MonoBehaviour {
	/// <summary>
	/// Static handle on the Menus component of this GameObject, assigned at the top of Start; it is
	/// null until Start has run.
	/// </summary>
	[System.NonSerialized]
	public static Menus Menu;
	
	public Transform Vest;
	
	public GameObject ActivateForLightMapping;
	public GUIText FindMatchText;
	
	public AudioSource MenuMusic;
		/// <summary>
		/// Applied to MenuMusic.volume in Start.
		/// </summary>
		float MenuVolume = 0.5f;
	public AudioSource FX;
		public AudioClip Zap;
		public AudioClip ZapShort;
		public AudioClip ZapReverse;
		public AudioClip Ding;
		public AudioClip RobotDying;
		public AudioClip RobotLanding;
		public AudioClip RobotGrind;
		public AudioClip CrafterEject;
		public AudioClip TrafficDing;
		public AudioClip TrafficSwitch;
		public AudioClip BalloonPop;
	public AudioSource CarAudio;
		public AudioClip CarStart;
		public AudioClip CarRev;
	public AudioSource UFOAudio;
		public AudioClip UFOHit;
	public AudioClip WallImpact;
	public AudioClip ShatterImpact;
	public AudioClip MetalImpact;
	public AudioClip BodyImpact;
	public AudioClip Gong;
	public AudioSource FireworkAudio;
	public AudioSource FireworkWhistleAudio;
	public AudioClip[] FireworkExplosions;
	public AudioClip FireworkFuse;
	public AudioClip FireworkWhistle;
	public AudioClip[] MoleSounds;

	public GUITexture Countdown1;
	public GUITexture Countdown2;
	public GUITexture Countdown3;
	public GUITexture CountdownBonus;
	
	public GameObject FeatureMenu;
		public GUIText FeatureBannerTitle;
		public GUIText FeatureBannerDate;
		public GUIText FeatureName;
		public GUIText FeatureRank;
		public GUITexture FeatureBadge;
		public GUIText FeatureStatTitles;
		public GUIText FeatureStatValues;
		public GUIText FriendBonusValue;
	
	public GameObject GameOverMenu;
		public GUIText GameOverHeaderText;
		public GUITexture GameOverRetry;
		public GUITexture GameOverQuit;
		public GUITexture GameOverRematch;
		public GUIText GameOverRematchText;
		public GUIText GameOverSpeech;
		public GUITexture GameOverSpeechBubble;
		public GUIText GameOverNameYou;
		public GUIText GameOverNameOpp;
		public GUIText GameOverScoreYou;
		public GUIText GameOverScoreOpp;
		public GUIText GameOverStatTitles;
		public GUIText GameOverStatValues;
		public GUIText GameOverFinalCurrency;
		public GUIText GameOverRank;
		public GUIText GameOverRankProgress;
		public GUIText GameOverRankTitlePrevious;
		public GUIText GameOverRankTitleNext;
		public GUITexture GameOverBadgePrevious;
		public GUITexture GameOverBadgeNext;
		public GUITexture GameOverFill;
		public GUITexture GameOverFillEarned;
		public GUITexture GameOverHighScore;
	
	public GameObject LoginMenu;
	
	public GameObject MainMenu;
		public GUITexture MainPlay;
		public GUITexture MainShop;
		public GUITexture MainBonus;
	
	public GameObject ModesMenu;
		public GUITexture ModesArrowLeft;
		public GUITexture ModesArrowRight;
		public GUITexture ModesBox;
		public GUIText ModesTitle;
		public GUIText ModesHighScore;
		public GameObject ModesLock;
			public GUIText ModesLockRank;
			public GUITexture ModesLockBadge;
			public GUITexture ModesUnlock;
		public GameObject ModesPlayButtons;
			public GUITexture ModesPractice;
			public GUIText ModesPracticeText;
			public GUITexture ModesInvite;
			public GUIText ModesInviteText;
		public GUIText ModesDescription;
	
	public GameObject PlayMenu;
		public GUITexture PlayPractice;
	
	public GameObject PopupMenu;
	
	public GameObject ProfileMenu;
		public GUIText ProfileName;
		public GUIText ProfileRank;
		public GUITexture ProfileBadge;
		public GUIText ProfileStatValues;
	public GameObject RankedUpMenu;
		public GUITexture RankedUpBadge;
		public GUIText RankedUpName;
		public GUIText RankedUpRank;
		public GUIText RankedUpUnlock;
	
	public GameObject ScoreMenu;
	public GUITexture ScoreBoxMutli;
	public GUITexture ScoreBoxPractice;
	public GUIText ScoreTimer;
	public GUIText ScoreNameYou;
	public GUIText ScoreNameOpp;
	public GUIText ScoreValueYou;
	public GUIText ScoreValueOpp;
	
	public GameObject SettingsMenu;
		public GUITexture SettingsGyroscope;
		public GUIText SettingsGyroscopeText;
		public GUITexture SettingsSensitivityButton;
		public GUITexture SettingsSensitivityBar;
		public GUIText SettingsSensitivityText;
		public GUITexture SettingsVibration;
		public GUIText SettingsVibrationText;
		public GUITexture SettingsDecouple;
		public GUIText SettingsDecoupleText;
	
	public GameObject StatHelpMenu;
		public GUIText StatHelpHeaderText;
		public GUITexture StatHelpAccuracy;
		public GUITexture StatHelpRecoil;
		public GUITexture StatHelpReloadSpeed;
	
	public GUITexture StoreBack;
	public GUIText StorePrizeText;
	public GUITexture StorePrize;
	public GUITexture[] StorePrizeIcons;
	public GUIText StorePrizePayouts;
	public GUITexture StoreDoubler;
	public GUIText StoreDoublerText;
	public GUITexture StoreProPack;
	public GUIText StorePrice0;
	public GUIText StorePrice1;
	public GUIText StorePrice2;
	public GUIText StorePrice3;
	public GUIText StorePrice4;
	public GUIText StorePriceDoubler;
	public GUIText StorePriceProPack;
	
	public GameObject SuiteMenu;
		public GUITexture SuiteIndoor;
		public GUIText SuiteProgressIndoor;
		public GUIText SuiteProgressOutdoor;
		public GUIText SuiteProgressSpace;
	
	public GameObject TickerMenu;
		public GUIText TickerCurrencyText;
		public GUIText TickerRankValue;
		public GUITexture TickerRankFill;
		public GUIText TickerName;
		public GUITexture TickerBadge;
	
	public GameObject VersusMenu;
		public GUITexture VersusBadgeYou;
		public GUITexture VersusBadgeOpp;
		public GUIText VersusNameYou;
		public GUIText VersusNameOpp;
		public GUIText VersusRankYou;
		public GUIText VersusRankOpp;
 
	public GameObject WeaponsMenu;
		public GUIText WeaponsName;
		public GUIText WeaponsAmmo;
		public GUITexture WeaponsArrowLeft;
		public GUITexture WeaponsArrowRight;
		public GUITexture WeaponsImage;
		public GUIText[] WeaponsUpgradeStats;
		public GUITexture[] WeaponsUpgradeFills;
		public GameObject WeaponsUnlock;
		public GUIText WeaponsUnlockCost;
		public GameObject WeaponsUpgrade;
		public GUITexture[] WeaponsUpgradeButtons;
		public GUITexture[] WeaponsUpgradeFillsMini;
		public GUIText[] WeaponsUpgradeCosts;
		public GUIText[] WeaponsUpgradeValues;
	
	int OpponentLevel;

	public AudioSource CoinAudio;
	public AudioClip BeepLow;
	public AudioClip BeepHigh;
	
	int ScoreYou;
	int ScoreOpp;
	
	// All of this can be changed later
	float[] GunAccuracies;
	/// <summary>
	/// GunAccuracies, GunRecoils and GunReloadSpeeds are indexed by gun index and sized from
	/// Guns.AllGuns.Length in Start. Start writes indices 0 to 5, so AllGuns needs at least six
	/// entries.
	/// </summary>
	float[] GunRecoils;
	float[] GunReloadSpeeds;
	
	/// <summary>
	/// Seven upgrade prices, rising from 2 to 80 as the index grows.
	/// </summary>
	int[] UpgradeCosts;

	int[] LoginPrizes;

	/// <summary>
	/// RankNames and RankBadges are parallel: badge i is the texture named "Badge" + i +
	/// Settings.Suffix.
	/// </summary>
	string[] RankNames;
	Texture2D[] RankBadges;
	
	int UnlockedGuns;
	
	float LastFire;
	bool WonLastGame;
	public AudioSource IncrementerSource;
	
	/// <summary>
	/// The three counts add up to 16 (7 + 7 + 2), the same as the length Start gives ModeNames.
	/// </summary>
	int IndoorModes = 7;
	int OutdoorModes = 7;
	int SpaceModes = 2;
	/// <summary>
	/// These arrays are public, but Start replaces ModeRequirements, ModeNames, ModeTextures,
	/// ModeDescriptions and WeaponsTextures with new arrays. Any values set in the inspector are
	/// therefore overwritten.
	/// </summary>
	public int[] ModeRequirements;
	public string[] ModeNames;
	public Texture2D[] ModeTextures;
	public string[] ModeDescriptions;
	public Texture2D[] WeaponsTextures;
	/// <summary>
	/// Copied in Start from the Guns component on this GameObject.
	/// </summary>
	AudioClip[] SmallMetalSounds;
	
	public int SelectedSuite;
	public int SelectedMode;
	public int SelectedGun;
	
	int UpgradeIncrement = 10;
	
	int NonModeBoards = 4;
	
	/// <summary>
	/// Both are looked up by name in Start. Shader.Find returns null when the shader is not
	/// included in the build.
	/// </summary>
	Shader DiffuseShader;
	Shader MobileDiffuseShader;
	
	int ExtraGoldEarned;
	
	/// <summary>
	/// Replaced in Start by an empty array of 30 slots.
	/// </summary>
	public GameObject[] InstantiatedTargets;
	
	// Board Objects
		// Static Objects
			public GameObject Indoor;
			public GameObject Outdoor;
			public GameObject Bonus;
			public GameObject Scaffolding;
			public GameObject ScaffoldingFloor;
			public GameObject ScaffoldingSplit;
		// Moving Objects
			public GameObject BlockSpouts;
			public GameObject RobotSpouts;
			public GameObject ConveyorBelts;
			public GameObject GlassDivider;
			public GameObject MoleMounds;
			public GameObject TireTracks;
			public GameObject RaceCourse;
			public GameObject SlotParent;
	
	// Instance-prone Objects
		[System.NonSerialized]
		public static float SuiteCenter = 0;
		[System.NonSerialized]
		public static float SuiteOffset = 0;
		// Mode-specific Objects
			// Chain Breaker //
				public GameObject Anvil;
				public Material[] ChainMats;
				bool ChainDestroyedLeftYou;
				bool ChainDestroyedLeftOpp;
				bool ChainDestroyedRightYou;
				bool ChainDestroyedRightOpp;
			// Guncrafter //
				public GameObject GuncrafterBlock;
				public GameObject Fragments;
				public Material[] GCBlockMaterials;
				// Used for preloading fragments
				GameObject FragmentsYou0;
				GameObject FragmentsYou1;
				int CurrentFragmentYou;
				GameObject FragmentsOpp0;
				GameObject FragmentsOpp1;
				int CurrentFragmentOpp;
			// Dice //
				public GameObject Dice;
				public GameObject FlipSet;
			// Fireworks //
				public GameObject Fireworks;
				int FireworksRemaining;
			// UFO //
				public GameObject UFO;
				public Material[] UFOMats;
				public Material[] UFOLightMats;
				float LeftUFOSpeed;
				float RightUFOSpeed;
			// Car Racer //
				public GameObject Car;
				public Material[] CarMats;
				float[] CarProgresses;
				public Transform[] CarWheels0;
				public Transform[] CarWheels1;
			// Plates //
				public GameObject Plates;
				public GameObject PlateShatter;
				int PlatesRemaining;
				int ShatterIndex;
				GameObject[] ShatteredTargets;
			// Mole //
				public GameObject Mole;
				float[] MoleStartingHeights;
			// Tire //
				public GameObject Tire;
				[System.NonSerialized]
				public static float[] TireProgresses;
			// Robots //
				public GameObject Robot;
				public Material[] RobotMat;
				float[] RobotHealth;
				public Material ConveyorBeltMat;
			// Balloon Pop //
				public GameObject Balloon;
				public GameObject PoppedBalloon;
				int BalloonsRemaining;
				Transform[] Balloons;
			// Reflex Stoplight //
				public GameObject ReflexTarget;
				GameObject[] ReflexFlares0;
				GameObject[] ReflexFlares1;
				GameObject ReflexWalkFlare0;
				GameObject ReflexWalkFlare1;
				int ReflexTargetState;
				int ReflexWalkTargetState;
			// Bulbs //
				public GameObject Bulbs;
				GameObject[] BulbFlares;
			// Shadow Plate //
				public GameObject ShadowTarget;
			// Slot Machine //
				public GameObject SlotMachine;
				int SlotMachineState;
				int SlotIterations;
			// Goldbars //
				public GameObject GoldBar;
				/// <summary>
				/// GoldBarShadows[i] holds a child transform of GoldBars[i]. Both arrays have 50
				/// entries and are filled in Start.
				/// </summary>
				Transform[] GoldBars;
				Transform[] GoldBarShadows;
				int GoldBarsIndex;
			// Oyster //
				public GameObject Oysters;
				public int OysterIterations;
	
	// HUD
		public Transform HU;
		public Transform HUAmmoBox;
		public TextMesh HUAmmo;
		public TextMesh HUScoreYou;
		public TextMesh HUScoreOpp;
		public TextMesh HUNameYou;
		public TextMesh HUNameOpp;
		public TextMesh HUTimer;
		public GameObject HUBoxPractice;
		public GameObject HUBoxOnline;
		/// <summary>
		/// Update reads only the y and z of HuOffset; the HUD's x always comes from
		/// transform.position. HuOffsetV shifts the ammo box up or down from its base height.
		/// </summary>
		Vector3 HuOffset;
		float HuOffsetV;
	
	int MidTutorial;
	
	bool PlayMoleSound;
	bool PlayRobotLanding;
	
	public GameObject SlotResultPassThrough;
	
	int VisibleGun;

	public virtual void Start () {
		// This must come first: Update calls Menu every frame, and LoadGame at the end of Start
		// runs on it.
		Menu = GetComponent<Menus>();
		
		// Sized from the gun list, but the fixed assignments below write indices 0 to 5 whatever
		// that length is.
		GunAccuracies = new float[Guns.AllGuns.Length];
		
		// The lightmapping-only object is switched off as soon as the game starts.
		ActivateForLightMapping.SetActive(false);
		
		GunAccuracies[0] = 0.08f;
		GunAccuracies[1] = 0.30f;
		GunAccuracies[2] = 0.43f;
		GunAccuracies[3] = 0.55f;
		GunAccuracies[4] = 0.66f;
		GunAccuracies[5] = 0.93f;
		
		GunRecoils = new float[Guns.AllGuns.Length];
		GunRecoils[0] = 0.12f;
		GunRecoils[1] = 0.34f;
		GunRecoils[2] = 0.48f;
		GunRecoils[3] = 0.58f;
		GunRecoils[4] = 0.68f;
		GunRecoils[5] = 0.92f;
		
		GunReloadSpeeds = new float[Guns.AllGuns.Length];
		GunReloadSpeeds[0] = 0.10f;
		GunReloadSpeeds[1] = 0.33f;
		GunReloadSpeeds[2] = 0.48f;
		GunReloadSpeeds[3] = 0.66f;
		GunReloadSpeeds[4] = 0.85f;
		GunReloadSpeeds[5] = 0.92f;
		
		UpgradeCosts = new int[7];
		
		UpgradeCosts[0] = 2;
		UpgradeCosts[1] = 3;
		UpgradeCosts[2] = 8;
		UpgradeCosts[3] = 12;
		UpgradeCosts[4] = 20;
		UpgradeCosts[5] = 38;
		UpgradeCosts[6] = 80;
		
		// ModeRequirements, ModeTextures and ModeDescriptions are sized from ModeNames.Length, so
		// all four arrays share one index per mode.
		ModeNames = new string[16];
		ModeNames[0] = "Ceramic";
		ModeNames[1] = "Dice";
		ModeNames[2] = "Crafter";
		ModeNames[3] = "Silhouette";
		ModeNames[4] = "Bulbs";
		
		ModeNames[5] = "Anvil";
		ModeNames[6] = "Robot";
		ModeNames[7] = "Stoplight";
		ModeNames[8] = "Balloon";
		ModeNames[9] = "Race";
		
		ModeNames[10] = "UFO";
		ModeNames[11] = "Fireworks";
		ModeNames[12] = "Tire";
		ModeNames[13] = "Mole";
		ModeNames[14] = "Slot";
		ModeNames[15] = "Oyster";
		
		// Entry i is the requirement value for mode i. Modes 0, 7, 14 and 15 have 0.
		ModeRequirements = new int[ModeNames.Length];
		ModeRequirements[0] = 0;
		ModeRequirements[1] = 2;
		ModeRequirements[2] = 4;
		ModeRequirements[3] = 6;
		ModeRequirements[4] = 8;
		
		ModeRequirements[5] = 10;
		ModeRequirements[6] = 14;
		ModeRequirements[7] = 0;
		ModeRequirements[8] = 3;
		ModeRequirements[9] = 5;
		
		ModeRequirements[10] = 7;
		ModeRequirements[11] = 9;
		ModeRequirements[12] = 11;
		ModeRequirements[13] = 16;
		ModeRequirements[14] = 0;
		ModeRequirements[15] = 0;
		
		ModeTextures = new Texture2D[ModeNames.Length];
		// Textures are loaded by name. For example, mode 3 loads "Modes3" followed by
		// Settings.Suffix. A missing asset leaves the slot null.
		for (int i = 0; i < ModeTextures.Length; i++) ModeTextures[i] = (Texture2D)Resources.Load("Modes" + i + Settings.Suffix);
		
		ModeDescriptions = new string[ModeNames.Length];
		ModeDescriptions[0] = "SHATTER TARGETS TO EARN POINTS";
		ModeDescriptions[1] = "HIT HIGH-NUMBERED SIDES TO EARN MORE";
		ModeDescriptions[2] = "BREAK BLOCKS AS THEY FALL";
		ModeDescriptions[3] = "AIM FOR THE BODY AND HEAD";
		ModeDescriptions[4] = "SHOOT OUT BULBS AS THEY LIGHT";
		ModeDescriptions[5] = "BREAK THE CHAINS FOR MAX POINTS";
		ModeDescriptions[6] = "DISABLE BOTS BEFORE THEY ATTACK";
		ModeDescriptions[7] = "SHOOT WHEN GREEN AND HOLD WHEN RED.";
		ModeDescriptions[8] = "POP BALLOONS TO EARN POINTS";
		ModeDescriptions[9] = "HIT YOUR CAR TO ACCELERATE";
		ModeDescriptions[10] = "SHOOT UNDERNEATH FOR MAX POINTS";
		ModeDescriptions[11] = "HIT ONCE TO LIGHT, AGAIN TO LAUNCH";
		ModeDescriptions[12] = "AIM FOR THE UPPER EDGE TO ROLL";
		ModeDescriptions[13] = "TARGET MOLES AS THEY EMERGE";
		ModeDescriptions[14] = "HIT THE MACHINE TO FREEZE A REEL";
		ModeDescriptions[15] = "SHOOT TO OPEN AND REVEAL GOLD";
		
		WeaponsTextures = new Texture2D[Guns.AllGuns.Length];
		// Loaded the same way, one "Weapons" + index + suffix texture per gun.
		for (int i = 0; i < WeaponsTextures.Length; i++) WeaponsTextures[i] = (Texture2D)Resources.Load("Weapons" + i + Settings.Suffix);
		
		// Thirty-four ranks, at indices 0 to 33.
		RankNames = new string[34];
		RankNames[0] = "Conscript";
		RankNames[1] = "Private";
		RankNames[2] = "Pvt First Class";
		RankNames[3] = "Specialist";
		RankNames[4] = "Lance Corporal";
		
		RankNames[5] = "Corporal";
		RankNames[6] = "Sergeant";
		RankNames[7] = "Staff Sergeant";
		RankNames[8] = "Gunnery Sergeant";
		RankNames[9] = "Master Sergeant";
		
		RankNames[10] = "First Sergeant";
		RankNames[11] = "Master Chief";
		RankNames[12] = "Sergeant Major";
		RankNames[13] = "Ensign";
		RankNames[14] = "Lance Lieutenant";
		
		RankNames[15] = "Sr Lieutenant";
		RankNames[16] = "Lieutenant";
		RankNames[17] = "Captain";
		RankNames[18] = "Senior Captain";
		RankNames[19] = "Major";
		
		RankNames[20] = "Senior Major";
		RankNames[21] = "Commander";
		RankNames[22] = "Colonel";
		RankNames[23] = "Brigadier";
		RankNames[24] = "Brigadier General";
		
		RankNames[25] = "Major General";
		RankNames[26] = "Lt General";
		RankNames[27] = "General";
		RankNames[28] = "Commander General";
		RankNames[29] = "Fld Vice Marshall";
		
		RankNames[30] = "Field Marshall";
		RankNames[31] = "Vice Commander";
		RankNames[32] = "Supreme Commander";
		RankNames[33] = "Special Force";
		
		RankBadges = new Texture2D[RankNames.Length];
		// Loads "Badge0" to "Badge33" with the suffix, matching RankNames by index.
		for (int i = 0; i < RankBadges.Length; i++) RankBadges[i] = (Texture2D)Resources.Load("Badge" + i + Settings.Suffix);
		
		// Five login prize amounts, rising from 10 to 60.
		LoginPrizes = new int[5];
		LoginPrizes[0] = 10;
		LoginPrizes[1] = 20;
		LoginPrizes[2] = 40;
		LoginPrizes[3] = 50;
		LoginPrizes[4] = 60;
		
		DiffuseShader = Shader.Find("Diffuse");
		MobileDiffuseShader = Shader.Find("Mobile/Diffuse");
		
		// Needs a Guns component on the same GameObject; without one, this line throws.
		SmallMetalSounds = GetComponent<Guns>().SmallMetalSounds;
		
		// Four fragment objects are created once here, two for you and two for the opponent.
		FragmentsYou0 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		FragmentsYou1 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		
		FragmentsOpp0 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		FragmentsOpp1 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		
		// A pool of 50 gold bars, placed at y = -1000, which keeps them out of the play area. The
		// inner foreach assigns every child in turn, so the shadow slot ends up holding the last
		// child. A bar with no children leaves its slot null.
		GoldBars = new Transform[50];
		GoldBarShadows = new Transform[GoldBars.Length];
		for (int i = 0; i < GoldBars.Length; i++) {
			GoldBars[i] = ((GameObject)Instantiate(GoldBar, new Vector3(0, -1000, 0), Quaternion.identity)).transform;
			foreach (Transform GoldBarShadow in GoldBars[i]) GoldBarShadows[i] = GoldBarShadow;
		}
		
		// Debug builds reset Currency to 9000 on every start, overwriting the saved value.
		if (Debug.isDebugBuild) Saver.Set("Currency", 9000);
		
		MenuMusic.volume = MenuVolume;
		
		// InstantiatedTargets gets 30 slots and ShatteredTargets gets 200.
		InstantiatedTargets = new GameObject[30];
		ShatteredTargets = new GameObject[200];
		
		SelectedGun = Saver.GetInt("SelectedGun");
		
		AddCurrency(0);
		AddXP(0);
		
		TickerName.text = Menus.PlayerName;
		
		// Started only after every table above is filled.
		StartCoroutine(Menu.LoadGame(0));
	}

	public virtual void Update () {
		// Button handling runs first each frame, before gun and HUD updates.
		Menu.CheckButtons();
		
		// The gun is not updated in Campaign mode.
		if (Menus.GameMode != Menus.GameModes.Campaign) GetComponent<Guns>().UpdateGun();
		
		// HUD text is copied from the score menu's GUIText only while the HUD is active. A hidden
		// HUD keeps its old text until it is shown again.
		if (HU.gameObject.activeInHierarchy) {
			HUAmmo.text = Guns.AmmoRemaining.ToString();
			HUScoreYou.text = ScoreValueYou.text;
			HUScoreOpp.text = ScoreValueOpp.text;
			HUNameYou.text = ScoreNameYou.text;
			HUNameOpp.text = ScoreNameOpp.text;
			HUTimer.text = ScoreTimer.text;
		}
		
		// DeltaAngle wraps around, so yaws of 350 and 10 differ by 20 degrees, not 340. Any gap
		// over 15 degrees restarts Swing. Stopping it by name works because it is also started by
		// name.
		if (Mathf.Abs(Mathf.DeltaAngle(HU.eulerAngles.y, transform.eulerAngles.y)) > 15) {
			StopCoroutine("Swing");
			StartCoroutine("Swing");
		}
		
		// Position follows this transform every frame. Only the rotation is eased.
		HU.position = transform.position + new Vector3(0, HuOffset.y, HuOffset.z);
		// The ammo box sits at a fixed base height plus HuOffsetV. For example, HuOffsetV 0.1
		// gives a local y of -0.6042781.
		float Offset = -0.7042781f + HuOffsetV;
		Vector3 AmmoBoxPosition = HUAmmoBox.localPosition;
		AmmoBoxPosition.y = Offset;
		HUAmmoBox.localPosition = AmmoBoxPosition;
		
	}
	
	/// <summary>
	/// Moves the HUD yaw a fraction of the remaining gap each frame, with t = deltaTime × 3. At 60
	/// fps t is 0.05, so a 20-degree gap shrinks to 19. The loop ends once the gap is 2 degrees or
	/// less, well below the 15 degrees that starts it, so the HUD does not keep restarting near the
	/// threshold.
	/// </summary>
	public virtual IEnumerator Swing() {
		while (Mathf.Abs(Mathf.DeltaAngle(HU.eulerAngles.y, transform.eulerAngles.y)) > 2) {
			var YRotation = Mathf.LerpAngle(HU.eulerAngles.y, transform.eulerAngles.y, Time.deltaTime * 3);
			var Angles = HU.eulerAngles;
			Angles.y = YRotation;
			HU.eulerAngles = Angles;
			yield return null;
		}
	}
	
	/// <summary>
	/// Adds one to the saved "Makes" count on each call.
	/// </summary>
	public virtual void ShotHit() {
		Saver.Set("Makes", Saver.GetInt("Makes") + 1);
	}

	/// <summary>
	/// Counts the shot, then appends one record of time since the last shot plus the rounded X, Y
	/// and Z of the hit point.
	/// </summary>
	public virtual void GunsFired(Vector3 Destination) {
		Saver.Set("ShotsFired", Saver.GetInt("ShotsFired") + 1);
		
		// Records after the first are separated by ",,". Single commas separate the fields inside
		// a record.
		if (Menus.MatchAction != "") Menus.AppendMatchAction(",,");
		// Each coordinate is rounded to tenths. Invariant culture keeps the decimal point a "." in
		// every locale, so a decimal comma can never be mistaken for a field separator.
		var XValue = (Mathf.Round(Destination.x * 10) / 10).ToString("F1", CultureInfo.InvariantCulture);
		var YValue = (Mathf.Round(Destination.y * 10) / 10).ToString("F1", CultureInfo.InvariantCulture);
		var ZValue = (Mathf.Round(Destination.z * 10) / 10).ToString("F1", CultureInfo.InvariantCulture);
		
		// A value that rounds to a whole number is written without ".0". For example, 2.96 becomes
		// 3.0, equal to Round(2.96) = 3, so it is written "3"; 2.94 becomes 2.9, not 3, so it
		// stays "2.9".
		if (Mathf.Round(Destination.x * 10) / 10 == Mathf.Round(Destination.x)) XValue = Mathf.Round(Destination.x).ToString("F0", CultureInfo.InvariantCulture);
		if (Mathf.Round(Destination.y * 10) / 10 == Mathf.Round(Destination.y)) YValue = Mathf.Round(Destination.y).ToString("F0", CultureInfo.InvariantCulture);
		if (Mathf.Round(Destination.z * 10) / 10 == Mathf.Round(Destination.z)) ZValue = Mathf.Round(Destination.z).ToString("F0", CultureInfo.InvariantCulture);
		
		var FireData = XValue + "," + YValue + "," + ZValue;
		// Before any shot LastFire is 0, so the first record measures from the start of play.
		var TimeSince = (Time.time - LastFire).ToString("F2", CultureInfo.InvariantCulture);
		// Two decimals are cut to one when the hundredths digit is zero. For example, 1.20 is
		// written "1.2", while 1.23 stays "1.23".
		if (Mathf.Round((Time.time - LastFire) * 10) / 10 == Mathf.Round((Time.time - LastFire) * 100) / 100) TimeSince = (Time.time - LastFire).ToString("F1", CultureInfo.InvariantCulture);
		// A leading zero is dropped, so 0.45 is written ".45". A full record then reads like
		// ".45,1.2,3,-0.5".
		if (TimeSince.Substring(0, 1) == "0") TimeSince = TimeSince.Substring(1, TimeSince.Length - 1);
		Menus.AppendMatchAction(TimeSince + "," + FireData);
		// Updated only after the record is built, so the next interval is measured from this shot.
		LastFire = Time.time;
		
		// Restarting by name means a quick series of shots restarts FlashHud each time instead of
		// running several copies at once.
		StopCoroutine("FlashHud");
		StartCoroutine("FlashHud");
	}

}
