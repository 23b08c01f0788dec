/*
 * Runs the online side of the menus: emailing a friend code, server matchmaking, rematches,
 * disconnects, an on-screen keyboard, currency unlocks and publishing hooks. FindMatch posts the
 * player's stats to the server, and StartMatch parses the reply, sets the mode and random seed,
 * then sends MatchPrefixOpponent and BeginGame. A reply with a third section is played as a
 * simulated opponent (IsSim), whose rematch choice RematchProcessBegan fakes with random delays
 * and odds. Shared fields such as NextMode, RandomSeed, IsSim, RematchData, WaitingForRematch and
 * RematchResponse carry state between these coroutines and the button handlers. The keyboard
 * handlers need KeyboardEntry to set the target text, filter and length before any key arrives.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class Menus : MonoBehaviour {
	
	/// <summary>
	/// Dispatches friend-panel buttons by name. FriendEmailCode builds a mailto link holding the
	/// saved friend code and store links, and hands it to the OS.
	/// </summary>
	public void FriendsWasPressed(string Name) {
		if(Name=="FriendCodeBox") EnteringFriendCode();
		else if(Name=="FriendAdd") AddFriend();
		else if(Name=="FriendEmailCode"){
			string Subject = Loc.L("FriendSubject");
			string Body = Loc.L("FriendBody_1") + " " + App.Name + ": " + Saver.Get("code") + "\n\n" + Loc.L("FriendLast") + "\n";
			// The other store links are added only when the storefront is not the Amazon value.
			// The Amazon line below is appended in every case.
			if(AndroidStorefront()!=AndroidStorefronts.Amazon){
				Body += "iPhone, iPad, and iPodTouch: https://itunes.apple.com/app/id" + App.AppleID;
				Body += "\nGoogle Play: " + GenerateGoogleLink(App.BundleID);
				if(App.WindowsStoreBundleID != String.Empty) Body += "\nWindows Store: http://apps.microsoft.com/windows/app/" + App.WindowsStoreBundleID;
			}
			Body += "\nAmazon: http://www.amazon.com/gp/mas/dl/android?p=" + App.BundleID + "&tag=YOUR_ASSOCIATE_TAG";
			// EscapeURL encodes spaces as '+', which a mail client shows as a literal plus, so
			// each '+' becomes %20. A real '+' in the text was already encoded as %2B and is left
			// alone.
			Subject = WWW.EscapeURL(Subject);
			Subject = Subject.Replace("+", "%20");
			Body = WWW.EscapeURL(Body);
			Body = Body.Replace("+", "%20");
			Application.OpenURL("mailto:" + String.Empty + "?subject=" + Subject + "&body=" + Body);
		}
	}
	
	
	public IEnumerator FindMatch(int Mode) {
		NextMode = Mode;
		// Clearing RematchData makes a later RematchProcessBegan fetch fresh rematch data for this
		// match.
		IsFriendMatch = false;
		RematchData.Clear();
		GenerateRandom();
		LoadingExit(Loc.L("Finding match"));
		var Form = new WWWForm();
		Form.AddField("SystemName", App.MultiplayerName);
		Form.AddField("DeviceID", Settings.DeviceID);
		Form.AddField("GameMode", NextMode.ToString());
		Form.AddField("OpponentDatabaseID", "0");
		Form.AddField("Advantage", Advantage);
		Form.AddField("Level", Level().ToString());
		Form.AddField("Wins", Saver.GetInt("totalWins"));
		Form.AddField("Losses", Saver.GetInt("totalLosses"));
		var Call = new WWW("http://evbebex.example/System/" + App.SystemName + "/GameRetrieve.php", Form);
		
		// Holds the loading screen for a random 0.5 to 5 seconds even when the server answers at
		// once.
		var RandomWait = Random.Range(0.5f,5.0f);
		bool Bailed = false;
		float Counter = 0;
		// && binds tighter than ||, so the loop runs while the call is pending and under 20 s, or
		// while still under RandomWait. For example, a reply at 1 s with RandomWait 3 leaves at
		// about 3 s, and no reply leaves at 20 s. EXIT sets Counter to 999, which ends both
		// conditions.
		while(!Call.isDone && Counter < 20 || Counter < RandomWait){
			if(SelectedButton=="EXIT"){
				Bailed = true;
				Counter = 999;
			}
			Counter += Time.deltaTime;
			yield return null;
		}
		Hid("Loading");
		
		
		// A timeout leaves isDone false, so it falls to the failure popup. Bailing out shows no
		// popup.
		if(Call.isDone && String.IsNullOrEmpty(Call.error) && !Bailed && Call.text!=String.Empty) StartMatch(Call.text);
		else if(!Bailed){
			if(!String.IsNullOrEmpty(Call.error)) Debug.Log(Call.error);
			Popup(Loc.L("MatchmakingFailed"), Loc.L("TryLater"));
		}
		
		Call.Dispose();
	}


	public static void AppendMatchAction(string TheData) => MatchAction += TheData;

	/// <summary>
	/// For example, 2.96 rounds to 3.0, which equals Round(2.96), so it returns "3". 2.34 gives 2.3
	/// against 2, so it returns "2.3".
	/// </summary>
	public static string RoundToTenths(float Value) {
		var Result = (Mathf.Round(Value * 10) / 10).ToString("F1");
		if(Mathf.Round(Value * 10) / 10 == Mathf.Round(Value)) Result = Mathf.Round(Value).ToString("F0");
		return Result;
	}

	public IEnumerator ReportYourSimData() {
		return new ReportYourSimDataGenerator(this).GetEnumerator();
	}
	
	/// <summary>
	/// Message layout: section 0 is "mode,opponentID,name,random", section 1 holds the opponent
	/// configs, and an optional section 2 holds recorded opponent actions. Sections are separated
	/// by ",,,,".
	/// </summary>
	public void StartMatch(string Message) {
		var SplitData = Regex.Split(Message, ",,,,");

		var SubDatas = SplitData[0].ToString().Split(',');
		var Mode = int.Parse(SubDatas[0]);
		OpponentDatabaseID = int.Parse(SubDatas[1]);
		// The name is read and unescaped only when GameMode is 0.
		if(GameMode==0) OpponentName = WWW.UnEscapeURL(SubDatas[2].ToString());
		var RandomNumber = int.Parse(SubDatas[3]);
		
		if(SplitData.Length>2){
			IsSim = true;
			MatchActionOpp = SplitData[2].ToString();
			
			NextMode = Mode;
			// For example, a random number of 57 gives a seed of -57.
			RandomSeed = RandomNumber * -1;
		} else {
			IsSim = false;
			// Both sides take the larger mode, with a floor of MinimumModeForMultiplayerSync. For
			// example, with a floor of 2, a local mode of 1 and a received 3, NextMode becomes 3.
			NextMode = Mathf.Clamp(NextMode, MinimumModeForMultiplayerSync, 999);
			if(Mathf.Clamp(Mode, MinimumModeForMultiplayerSync, 999) > NextMode) NextMode = Mathf.Clamp(Mode, MinimumModeForMultiplayerSync, 999);
			// The received number replaces the seed only when its absolute value is larger. For
			// example, a local 12 and a received 40 give -40, while a received 5 keeps 12.
			if(Mathf.Abs(RandomNumber) > Mathf.Abs(RandomSeed)) RandomSeed = RandomNumber * -1;
			// Started by name so this StopCoroutine can cancel a running copy and restart the 10 s
			// window.
			StopCoroutine("RetainRandomSeed");
			StartCoroutine("RetainRandomSeed");
		}
		
		
		// Section 1 is split on ",,," into config entries, which reach MatchPrefixOpponent before
		// BeginGame runs.
		var OppConfigs = new UnityScript.Lang.Array(Regex.Split(SplitData[1].ToString(), ",,,"));
		
		SendMessage("MatchPrefixOpponent", OppConfigs);
		SendMessage("BeginGame", NextMode);
		// OnApplicationFocus reads this to decide whether losing focus counts as a mid-match
		// disconnect.
		FoundOpponent = true;
	}
	
	
	
	
	
	
	public IEnumerator RetainRandomSeed() {
		RetainingRandomSeed = true;
		yield return new WaitForSeconds(10);
		RetainingRandomSeed = false;
	}
	
	
	
	public void OnApplicationPause(bool pause) {

	}


	public void OnApplicationFocus(bool GainedFocus) {
		if(!GainedFocus){
			if(FoundOpponent && !GameEnded) MultiplayerYouDisconnectedMidMatch();
		} else ResumeAd();
	}


	/// <summary>
	/// Leaving counts as a loss. Game coroutines are stopped before loading scene 0 so that none of
	/// them keep running on the match.
	/// </summary>
	public void MultiplayerYouDisconnectedMidMatch() {
		Saver.Set("totalLosses", Saver.GetInt("totalLosses") + 1);
		Popup(Loc.L("Disconnected"), Loc.L("YouDisconnected"));
		SendMessage("YouDisconnected", SendMessageOptions.DontRequireReceiver);
		if(!IsSim) Menu.GameCenterYouDisconnected();
		GetComponent<Game>().StopAllCoroutines();
		StartCoroutine(Menu.LoadGame(0));
	}
	
	
	
	
	
	/// <summary>
	/// Trims trailing precision and the leading zero. For example, 0.25 with 2 spots gives "0.25"
	/// and then ".25". For 0.5 with 2 spots, 0.50 equals 0.5 at one spot, so Variable formats with
	/// F1 as "0.5" and then ".5".
	/// </summary>
	public string MultiplayerTrimValue(float Variable, int SpotsAfterDecimal) {
		var TenToThe = Mathf.Pow(10, SpotsAfterDecimal);
		var TenToTheFewer = Mathf.Pow(10, SpotsAfterDecimal - 1);
		var Result = (Mathf.Round(Variable * TenToThe) / TenToThe).ToString("F" + SpotsAfterDecimal);
		if(SpotsAfterDecimal!=0){
			if(Mathf.Round(Variable * TenToThe) / TenToThe == Mathf.Round(Variable * TenToTheFewer) / TenToTheFewer) Result = Variable.ToString("F" + (SpotsAfterDecimal - 1));
			// Only a leading "0" is removed, so negative values keep their digits.
			if(Result.Substring(0,1)=="0") Result = Result.Substring(1,Result.Length-1);
		}
		return Result;
	}
	
	
	
	
	
	/// <summary>
	/// For a simulated opponent, decides the rematch by chance. For a real opponent this only
	/// resets the rematch state.
	/// </summary>
	public IEnumerator RematchProcessBegan() {
		WWW Call = null;
		RematchResponse = 0;
		WaitingForRematch = false;
	
		// Re-posts the FindMatch form with the current OpponentDatabaseID, but only when no cached
		// rematch entries remain.
		if(IsSim && RematchData.length==0){
			var Form = new WWWForm();
			Form.AddField("SystemName", App.MultiplayerName);
			Form.AddField("DeviceID", Settings.DeviceID);
			Form.AddField("GameMode", NextMode.ToString());
			Form.AddField("OpponentDatabaseID", OpponentDatabaseID);
			Form.AddField("Advantage", Advantage);
			Form.AddField("Level", Level().ToString());
			Form.AddField("Wins", Saver.GetInt("totalWins"));
			Form.AddField("Losses", Saver.GetInt("totalLosses"));
			Call = new WWW("http://evbebex.example/System/" + App.SystemName + "/GameRetrieve.php", Form);
		}

		float Counter = 0;
		var RandomWait = Random.Range(0.5f,10.0f);
		var RandomQuitWait = Random.Range(6.0f,25.0f);
		// A roll below 0.20 means the simulated opponent declines, so about 1 in 5 rematches are
		// refused.
		var WillRematch = Random.Range(0, 1.0f);
		
		if(IsSim) {
			while(Counter < RandomWait){
				Counter += Time.deltaTime;
				yield return null;
			}

			if(WillRematch < 0.20f ) SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
			else {
				string CurrentData;
				if(RematchData.length > 0) {
					CurrentData = RematchData[0].ToString();
					RematchData.RemoveAt(0);
					StartCoroutine(RematchRequestedByOpponent(CurrentData));
				} else {
					while(!Call.isDone) yield return null;
					if(!String.IsNullOrEmpty(Call.error)) SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
					else if(Call.text==String.Empty) SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
					else {
						// The reply is split on ",,,,,,,," into entries, each a full StartMatch
						// message. One is used now and the rest are cached for later rematches.
						RematchData = new UnityScript.Lang.Array(Regex.Split(Call.text, ",,,,,,,,"));
						CurrentData = RematchData[0].ToString();
						RematchData.RemoveAt(0);
						StartCoroutine(RematchRequestedByOpponent(CurrentData));
					}
				}
				
				// If the player has not pressed rematch within 6 to 25 seconds, the opponent gives
				// up.
				Counter = 0;
				while(Counter < RandomQuitWait){
					Counter += Time.deltaTime;
					yield return null;
				}
				if(IsSim && !WaitingForRematch) SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public IEnumerator RematchRequestedByOpponent(string Message) {
		RematchResponse = 1;
		Get("GameOverSpeech").guiText.text = Loc.L("GO_PlayAgain");
		while(!WaitingForRematch) yield return null;
		// RematchDeniedByOpponent sets RematchResponse to -1, so a denial that arrives while
		// waiting stops the start.
		if(RematchResponse == 1) RematchStart(Message);
	}
	
	public void RematchDeniedByOpponent() {
		IsRematch = false;
		RematchResponse = -1;
		Get("GameOverSpeech").guiText.text = Loc.L("GO_GiveUp");
		Get("GameOverRematch").guiTexture.color = new Color(.25f, .25f, .25f, .5f);
		if(Get("GameOverRematchText")!=null) Get("GameOverRematchText").guiText.material.color = new Color(.25f, .25f, .25f, .5f);
	}
	
	
	/// <summary>
	/// A simulated rematch replays a cached match message. Otherwise a new sync message is sent to
	/// the peer.
	/// </summary>
	public void RematchStart(string Message) {
		HidRec("GameOver");
		IsRematch = true;
		if(IsSim && Message != String.Empty) StartMatch(Message);
		else StartCoroutine(GameCenterMatchmakerFoundMatch(String.Empty));
	}

	
	public IEnumerator RematchHideButton() {
		yield return null;
		Get("GameOverRematch").guiTexture.color = new Color(.25f, .25f, .25f, .5f);
		if(Get("GameOverRematchText")!=null) Get("GameOverRematchText").guiText.material.color = new Color(.25f, .25f, .25f, .5f);
	}
	
	public void RematchWasPressed(string Name) {
		// WaitingForRematch makes only the first press act. WaitForRematchCue blocks rematch
		// presses entirely.
		if(Name=="GameOverRematch" && !WaitForRematchCue){
			if(!WaitingForRematch){
				WaitingForRematch = true;
				if(!IsSim) GameCenterSend("Camera", "RematchRequestedByOpponent", String.Empty, true);
				StartCoroutine(RematchHideButton());
			}
		} else if(Name=="GameOverQuit") {
			if(!IsSim){
				GameCenterSend("Camera", "RematchDeniedByOpponent", String.Empty, true);
				GameCenterYouDisconnected();
			}
			HidRec("GameOver");
			StartCoroutine(LoadGame(0));
		}
	}








	public static IEnumerator InitializeGameCenter(int GameCenterWaitTime) {
		yield return null;
		if(AndroidStorefront()==AndroidStorefronts.Google) {
			
		} else if(AndroidStorefront()==AndroidStorefronts.Amazon) {
		
		}
	}
	
	public static bool GameCenterAuthenticated() {
		return false;
	}
	
	
	
	
	/// <summary>
	/// GameCenterAuthenticated returns false, so this is false in every case.
	/// </summary>
	public static bool RealtimeMultiplayer() {
		return (AndroidStorefront() != AndroidStorefronts.Amazon && GameCenterAuthenticated());
	}
	
	
	/// <summary>
	/// The flag lets only one sync message out per 4 second window.
	/// </summary>
	public IEnumerator GameCenterMatchmakerFoundMatch(string Message) {
		if(!GameCenterFoundMatchRecently){
			GameCenterSend("Camera", "StartMatch", GameCenterGenerateSyncData(), true);
			GameCenterFoundMatchRecently = true;
			yield return new WaitForSeconds(4);
			GameCenterFoundMatchRecently = false;
		}
	}
	
	
	/// <summary>
	/// Builds the layout StartMatch parses, with two sections, so the receiver treats it as a live
	/// match. For example, mode 3, name P and seed 57 give "3,0,P,57,,,," followed by MatchPrefix.
	/// </summary>
	public string GameCenterGenerateSyncData() {
		GenerateRandom();
		SendMessage("MatchPrefixGenerate");
		return NextMode + ",0," + PlayerName + "," + RandomSeed.ToString() + ",,,," + MatchPrefix;
	}
	
	public void GameCenterInviteRequestWasReceived(string message) {

	}
	
	public static void GameCenterInviteRequestWasSentOrReceived(string Message) {
	}
	
	
	
	
	public void GameCenterYouDisconnected() {
		
	}
	
	/// <summary>
	/// Applies only to live matches: not simulated, not single player, GameMode not 0, and not
	/// during the window that GameCenterYouDisconnectedDelay clears.
	/// </summary>
	public void GameCenterPlayerDisconnected(string message) {
		if(!GameCenterYouDisconnectedRecently && GameMode!=0 && !IsSim && !IsSinglePlayer){
			SendMessage("LoadGame", 0);
			Popup(Loc.L("OpponentDisconnected"), Loc.L("SoreLoser"));
		}
	}
	
	public void AsyncOpponentDisconnected() {
		if(GameMode!=0 && IsSim){
			Menu.SendMessage("LoadGame", 0);
			Menu.Popup(Loc.L("OpponentDisconnected"), Loc.L("SoreLoser"));
		}
	}
	
	public IEnumerator GameCenterYouDisconnectedDelay() {
		yield return new WaitForSeconds(4);
		GameCenterYouDisconnectedRecently = false;
	}
	
	public void GameCenterInviteFriend(int Mode) {
		NextMode = Mode;
	}







		
		
	public static void GameCenterSend(string ObjectName, string FunctionName, string Data, bool Important) {
		if(IsSim || IsSinglePlayer) if(GameMode == 0){
		}
	}
	
	
	/// <summary>
	/// Needs at least three "~~_~~_~~" parts: part 1 is the method name and part 2 its argument.
	/// Part 0 is unused.
	/// </summary>
	public void GameCenterReceiveMessage(string TheString) {
		var InSubs = Regex.Split(TheString, "~~_~~_~~");
		Menu.SendMessage(InSubs[1], InSubs[2], SendMessageOptions.DontRequireReceiver);
	}
	
	
	
	/// <summary>
	/// Gives up after 16 s. A timeout or error calls failFunction, and otherwise the reply is split
	/// on ':' for returnFunction. Either callback may be null.
	/// </summary>
	public IEnumerator CallScript(string script, Action<string[]> returnFunction, Action failFunction) {
		float counter = 0;
		WWW call = new WWW("http://evbebex.example/System/" + script);
		while(!call.isDone && counter < 16) {
			counter += Time.deltaTime;
			yield return null;
		}
		if(!call.isDone || !String.IsNullOrEmpty(call.error)){
			if(failFunction!=null) failFunction();
		} else {
			string[] result = call.text.Split(':');
			if(returnFunction!=null) returnFunction(result);
		}
	}
	
	
	/// <summary>
	/// Without a Keyboard menu these fields stay unset, so KeyboardIsOpen and the key handlers
	/// depend on this having found one.
	/// </summary>
	public void InitializeKeyboard() {
		if(MenuParentExists("Keyboard")) {
			CustomKeyboard = Menu.Get("Keyboard").gameObject;
			KeyboardNumbers = Menu.Get("KeyboardNumbers").gameObject;
			KeyboardLetters = Menu.Get("KeyboardLetters").gameObject;
		}
	}
	
	public bool KeyboardIsOpen() => CustomKeyboard.activeInHierarchy;
	
	public void KeyboardWasPressed(string Name) {
		if(Name=="KeyboardExitX") CustomKeyboard.SetActive(false);
		else {
			// Drops the first 11 characters of the button name, leaving the key label.
			Name = Name.Substring(11);
			if(Name=="Numbers") {
				KeyboardNumbers.SetActive(true);
				KeyboardLetters.SetActive(false);
			} else if(Name=="Letters") {
				KeyboardNumbers.SetActive(false);
				KeyboardLetters.SetActive(true);
			} else if(Name=="Delete") KeyboardDelete();
			else {
				if(Name=="Space") Name = String.Empty;
				KeyboardAdd(Name);
			}
		}
	}
	
	/// <summary>
	/// Stores the target, filter and limit used by KeyboardAdd and KeyboardDelete. The keyboard
	/// closes once the target text's object goes inactive.
	/// </summary>
	public IEnumerator KeyboardEntry(GUIText TheTargetText, int TheMaxLength, Func<string, string> TheCheckFunction) {
		TargetText = TheTargetText;
		CheckFunction = TheCheckFunction;
		MaxLength = TheMaxLength;
		CustomKeyboard.SetActive(true);
		while(TheTargetText.gameObject.activeInHierarchy) yield return null;
		CustomKeyboard.SetActive(false);
	}
	
	
	public void KeyboardDelete() {
		if(TargetText.text.Length > 0) TargetText.text = TargetText.text.Substring(0, TargetText.text.Length - 1);
	}
	
	public void KeyboardAdd(string c) {
		TargetText.text += c;
		TargetText.text = CheckFunction(TargetText.text);
		// Truncates to MaxLength after filtering. For example, with MaxLength 8, "abcdefghi"
		// becomes "abcdefgh".
		if(TargetText.text.Length > MaxLength - 1) TargetText.text = TargetText.text.Substring(0, MaxLength);
	}
	
	public string KeyboardLetNum(string TheText) => Regex.Replace(TheText, "[^a-zA-Z0-9]", String.Empty);
	public string KeyboardLetNumSpace(string TheText) => Regex.Replace(TheText, "[^a-zA-Z0-9 ]", String.Empty);
	/// <summary>
	/// \w also admits digits, underscore and non-ASCII letters, and the dot is kept too.
	/// </summary>
	public string KeyboardLetNumUnd(string TheText) => Regex.Replace(TheText, @"[^\w\._]", String.Empty);
	public string KeyboardEmail(string TheText) => TheText;
	public string KeyboardAnything(string TheText) => TheText;
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// An unknown name has a value of 0, so it passes the currency check with any balance of 0 or
	/// more.
	/// </summary>
	public static void UnlockTry(string Instance) {
		if(Saver.GetInt("Currency") >= UnlockValue(Instance)){
			Menu.Popup2(Loc.L("Unlock"), Loc.L("UnlockSure"), Instance);
			Menu.StartCoroutine("UnlockResponse", Instance);
		} else {
			if(Menu.UseIAP) Menu.Popup2(Loc.L("NotEnough"), Loc.L("GetMoreNow"), "UnlockNotEnough");
			else Menu.Popup(Loc.L("NotEnough"), "You do not have enough credits to unlock this item. Keep playing to earn more!");
		}
	}
	
	/// <summary>
	/// Only the first button (PopupTwo1) unlocks and charges, through AddCurrency with a negative
	/// value. Any other button ends with no change.
	/// </summary>
	public IEnumerator UnlockResponse(string Instance) {
		yield return null;
		while(SelectedButton == String.Empty) yield return null;
		if(SelectedButton == "PopupTwo1"){
			Saver.Set("Unlocked" + Instance, true);
			SendMessage("AddCurrency", (-UnlockValue(Instance)));
			SendMessage("UnlockCompleted", Instance);
		}
	}
	
	public static bool Unlocked(string Instance) {
		return (UnlockCheckIfExists(Instance) && Saver.GetBoolean("Unlocked" + Instance));
	}
	
	/// <summary>
	/// Returns the first matching entry's value, or 0 when the name is not registered.
	/// </summary>
	public static int UnlockValue(string Instance) {
		if(UnlockCheckIfExists(Instance)){
			for(var i=0; i<App.Unlocks.Length; i++) if(Instance == App.Unlocks[i].Name) return App.Unlocks[i].Value;
		}
		return 0;
	}
	
	/// <summary>
	/// Logs an error for a name missing from App.Unlocks. Duplicate names still count as found.
	/// </summary>
	public static bool UnlockCheckIfExists(string Instance) {
		bool Found = false;
		for(var i=0; i<App.Unlocks.Length; i++) if(Instance == App.Unlocks[i].Name) Found = true;
		if(!Found){
			Debug.LogError(Instance + " does not exist in the App.Unlocks register");
			return false;
		} return true;
	}
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Keeps this object and GUI across scene loads, then fades the overlay to alpha 0.
	/// </summary>
	public void InitializePublishing() {
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(GUI);
		SendMessage("SetLanguage", Settings.Language, SendMessageOptions.DontRequireReceiver);
		StartCoroutine(Fade(0));
	}
	
	public void PurchaseReceiver(GameObject Original) {
		PublishingPurchaseReceiver = Original;
	}



	/// <summary>
	/// Expects "Board+Score", for example "Top+120", which gives HighScore("Top", 120). The input
	/// must contain a '+'.
	/// </summary>
	public void PublishingHighScore(string BoardAndScore) {
		var BoardAndScores = Regex.Split(BoardAndScore, "\\+");
		int Score;
		if(int.TryParse(BoardAndScores[1], out Score)) HighScore(BoardAndScores[0], Score);
		else Debug.LogError("Couldn't report " + BoardAndScores[0] + " high score because supplied value is not a float");
	}

	
	
	/// <summary>
	/// Expects "Name+Progress", for example "Win+0.5", which is parsed as a float progress value.
	/// </summary>
	public void PublishingAchievement(string AchievementAndScore) {
		string[] AchievementAndScores = Regex.Split(AchievementAndScore, "\\+");
		float Progress;
		if(float.TryParse(AchievementAndScores[1], out Progress)) Achievement(AchievementAndScores[0], Progress);
		else Debug.LogError("Couldn't report " + AchievementAndScores[0] + " achievement because supplied value is not a float");
	}
	
	
	
	
	

	public static void Flurry(string Data) {
	}
	
}
