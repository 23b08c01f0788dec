/*
 * Drives the game's online features through its own menus: friend codes, matchmaking against a
 * recorded round, rematches, leaderboards, the daily prize and the featured player. A test takes
 * on a player by constructing a Device, which sets the device id and player name and loads the
 * game; disposing it restores the first id. FreshServer and WithoutServer stop the server process.
 * FreshServer restarts it at once, so a test can begin with no recorded rounds. WithoutServer
 * restarts it after the action, so the test can check what the game answers when the server is
 * unreachable.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The online jobs against the server stand-in, as players on one or two devices use them.</summary>
public class OnlineTests : GameTest
{
	/// <summary>A fresh launch on a device (the game's first statics, its own PlayerPrefs) of a player who has a name;
	/// disposing it gives later tests the first device back.</summary>
	sealed class Device : GameTest, IDisposable
	{
		/// <summary>
		/// The static initializer runs before the first Device constructor changes the id, so this
		/// keeps the first device's id for Dispose to put back.
		/// </summary>
		static readonly string first = SystemInfo.deviceUniqueIdentifier;

		public Device(string id, string name)
		{
			// Both values are set before Host.Load, so the load that follows starts from this id
			// and name.
			SystemInfo.deviceUniqueIdentifier = id;
			PlayerPrefs.SetString("PlayerName", name);
			Host.Load();
		}

		void IDisposable.Dispose()
		{
			// Runs the Dispose reachable from GameTest first, and only then restores the first
			// device's id.
			Dispose();
			SystemInfo.deviceUniqueIdentifier = first;
		}
	}

	/// <summary>
	/// Reads the first screen line of the form "text &lt;name&gt;: &lt;value&gt;"; "text " and ": "
	/// add 7 characters to the name, so Substring(name.Length + 7) leaves the value. For line "text
	/// FeatureRank: PRIVATE (1)" it gives "PRIVATE (1)". Returns an empty string when no such line
	/// is shown.
	/// </summary>
	string Text(string name) =>
		Screen.Split('\n').Where(l => l.StartsWith("text " + name + ": ")).Select(l => l.Substring(name.Length + 7)).FirstOrDefault() ?? "";

	/// <summary>Runs frames until the screen shows the text, for at most the given seconds of game time.</summary>
	void WaitFor(string shown, float seconds = 60)
	{
		// The bound turns seconds into frames: 60 s at a frame time of 0.02 s allows 3000 steps,
		// ending early once the text appears.
		for (int i = 0; i < seconds / Engine.FrameTime && !Screen.Contains(shown); i++) Host.Step();
		// The failure message carries the whole screen and the host's errors, so a timeout shows
		// what was visible instead.
		Assert.True(Screen.Contains(shown), "Not shown: " + shown + "\n" + Screen + string.Join("\n", Host.Errors));
	}

	static void FreshServer()
	{
		// A test that starts here finds none of the rounds or scores posted by earlier tests.
		ServerProcess.Stop();
		ServerProcess.Start();
	}

	static void WithoutServer(Action action)
	{
		ServerProcess.Stop();
		// The finally restarts the server even when an assertion inside the action fails, so later
		// tests find it running.
		try { action(); }
		finally { ServerProcess.Start(); }
	}

	/// <summary>A practice round of the first indoor mode, firing every 1.5 s at a target (or at the sky); gives the score.</summary>
	int PlayPractice(bool atTargets = true)
	{
		Tap("MainPlay");
		Tap("SuiteIndoor");
		Tap("PlayPractice");
		Tap("ModesPractice");
		Host.Wait(5);
		for (int i = 0; i < 8; i++)
		{
			// Aims at the second space-separated word of the first line that starts with "target
			// ". When atTargets is false, each shot is aimed at the sky instead.
			string target = Host.Targets().Split('\n').FirstOrDefault(l => l.StartsWith("target "));
			if (!atTargets) Host.Aim(0, 60);
			else if (target != null) Host.AimAt(target.Split(' ')[1]);
			Host.Touch(480, 300);
			Host.Wait(1.5f);
		}
		WaitFor("GameOverHeaderText");
		return int.Parse(Text("GameOverScoreYou"));
	}

	void Compete()
	{
		Tap("MainPlay");
		Tap("SuiteIndoor");
		Tap("PlayCompete");
	}

	void AddFriend(string code)
	{
		Tap("FriendCodeBox");
		while (Text("FriendCodeText") != "") Tap("KeyboardKeyDelete");
		// When Host.Tap finds no key for a character, the keyboard is switched to its number or
		// letter page and the key is tapped there.
		foreach (char c in code)
			if (!Host.Tap("KeyboardKey" + c))
			{
				Tap(char.IsDigit(c) ? "KeyboardKeyNumbers" : "KeyboardKeyLetters");
				Tap("KeyboardKey" + c);
			}
		Tap("KeyboardExitX");
		Tap("FriendAdd");
		// A second of game time lets the answer arrive before the caller reads the message.
		Host.Wait(1);
	}

	[Fact]
	public void TheProfileShowsTheFriendCodeFromTheServer()
	{
		using var device = new Device("code-a", "ALICE");
		Tap("MainProfile");
		// A friend code is exactly six upper-case letters or digits.
		Assert.Matches("^[A-Z0-9]{6}$", Text("FriendMyBoxCode"));
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void AnotherDevicesCodeAddsAFriendOnceAndTheCodeCanBeMailed()
	{
		string code;
		// Bob's device is opened only to read its code and is disposed before Alice's device
		// loads.
		using (new Device("friend-b", "BOB"))
		{
			Tap("MainProfile");
			code = Text("FriendMyBoxCode");
		}
		using var device = new Device("friend-a", "ALICE");
		Tap("MainProfile");
		AddFriend(code);
		Assert.Equal(Loc.L("Added"), Text("FriendEnterBoxBody"));
		// Adding the same code again must not add a second friend.
		AddFriend(code);
		Assert.Equal(Loc.L("AlreadyFriends"), Text("FriendEnterBoxBody"));
		Tap("ProfileBack");
		Tap("MainProfile");
		// Index 5 of the profile stats still reads 1 after the repeated add.
		Assert.Equal("1", Text("ProfileStatValues").Split(" / ")[5]);
		Tap("FriendEmailCode");
		Assert.StartsWith("mailto:", Host.OpenedURLs.Last());
		Assert.Contains(Text("FriendMyBoxCode"), Host.OpenedURLs.Last());
	}

	[Fact]
	public void AWrongCodeOrNoServerAnswersAsTheGameSays()
	{
		using var device = new Device("friend-c", "CAROL");
		Tap("MainProfile");
		string own = Text("FriendMyBoxCode");
		// Five characters are refused for length, with 6 placed between the two halves of the
		// warning.
		AddFriend("ABC12");
		Assert.Equal(Loc.L("LengthWarning_1") + " 6 " + Loc.L("LengthWarning_2"), Text("FriendEnterBoxBody"));
		// Picks a six-character code other than the player's own.
		AddFriend(own == "ZZZZZZ" ? "YYYYYY" : "ZZZZZZ");
		Assert.Equal(Loc.L("NoCode"), Text("FriendEnterBoxBody"));
		// The player's own code gets the same answer as an unknown one.
		AddFriend(own);
		Assert.Equal(Loc.L("NoCode"), Text("FriendEnterBoxBody"));
		WithoutServer(() => AddFriend(own));
		Assert.Equal(Loc.L("TryLater"), Text("FriendEnterBoxBody"));
		// After the failed add the Add button is still offered for another try.
		Assert.Contains("button FriendAdd", Screen);
	}

	[Fact]
	public void APracticeRoundIsReportedAndReplayedAsTheNextOpponent()
	{
		// On a fresh server Alice's round becomes the only recorded one, so Bob is matched against
		// it.
		FreshServer();
		// On devices that write a decimal comma.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		int recorded;
		// Disposing Alice's device right after the round hands the game back for Bob's launch.
		using (new Device("match-a", "ALICE")) recorded = PlayPractice();
		Assert.True(recorded > 0);
		using var device = new Device("match-b", "BOB");
		Compete();
		Assert.Equal(Loc.L("Finding match").ToUpper(), Text("LoadingText"));
		WaitFor("text VersusNameOpp: ALICE", 10);
		WaitFor("text ScoreNameOpp: ALICE", 10);
		WaitFor("GameOverHeaderText");
		// Bob never shoots, so the replayed round beats him, and the opponent score equals what
		// Alice made.
		Assert.Equal(Loc.L("Defeat").ToUpper(), Text("GameOverHeaderText"));
		Assert.Equal(recorded.ToString(), Text("GameOverScoreOpp"));
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void TheOpponentAcceptsARematchThenGivesUpWhenTheServerIsDown()
	{
		FreshServer();
		// Missed shots, so that the replay leaves the plates standing and the round runs its 40 seconds.
		using (new Device("rematch-a", "ALICE")) PlayPractice(false);
		using var device = new Device("rematch-b", "BOB");
		Compete();
		// Waits out the first round until its timer reads 0.xx.
		WaitFor("ScoreTimer: 0.");
		// The recorded opponent gives up on a random draw under 0.2; from this seed the next draws are all above.
		UnityEngine.Random.seed = 10;
		WaitFor(Loc.L("GO_PlayAgain"), 20);
		Tap("GameOverRematch");
		// A timer back at 39.xx shows the rematch has started, still against ALICE.
		WaitFor("ScoreTimer: 39.", 10);
		Assert.Equal("ALICE", Text("ScoreNameOpp"));
		WaitFor("ScoreTimer: 0.");
		WithoutServer(() =>
		{
			WaitFor(Loc.L("GO_GiveUp"), 30);
			// With the server down, the opponent gives up and the rematch button is drawn grey.
			Assert.Matches(@"button GameOverRematch \S+ grey", Screen);
		});
		Tap("GameOverQuit");
		WaitFor("button MainPlay", 5);
	}

	[Fact]
	public void NoRecordedRoundOrNoServerFailsMatchmakingAndExitCancels()
	{
		// A fresh server holds no recorded round, so matchmaking fails.
		FreshServer();
		using var device = new Device("lonely", "DAVE");
		Compete();
		WaitFor("PopupHeadText: " + Loc.L("MatchmakingFailed").ToUpper(), 10);
		Tap("EXIT");
		WithoutServer(() =>
		{
			Tap("PlayCompete");
			WaitFor("PopupHeadText: " + Loc.L("MatchmakingFailed").ToUpper(), 10);
		});
		Tap("EXIT");
		// Exiting right after starting to compete cancels the search: six seconds later neither
		// the popup nor the loading text has come back.
		Tap("PlayCompete");
		Tap("EXIT");
		Host.Wait(6);
		Assert.DoesNotContain("PopupHeadText", Screen);
		Assert.DoesNotContain("LoadingText", Screen);
		Assert.Contains("button PlayCompete", Screen);
	}

	[Fact]
	public void LeaderboardsShowThePostedScoresOrTheErrorText()
	{
		FreshServer();
		using var device = new Device("boards-a", "ALICE");
		int score = PlayPractice();
		Tap("GameOverQuit");
		Host.Wait(2);
		Tap("MainProfile");
		Tap("ProfileLeaderboards");
		Assert.Equal(Loc.L("Getting Scores").ToUpper(), Text("LoadingText"));
		Host.Wait(2);
		// Before any arrow is tapped, the first board shown answers with the TryLater text.
		Assert.Equal(Loc.L("TryLater"), Text("LeaderboardsError"));
		// Four taps right reach the CERAMIC board, where Alice's practice score was posted.
		for (int i = 0; i < 4; i++) Tap("LeaderboardsArrowRight");
		Host.Wait(2);
		Assert.Equal("CERAMIC", Text("LeaderboardsTitle"));
		Assert.Equal("ALICE", Text("LeaderboardsLeftName").Split(" / ")[0]);
		Assert.Equal(score.ToString(), Text("LeaderboardsRightScore").Split(" / ")[0]);
		WithoutServer(() =>
		{
			Tap("LeaderboardsArrowLeft");
			Host.Wait(2);
			Assert.Equal(Loc.L("TryLater"), Text("LeaderboardsError"));
		});
	}

	[Fact]
	public void TheDailyPrizeIsClaimedOnceThenCountsDownAndLaterTheServerGrantsTheNext()
	{
		using var device = new Device("prize-a", "ALICE");
		Tap("MainShop");
		Tap("StorePrize");
		// The first claim opens the claimed popup.
		WaitFor("PopupHeadText: " + Loc.L("PR_Claimed").ToUpper(), 3);
		Tap("EXIT");
		Host.Wait(1.1f);
		// Just over a second after the claim, the next prize is an hour minus that second away,
		// hence 0:59:5x.
		Assert.StartsWith("0:59:5", Text("StorePrizeTimer"));
		Tap("StorePrize");
		Host.Wait(2);
		// Tapping while the countdown runs opens no popup.
		Assert.DoesNotContain("PopupHeadText", Screen);
		// The hour between prizes passes.
		PlayerPrefs.SetString("LastPrize", DateTime.Now.AddHours(-2).ToString());
		WaitFor("StorePrizeTimer: " + Loc.L("CLAIM"), 2);
		Tap("StorePrize");
		WaitFor("PopupHeadText: " + Loc.L("PR_Claimed").ToUpper(), 3);
		// After the second claim two payouts are revealed and the rest stay hidden; 10 + 20 is the
		// 30 gold in the ticker.
		Assert.Equal("+10 / +20 / +?? / +?? / +??", Text("StorePrizePayouts"));
		Assert.Equal("30", Text("TickerCurrencyText"));
		Tap("EXIT");
		Host.Wait(1.1f);
		Assert.StartsWith("0:59:5", Text("StorePrizeTimer"));
	}

	[Fact]
	public void TheFeaturedPlayerScreenFillsFromTheServer()
	{
		FreshServer();
		using var device = new Device("star-a", "ALICE");
		Tap("MainFeature");
		// With no rounds on a fresh server, the featured player request ends in the error popup.
		WaitFor("PopupHeadText: " + Loc.L("Error").ToUpper(), 3);
		Tap("EXIT");
		PlayPractice();
		Tap("GameOverQuit");
		Host.Wait(2);
		Tap("MainFeature");
		WaitFor("text FeatureName: ALICE", 3);
		// Alice, whose round is the only one on the server, is shown as PRIVATE (1).
		Assert.Equal("PRIVATE (1)", Text("FeatureRank"));
		Tap("FeatureBack");
		// A page that is no featured player shows the error and leaves the menu as it was.
		ServerProcess.Answering("<html>Service unavailable</html>", () =>
		{
			Tap("MainFeature");
			WaitFor("PopupHeadText: " + Loc.L("Error").ToUpper(), 3);
		});
		// After the error only the main menu is shown; neither the feature screen nor the loading
		// screen is left open.
		Assert.True(Shows("Main") && !Shows("Feature") && !Shows("Loading"));
		Assert.Empty(Host.NewErrors());
	}
}
