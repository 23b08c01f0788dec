/*
 * Connects this part of the Menus component to audio, in-app purchases, store links for other
 * apps, web sharing, leaderboards, achievements, player naming, experience levels, and
 * server-driven prizes, unlock codes and friend codes. Most state sits in fields shared across the
 * class and is persisted through Saver, with Saver.Save called after only some of the writes.
 * Server replies reach callbacks such as HandleUnlocks, FriendCompleted and LeaderboardsGotScores
 * as string arrays, which are parsed by position. The GUIText references used by the leaderboard
 * callbacks are cached in InitializeLeaderboards, so that must run before scores are shown. Many
 * results are broadcast with SendMessage instead of being returned.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class Menus : MonoBehaviour
{
/// <summary>
/// Persists the mute flag and applies it to the global listener volume, so every audio source is
/// silenced together.
/// </summary>
public virtual void MuteAudio(bool ShouldMute)
{
	Mute = ShouldMute;
	Saver.Set("Mute", Mute);
	Saver.Save();
	if (Mute) {
		AudioListener.volume = 0;
	} else {
		AudioListener.volume = 1;
	}
}

/// <summary>
/// Moves the source volume toward TargetVolume by TheSpeed per second, one step per frame. For
/// example, going from 0 to 1 at speed 2 takes about half a second.
/// </summary>
public virtual IEnumerator FadeAudio(AudioSource TheSource, float TargetVolume, float TheSpeed)
{
	// Playback starts before a fade-in so the rising volume can be heard. A fade to zero does not
	// restart a source that has stopped.
	if (TargetVolume != 0) TheSource.Play();

    float SourceVolume = TheSource.volume;
    if (SourceVolume < TargetVolume) { while (SourceVolume < TargetVolume) { SourceVolume += Time.deltaTime * TheSpeed; TheSource.volume = SourceVolume; yield return null; } }
    else { while (SourceVolume > TargetVolume) { SourceVolume -= Time.deltaTime * TheSpeed; TheSource.volume = SourceVolume; yield return null; } }
    // The last frame's step usually overshoots the target, so the volume is set to the exact value
    // here.
    TheSource.volume = TargetVolume;
    // A fade-out ends by stopping the source, so a later fade-in with Play starts it again.
    if (TargetVolume == 0) TheSource.Stop();
}
    
///IAP WRAPPERS
public virtual void InitializeIAP()
{
	// Restores the purchase flag saved by the Purchase callback.
	MadePurchase = Saver.GetBoolean("MadePurchase");
}

public virtual void Purchase(string ItemID)
{
	// Only a paid result changes anything. It sets the flag, stores it, and broadcasts
	// CompletePurchase with the item ID, so the receiving component grants the item.
	Billing.Purchase(ItemID, delegate (bool Paid) { if (Paid) { MadePurchase = true; Saver.Set("MadePurchase", true); SendMessage("CompletePurchase", ItemID); } });
}

public virtual void Restore()
{
	// Each restored item ID is broadcast through the same CompletePurchase message that a new
	// purchase uses.
	Billing.Restore(delegate (string RestoredID) { SendMessage("CompletePurchase", RestoredID); });
}

public virtual string PurchasableItemCost(string ItemID)
{
	return Billing.Price(ItemID);
}

///LEADERBOARDS WRAPPERS
public static AndroidStorefronts AndroidStorefront()
{
	// The storefront file is read and parsed once per session. After that, the cached value is
	// returned.
	if (!RetrievedAndroidStorefrontThisSession)
	{
		TextAsset Temp = (TextAsset)Resources.Load(AndroidStorefrontPath, typeof(TextAsset));
		// On a missing file nothing is cached, so every later call logs again and returns the
		// enum's default.
		if (Temp == null) { Debug.LogError("Missing Android storefront designation file. Run Evbebex -> Set Up Platform"); return default(AndroidStorefronts); }
		// Enum.Parse throws if the file text does not match a member name.
		RetainedAndroidStorefront = (AndroidStorefronts)Enum.Parse(typeof(AndroidStorefronts), Temp.text);
		RetrievedAndroidStorefrontThisSession = true;
	}
	return RetainedAndroidStorefront;
}

public static void InitializePush()
{

}

public virtual string ProcessMoreImage(GUITexture TheObject)
{

	const string MoreWordWithOneExtraSpaceWorkaround = "More";

	// The index comes from the last character of the first space-separated token of the object
	// name. For example, "More3 Icon" gives "More3", then "3", then index 3, so only single-digit
	// indexes 0–9 can be reached.
	string[] Split = TheObject.name.Split(' ');
	string NumberWorkaround = Split[0].ToString();
	string NumberString = NumberWorkaround.Substring(NumberWorkaround.Length-1, 1);
	int ArrayNumber = int.Parse(NumberString);

	MoreApp CurrentMoreApp = App.MoreApps[ArrayNumber];

	bool NoUsableLink = false;
	// An entry counts as unusable when the current storefront has an empty bundle ID for it. Under
	// any other storefront value it stays usable.
	if ((AndroidStorefront() == AndroidStorefronts.Google && CurrentMoreApp.BundleIDGoogle == string.Empty) ||
	    (AndroidStorefront() == AndroidStorefronts.Amazon && CurrentMoreApp.BundleIDAmazon == string.Empty)) NoUsableLink = true;

	if (NoUsableLink)
	{
		TheObject.color = new Color(.2f,.2f,.2f,.5f); //Make the image translucent
		foreach (Transform c in TheObject.transform) //Get all of the text objects on top of the image
		{
			float TransDecay = .9f;
			Color TextColor = c.guiText.material.color;
			TextColor.a = TransDecay; //Make the text object translucent
			c.guiText.material.color = TextColor;
			c.gameObject.SetActive(true);
		}
	}

	return MoreWordWithOneExtraSpaceWorkaround + App.MoreApps[ArrayNumber].ImageName;
}

public virtual void MoreLink(string ImageName)
{
	// Uses the same single trailing digit as ProcessMoreImage. Nothing opens when the current
	// storefront has no bundle ID for the entry.
	string NumberString = ImageName.Substring(ImageName.Length-1, 1);
	int ArrayNumber = int.Parse(NumberString);
	MoreApp CurrentMoreApp = App.MoreApps[ArrayNumber];
	if (AndroidStorefront() == AndroidStorefronts.Google && CurrentMoreApp.BundleIDGoogle != string.Empty) Application.OpenURL(GenerateGoogleLink(CurrentMoreApp.BundleIDGoogle));
	else if (AndroidStorefront() == AndroidStorefronts.Amazon && CurrentMoreApp.BundleIDAmazon != string.Empty) Application.OpenURL(GenerateAmazonLink(CurrentMoreApp.BundleIDAmazon)); 
}

public virtual void MoreWasPressed(string Name)
{
	// Names shorter than four characters make Substring throw.
	if (Name.Substring(0,4) == "MORE")
	{
		MoreLink(Name);
	}
}

public static string GenerateiOSLink(string ID)
{
	return "http://itunes.apple.com/app/id" + ID + "?at=AFFILIATE_TOKEN&ct=" + App.PushName + ID;
}
public static string GenerateGoogleLink(string ID)
{
	return "http://play.google.com/store/apps/details?id=" + ID;
}
public static string GenerateAmazonLink(string ID)
{
	return "amzn://apps/android?p=" + ID + "&tag=AFFILIATE_TAG";
}

///SHARE WRAPPERS
public virtual void ShareFacebook(string Link)
{
	// Opens the web share page in a browser. ShareCompleted is sent right away without waiting for
	// any result.
	Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + WWW.EscapeURL(Link));
	SendMessage("ShareCompleted", SendMessageOptions.DontRequireReceiver);
}

public virtual void ShareTwitter(string Text)
{
	Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(Text));
	SendMessage("ShareCompleted", SendMessageOptions.DontRequireReceiver);
}

///ADS WRAPPERS
public static void InitializeAds()
{

}

public virtual void CacheEndAds()
{

}

public virtual void CachePauseAds()
{

}

public virtual void FirstAd()
{
	MadePurchase = Saver.GetBoolean("MadePurchase");
}

public virtual void ResumeAd()
{

}

public virtual void MenuReturnAd()
{

}

public virtual IEnumerator AdHold()
{
	// Holds ads for eight seconds. Whatever reads HoldAds sees true during that span.
	HoldAds = true;
	yield return new WaitForSeconds(8);
	HoldAds = false;
}

///LEADERBOARDS WRAPPERS

public virtual void InitializeLeaderboards()
{
	GameName = App.SystemName;
    // The text references are only cached when the Leaderboards menu exists. Without it they stay
    // unset, and the score callbacks would have nothing to write to.
    if (MenuParentExists("Leaderboards"))
    {
		BoardsLeftNum = Get("LeaderboardsLeftNum").guiText;
		BoardsLeftName = Get("LeaderboardsLeftName").guiText;
		BoardsLeftScore = Get("LeaderboardsLeftScore").guiText;
		BoardsRightNum = Get("LeaderboardsRightNum").guiText;
		BoardsRightName = Get("LeaderboardsRightName").guiText;
		BoardsRightScore = Get("LeaderboardsRightScore").guiText;
		BoardsTitle = Get("LeaderboardsTitle").guiText;
		BoardsError = Get("LeaderboardsError").guiText;

		//Localize the names of each leaderboard category
		foreach (LeaderboardClass c in App.Leaderboards) { c.Score = Saver.GetInt(c.ID); c.Name = Loc.L(c.Name); }
	}
}

public virtual void ShowLeaderboards()
{
	if (AndroidStorefront() == AndroidStorefronts.Amazon)
	{
        
	}
	else if (AndroidStorefront() == AndroidStorefronts.Google)
	{
        
	}

	Sho("Leaderboards");
	// In VR one texture of the panel is hidden.
	if (IsVR) Menu.Get("LeaderboardsMiddle2").guiTexture.enabled = false;
	LeaderboardsSetup();
}

public virtual void LeaderboardsSetup()
{
	// The coroutine is stopped and started by its string name, because StopCoroutine with a string
	// only stops coroutines started that way. This keeps a single fetch running when the arrows
	// are pressed quickly.
	StopCoroutine("LeaderboardsCall");
    StartCoroutine("LeaderboardsCall");
}

public virtual IEnumerator LeaderboardsCall()
{
	return new LeaderboardsCallGenerator(this).GetEnumerator();
}

public virtual void LeaderboardsGotScores(string[] Message)
{
	// Message[0] is the left list, Message[1] the right list, and Message[2] the right list's
	// starting position. Each list is comma-separated "name-score" entries.
	Hid("Loading"); BoardsError.gameObject.SetActive(false);

	//LEFT
	string[] SplitLeft = Message[0].Split(',');
	// These begin as null. Concatenating with null gives an empty string, so the first row has no
	// prefix.
	string LeftNames = null;
	string LeftScores = null;
	string LeftNumbers = null;

	int LexC;
	for (LexC=0; LexC<SplitLeft.Length; LexC++)
	{
		// VR shows at most ten rows, indexes 0–9.
		if (IsVR && LexC > 9) { break; }
        
		string[] LineSplotch = SplitLeft[LexC].ToString().Split('-');
        // Any entry without a dash discards the whole result and shows the error state.
        if (LineSplotch.Length < 2) { LeaderboardsScoresFailed(); return; }

		LeftNames = LeftNames + LineSplotch[0].ToString() + "\n";
		LeftScores = LeftScores + LineSplotch[1].ToString() + "\n";
		LeftNumbers = LeftNumbers + (LexC + 1) + ".\n";
	}
	// Names are unescaped after they are joined, because they were posted URL-escaped. Scores and
	// numbers are shown as they are.
	BoardsLeftName.text = WWW.UnEscapeURL(LeftNames);
	BoardsLeftScore.text = LeftScores;
	BoardsLeftNum.text = LeftNumbers;

	//RIGHT
	string[] SplitRight = Message[1].Split(',');
	string RightNames = string.Empty;
	string RightScores = string.Empty;
	string RightNumbers = string.Empty;

	// The right list's ranks count up from this zero-based position. For example, "41" makes the
	// first row "42.", the next "43.", and so on.
	int BoardPosition = int.Parse(Message[2]);
	for (LexC=0; LexC<SplitRight.Length; LexC++)
	{
		if (IsVR && LexC > 9) { break; }
		string[] LineSplotch = SplitRight[LexC].ToString().Split('-');
		if (LineSplotch.Length < 2) { LeaderboardsScoresFailed(); return; }
		// Only the seventh row, index 6, is checked against the player. The name is compared in
		// escaped form, because PostScore sends it escaped.
		if (!(LexC == 6 && LineSplotch[0].ToString() == WWW.EscapeURL(PlayerName))) {
			RightNames = RightNames + LineSplotch[0].ToString() + "\n";
			RightScores = RightScores + LineSplotch[1].ToString() + "\n";
			RightNumbers = RightNumbers + (BoardPosition + 1) + ".\n";
		}
		else
		{
			RightNames = RightNames + "<b><color=#47e7ff>" + LineSplotch[0].ToString() + "</color></b>\n";
			RightScores = RightScores + "<b><color=#47e7ff>" + LineSplotch[1].ToString() + "</color></b>\n";
			RightNumbers = RightNumbers + "<b><color=#47e7ff>" + (BoardPosition + 1) + ".</color></b>\n";
		}
		    
		BoardPosition++;
	}
	BoardsRightName.text = WWW.UnEscapeURL(RightNames);
	BoardsRightScore.text = RightScores;
	BoardsRightNum.text = RightNumbers;
}

public virtual void LeaderboardsScoresFailed()
{
	Hid("Loading");
	BoardsError.gameObject.SetActive(true);
	// All six list fields are cleared so that no stale rows stay next to the error.
	BoardsLeftNum.text = string.Empty;
	BoardsLeftName.text = string.Empty;
	BoardsLeftScore.text = string.Empty;
	BoardsRightNum.text = string.Empty;
	BoardsRightName.text = string.Empty;
	BoardsRightScore.text = string.Empty;
}

public static void Score(string ID){
	// Without a score argument the board is increased by one, which FriendCompleted uses to count
	// friends.
	ReportScore(ID, 1, false);
}
public static void Score(string ID, int Score){
	ReportScore(ID, Score, false);
}
public static void HighScore(string ID, int Score){
	ReportScore(ID, Score, true);
}

public static void ReportScore(string ID, int Score, bool HighScoreMode)
{
	bool WorkAround = true;

	int LexC;
	// An ID that matches no board does nothing. Only the first matching board is updated.
	for (LexC=0; LexC<App.Leaderboards.Length; LexC++) { if (ID == App.Leaderboards[LexC].ID) {

		int OldScore = Saver.GetInt(ID);
		// High-score mode keeps the old score unless the new one is strictly higher. Otherwise the
		// score is added to the total. For example, with 120 saved, HighScore 100 returns early,
		// while Score 5 stores 125.
		if (HighScoreMode == WorkAround) { if (OldScore >= Score) { return; } App.Leaderboards[LexC].Score = Score; }
		else App.Leaderboards[LexC].Score = OldScore + Score;
        
		// The value is set in Saver but not saved here.
		Saver.Set(ID, App.Leaderboards[LexC].Score);
		// The server's category is the one-based board index.
		Menu.PostScore(WWW.EscapeURL(PlayerName), LexC+1, App.Leaderboards[LexC].Score, null);

		if (AndroidStorefront() == AndroidStorefronts.Amazon)
		{
            
		}
		else if (AndroidStorefront() == AndroidStorefronts.Google)
		{
            
		}

		break;
	}}
}

public virtual void PostScore(string name, int catNum, int score, MsgFun failFunction)
{
	WWWForm data = new WWWForm();
	string ID = Settings.DeviceID;
	data.AddField("uID", ID);
	data.AddField("tag", name);
	data.AddField("game", App.SystemName);
	data.AddField("cat", catNum.ToString());
	data.AddField("score", score.ToString());

	// The check value mixes the name length, the game name length, the category and the score. For
	// example, name length 6, system name length 5, category 1 and score 100 give 114 + 420 + 1310
	// = 1844.
	int BIGVerifyingScore =	(name.Length + 32) * 3 +
							((App.SystemName.Length + 7) * (App.SystemName.Length + 2) * (catNum + 4) + (catNum + 9) * (score + 31));
	data.AddField("vcode", BIGVerifyingScore.ToString());

	// The request is created and not awaited, so no reply or failure is handled.
	WWW Soards = new WWW("http://evbebex.example/System/Soards.php", data);
}

public virtual void GetScores(int catNum, MsgRetFun returnFunction, MsgFun failFunction)
{
	// GameName is swapped to "System" only around starting the request. StartCoroutine runs the
	// enumerator up to its first yield before returning, so only work done in that span sees the
	// swapped name.
	string WasName = GameName;
	GameName = "System";
	StartCoroutine(
		Menu.CallScript(
			"Boards.php?game=" + App.SystemName + "&uID=" + Settings.DeviceID + "&cat=" + catNum
			, returnFunction, failFunction)
		);
	GameName = WasName;
}

public virtual void LeaderboardsWasPressed(string Name)
{
	if (Name == "LeaderboardsExit")
	{
		Hid("Leaderboards");
		Hid("Loading");
	}
	else if (Name == "LeaderboardsArrowLeft")
	{
		// Cycles left with wraparound and skips invisible and Game Center–only boards. At least
		// one board must be eligible, or this loop never ends.
		while (true)
		{
			CurrentBoard--;
			if (CurrentBoard < 0) CurrentBoard = App.Leaderboards.Length-1;
			if (!App.Leaderboards[CurrentBoard].Invisible && !App.Leaderboards[CurrentBoard].GameCenterOnly) { LeaderboardsSetup(); break; }
		}
	}
	else if (Name == "LeaderboardsArrowRight")
	{
		while (true)
		{
			// Mirrors the left arrow and wraps past the last board back to 0.
			CurrentBoard++;
			if (CurrentBoard > App.Leaderboards.Length-1) CurrentBoard = 0;
			if (!App.Leaderboards[CurrentBoard].Invisible && !App.Leaderboards[CurrentBoard].GameCenterOnly) { LeaderboardsSetup(); break; }
		}
	}
}

///ACHIEVEMENT WRAPPERS

public static void InitializeAchievements()
{
	bool WorkAround = true;

	int Lex;
	for (Lex=0; Lex<App.Achievements.Length; Lex++)
	{
		App.Achievements[Lex].Progress = Saver.GetFloat(App.Achievements[Lex].ID);
		// The LocalReported flag is saved under the achievement ID plus "LocalReported".
		// Achievement writes it once progress reaches 100.
		if (Saver.GetBoolean(App.Achievements[Lex].ID + "LocalReported") == WorkAround) App.Achievements[Lex].LocalReported = true;
		App.Achievements[Lex].Name = Loc.L(App.Achievements[Lex].Name);
		App.Achievements[Lex].Description = Loc.L(App.Achievements[Lex].Description);
	}

	AmazonHeroWidget();
}

public virtual void ShowAchievements()
{
	// With neither storefront the name stays null, and the popup text starts with " Required".
	string GameServicesName = null;

	if (AndroidStorefront() == AndroidStorefronts.Amazon)
	{
		GameServicesName = "GameCircle";
	}
	else if (AndroidStorefront() == AndroidStorefronts.Google)
	{
		GameServicesName = "Game Services";
	}

	Menu.Popup(GameServicesName + " Required", "You must be logged in to " + GameServicesName + " in order to view achievements");
}

public virtual void Achievement(string ID, float Progress)
{
	// Clamping lets overshooting values complete an achievement. For example, 150 becomes 100.
	Progress = Mathf.Clamp(Progress, 0f, 100f);

	int LexC;
	for (LexC=0; LexC<App.Achievements.Length; LexC++)
	{
		if (App.Achievements[LexC].ID == ID)
		{
			// After completion the local progress is frozen, so the reward below is paid only
			// once.
			if (!App.Achievements[LexC].LocalReported)
			{
				Saver.Set(App.Achievements[LexC].ID, Progress);
				App.Achievements[LexC].Progress = Progress;

				if (App.Achievements[LexC].Progress == 100)
				{
					Saver.Set(App.Achievements[LexC].ID + "LocalReported", true);
					App.Achievements[LexC].LocalReported = true;

					if (PayOutAchievementValue) Menu.SendMessage("AddCurrency", App.Achievements[LexC].Value);
				}

				Saver.Save();
			}
			// The report is sent on every call, even for achievements already reported locally.
			if (AndroidStorefront() == AndroidStorefronts.Google) ReportGameServicesAchievement(App.Achievements[LexC]);
			else ReportGameCircleAchievement(App.Achievements[LexC]);
		}	
	}
}

public static void ReportAllGameCenterAchievements()
{
	int Lex;
	// Achievements with zero progress are skipped.
	for (Lex=0; Lex<App.Achievements.Length; Lex++) { if (App.Achievements[Lex].Progress != 0) ReportGameCenterAchievement(App.Achievements[Lex]); }
}

public static void ReportGameCenterAchievement(AchievementClass TheAchievement)
{

}

public static void ReportGameServicesAchievement(AchievementClass TheAchievement)
{
	// Only finished achievements with a Game Services ID are sent, and only when
	// GameCenterAuthenticated returns true. The result of the callback is ignored.
	if (TheAchievement.GameServicesID != string.Empty && TheAchievement.Progress == 100 && GameCenterAuthenticated())
		Social.ReportProgress(TheAchievement.GameServicesID, TheAchievement.Progress, delegate (bool success){});
}

public static void ReportGameCircleAchievement(AchievementClass TheAchievement)
{

	AmazonHeroWidget();
}

public static void AmazonHeroWidget()
{
}

public static int Completion()
{
	int Total = 0;
	int Progresses = 0;

	foreach (AchievementClass Achivo in App.Achievements)
	{
		// Each addition truncates to an int, so fractions are dropped. For example, progresses
		// 100, 50 and 0 average to 150 / 3 = 50.
		Progresses = (int)(Progresses + Achivo.Progress);
		Total++;
	}

	//	The average progress, in percent (0 with no achievements)
	return Total == 0 ? 0 : Progresses / Total;
}

public virtual void InitializeUser()
{
	PlayerName = Saver.Get("PlayerName");
}

public static void SetPlayerName(string Name)
{
	Saver.Set("PlayerName", Name);
	PlayerName = Name;
	Saver.Save();
}

public virtual void Login()
{
	Sho("Login");
	// An empty name gets a default of "PLAYER" plus 1–98, because the int overload of Random.Range
	// excludes its maximum. The name is saved at once.
	if (PlayerName == string.Empty) SetPlayerName("PLAYER" + UnityEngine.Random.Range(1,99));
	Get("LoginName").guiText.text = PlayerName;
	EnteringLogin();
}

public virtual void ChangeName()
{
	Sho("Login");
	Get("LoginName").guiText.text = PlayerName;
	EnteringLogin();
}

public virtual void EnteringLogin()
{
	// Keyboard input is written straight into the LoginName text, limited to PlayNameMaxLength and
	// to the characters KeyboardLetNumUnd allows.
	StartCoroutine(Menu.KeyboardEntry(Get("LoginName").guiText, PlayNameMaxLength, Menu.KeyboardLetNumUnd));
}

public virtual void LoginWasPressed(string Name)
{
	if (Name == "LoginNameBox")
	{
		EnteringLogin();
	}
	else if (Name == "LoginSubmit")
	{
		// Names under four characters are rejected with a localized message, and the menu stays
		// open.
		if (Get("LoginName").guiText.text.Length < 4) Get("LoginError").guiText.text = Loc.L("MinCharacters") + ": 4";
		else {
			Hid("Login"); SetPlayerName(Menu.Get("LoginName").guiText.text);
			SendMessage("LoginSubmitted", SendMessageOptions.DontRequireReceiver);
		}
	}
}

///LEVEL WRAPPERS

public virtual int Experience()
{
	return Saver.GetInt(kExperienceKey);
}

public virtual int AddExperience(int amount)
{
	// Level is compared before and after the change, so a single GainedLevel carries the new level
	// even when several levels are gained at once.
	int LastLevel = Level();
	int Exp = Experience();
	Exp += amount;
	SetExperience(Exp);
	if (Level() > LastLevel) Menu.SendMessage("GainedLevel", Level());
	return Exp;
}

public virtual void SetExperience(int exp)
{
	Saver.Set(kExperienceKey, exp);
}

//The amount of xp you need to make it to the next level
public virtual int ExperienceForCompletingLevel(int level)
{
	int Total;
	// The quadratic mode uses fixed costs for levels 1 and 99. Other levels use r = level /
	// kMaxLevel × 10 and a cost of (150r² − 9r³) × kFactor. With a kMaxLevel of 100, level 50
	// gives r = 5 and 2625 × kFactor.
	if (ExperienceFunction == 0) { //Do the quadratic function
		if (level == 1) Total = 5 * Menu.kFactor; else
		if (level == 99) Total = 10000 * Menu.kFactor; else
		{
			float LevelRatio = ((float)level/Menu.kMaxLevel) * 10f;
			Total = (int) (((150 * LevelRatio * LevelRatio) - (9 * LevelRatio * LevelRatio * LevelRatio))
				* Menu.kFactor);
		}
	}
	else { //Do the exponential function
		// The exponential mode costs 150 × level^1.55, truncated. Level 1 costs 150 and level 2
		// costs 439. Levels of 0 or below cost nothing.
		if (level > 0) Total = (int)(150 * Mathf.Pow(level, 1.55f)); else Total = 0;
    }
    return Total;
}

//The total amount of xp it takes to get to a given level
public virtual int TotalExperienceAtLevel(int level)
{
	int Total = 0;
	// Adds the costs of the levels below the given one, so level 1 totals 0. In exponential mode,
	// level 3 totals 150 + 439 = 589.
	for (int i = 1; i < level; i++) Total += ExperienceForCompletingLevel(i);
	return Total;
}

public virtual float Progress()
{
	int CurrentLevel = Level();
	// The top level reports full progress, which avoids dividing by the cost of a level that
	// cannot be completed.
	if (CurrentLevel == Menu.kMaxLevel) return 1;
	int Interval = ExperienceForCompletingLevel(CurrentLevel);
	// Gives the fraction through the current level. For example, in exponential mode 200 XP is
	// level 2, giving (200 − 150) / 439 ≈ 0.11.
	return (1f*(Experience()- TotalExperienceAtLevel(CurrentLevel))/Interval);
}

public virtual int Level()
{
	int Exp = Experience();
	int ExperienceChecked = 0;
	int Checker;

	// Returns the first level whose running total is strictly greater than the experience. In
	// exponential mode, 200 XP passes level 1's 150 and stops at level 2's 589, giving level 2.
	for (Checker=1; Checker<=Menu.kMaxLevel; Checker++)
	{
		ExperienceChecked = ExperienceChecked + ExperienceForCompletingLevel(Checker);
		if (ExperienceChecked > Exp) return Checker;
	}
	return Menu.kMaxLevel;
}

///SERVER SCRIPT WRAPPERS

public virtual void InitializePrizes()
{
	CheckUnlocks();
    //Check to see if the user can claim a prize
    StartCoroutine(PrizeCounter());

    // The countdown text is optional. Without it, PrizeCounter still updates its timing fields but
    // draws nothing.
    GameObject PrizeTimer = GameObject.Find("StorePrizeTimer");
    if (PrizeTimer != null) StorePrizeText = PrizeTimer.guiText;
}

public virtual void CheckUnlocks()
{
	// The request is tagged with the device ID, and HandleUnlocks parses the reply.
	StartCoroutine(Menu.CallScript(App.SystemName + "/checkUnlocks.php?tag=" + Settings.DeviceID, HandleUnlocks, null));
}

public virtual IEnumerator ClaimPrizeHit(bool VersionCheckBeSureToHandlePrizesInPrizeClaimed)
{
	return new ClaimPrizeHitGenerator(this).GetEnumerator();
}

public virtual void RequestFailed()
{

}

public virtual void DataLoaded(string[] data)
{
	Menu.Hid("Loading");
	// A first field of 1 means the claim was granted. Any other value only hides the loading
	// indicator.
	int ClaimDecision = int.Parse(data[0].ToString());
	if (ClaimDecision == 1)
	{
		SendMessage("PrizeClaimed", FirstPrize);

		// The claim times are stored as strings. PrizeCounter reads LastPrize back through
		// Saver.GetDate.
		Saver.Set("NextPrize", DateTime.Now.AddSeconds(TimeBetweenPrizes).ToString());
		Saver.Set("LastPrize", DateTime.Now.ToString());
		
        Popup(Loc.L("PR_Claimed"), Loc.L("PR_ComeBack"));

		Saver.Save();
	}
}

public static void HandleUnlocks(string[] data)
{
	int Length = data.Length;
	// Empty or non-numeric replies are ignored without a message.
	if (Length < 1) return;
	int Result;
	try {
		Result = int.Parse(data[0]);
	}
	catch (Exception)
	{
		return;
	}

	// Results of ±1 and ±2 carry a friend code in data[1]. ±2 also carries a popularity count in
	// data[3].
	if (Mathf.Abs(Result) == 1 || Mathf.Abs(Result) == 2)
	{
		//Receiving a code
		if (Length >= 3)
		{
		    //Give the user their code
		    Saver.Set("code", data[1]);

		    //Find out how many ties the lowest score had
		    int TieCount = 0;
		    int.TryParse(data[2], out TieCount);

		    int PopularityFields = 0;
		    if (Mathf.Abs(Result) == 2 && Length >= 4)
		    {
		        PopularityFields++;
		        //Find out how popular the user is
		        int Popularity = int.Parse(data[3]);

		        //Clamp 0 to 100
		        int TruePopularity = (int)Mathf.Clamp(Mathf.Round((Popularity / 13f) * 100f), 0f, 100f);
		        // Popularity is stored as a percentage of 13 and clamped. For example, 5 gives 38
		        // and 20 gives 100.
		        Saver.Set("Popularity", TruePopularity);
                
		        Saver.Set("NumberOfFriendsWhoEnteredYourCode", Popularity);

		        //Announce that popularity was retrieved
		        Menu.SendMessage("PopularityRetrieved", SendMessageOptions.DontRequireReceiver);
		    }

		    //Get the tuning parameters (Format--> 0.5:1:1:1)
		    if (Length >= 4 + PopularityFields)
		    {
		        string SuperString = string.Empty;
		        string SuperSub = string.Empty;
		        // Tuning values start after the code, the tie count and any popularity field.
		        // Values that are missing or not positive become 1. For example, "0.5", "x" and
		        // "-2" give "0.5:1:1".
		        for (int i2 = 3 + PopularityFields; i2 < Length; i2++)
		        {
		            float Val = 1f;
		            float Tryer = -1;
		            if (float.TryParse(data[i2], out Tryer))
		            {
		                if (Tryer > 0)
		                {
		                    Val = Tryer;
		                }
		            }
		            SuperString += SuperSub + Val;
		            SuperSub = ":";
		        }
		        Menu.SendMessage("Tune", SuperString, SendMessageOptions.DontRequireReceiver);
		    }
        }
	}
	else if (Result >= 6 && Result <= 8 && Length > 1)
	{
		//Receiving licenses, not codes
		//data[1] = purchase amount
		int Worth = UnityScript.Lang.UnityBuiltins.parseInt(data[1]);
		// A result of 6 adds currency, 7 adds gems, and 8 grants nothing. All three query the
		// server again through CheckUnlocks.
		if (Result == 6) Menu.SendMessage("AddCurrency", Worth);
		else if (Result == 7) Menu.SendMessage("AddGems", Worth);
            
		Menu.CheckUnlocks();
	}
}

public virtual IEnumerator PrizeCounter()
{
	while (true)
	{
		yield return new WaitForSeconds(1);

		// Runs once a second for the life of the component and recomputes both timers from the
		// saved LastPrize time.
		TimeSinceLastPrize = (float)DateTime.Now.Subtract(Saver.GetDate("LastPrize")).TotalSeconds;
		TimeUntilNextPrize = (TimeBetweenPrizes - TimeSinceLastPrize);
		if (StorePrizeText != null)
            if (TimeSinceLastPrize > TimeBetweenPrizes)
            {
		        Color PrizeColor = StorePrizeText.material.color;
		        PrizeColor.a = 1;
		        StorePrizeText.material.color = PrizeColor;
		        StorePrizeText.text = Loc.L("CLAIM");
            }
            else
		    {
			    // For example, 3725 seconds left gives hours 1, minutes 2 and seconds 5, shown as
			    // "1:02:05". Intervals of an hour or less drop the hours.
			    int Hours = (int)Mathf.Floor(TimeUntilNextPrize/60/60);
			    int Minutes = (int)Mathf.Floor(TimeUntilNextPrize/60%60);
			    int Seconds = (int)(TimeUntilNextPrize%60);

			    Color PrizeColor = StorePrizeText.material.color;
			    PrizeColor.a = 0.5f;
			    StorePrizeText.material.color = PrizeColor;
			    string ExtraZeroSec = string.Empty;
			    string ExtraZeroMin = string.Empty;
			    if (Seconds < 10) ExtraZeroSec = "0";
			    if (Minutes < 10) ExtraZeroMin = "0";
			    if (TimeBetweenPrizes > 3600) StorePrizeText.text = Hours + ":" + ExtraZeroMin + Minutes + ":" + ExtraZeroSec + Seconds;
			    else StorePrizeText.text = ExtraZeroMin + Minutes + ":" + ExtraZeroSec + Seconds;
		    }
	}
}

public virtual void EnteringFriendCode()
{
	// Friend codes are six letters or digits typed into FriendCodeText.
	StartCoroutine(Menu.KeyboardEntry(Get("FriendCodeText").guiText, 6, KeyboardLetNum));
}

public virtual void AddFriend()
{
	GUIText FriendBody = Get("FriendEnterBoxBody").guiText;
	// The code is upper-cased before the length check and before it is sent, so typing in
	// lowercase still matches.
	string Code = Get("FriendCodeText").guiText.text.ToUpper();
	if (Code.Length != 6)
	{
	    FriendBody.text = Loc.L("LengthWarning_1") + " 6 " + Loc.L("LengthWarning_2");
	}
	else
	{
		FriendBody.text = Loc.L("Adding") + "...";
		// The Add button is hidden while the request is in flight. FriendCompleted and FriendError
		// bring it back.
		Get("FriendAdd").gameObject.SetActive(false);
		int CharCodeSum = 0;
		int i;
		for (i=0; i<6; i++) { int Ascii = Code[i]; CharCodeSum = CharCodeSum + Ascii; }
		// The check value uses the device ID length and the character-code sum of the code. For
		// example, "ABCDEF" sums to 405, which adds 408 × 410 = 167280, plus (ID length + 2) × 3 +
		// 1.
		int BIGVerifyingScore =	(Settings.DeviceID.Length + 2) * 3 + (CharCodeSum + 3) * (CharCodeSum + 5) + 1;
		StartCoroutine(CallScript(App.SystemName + "/friends.php?tag=" + WWW.EscapeURL(Settings.DeviceID) +
		                          "&code=" + Code + "&vcode=" + BIGVerifyingScore, FriendCompleted, FriendError));
	}
}

public virtual void FriendCompleted (string[] Message)
{
	GUIText FriendBody = Get("FriendEnterBoxBody").guiText;
	string Response = Message[0];

	// A "1" bumps the friends leaderboard by one through Score. It then broadcasts the new saved
	// count and saves.
	if (Response == "1")
	{
	    string SharedUsers = string.Empty;
	    if (Message.Length >= 2) SharedUsers = WWW.UnEscapeURL(Message[1]);
        FriendBody.text = Loc.L("Added");
        Score("friends");
        SendMessage("AddFriends", Saver.GetInt("friends"), SendMessageOptions.DontRequireReceiver);
        Saver.Save();
    }
	else if (Response == "2") FriendBody.text = Loc.L("NoCode");//"No users have that code";
	else if (Response == "3") FriendBody.text = Loc.L("AlreadyFriends");//"You are already friends!";
	else if (Response == "4") FriendBody.text = Loc.L("NoCode");//"That code is you";
	// Any unrecognised response leaves the "Adding..." text in place but still brings back the Add
	// button.
	Get("FriendAdd").gameObject.SetActive(true);
}

public virtual void FriendError()
{
	GUIText FriendBody = Get("FriendEnterBoxBody").guiText;
	// Failed requests show a retry message and bring back the Add button so that the code can be
	// sent again.
	FriendBody.text = Loc.L("TryLater");//"Please try again in a little while";
	Get("FriendAdd").gameObject.SetActive(true);
}
}
