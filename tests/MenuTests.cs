/*
 * Drives the menus through the Host as a player would, checking the screen text the Host reports,
 * the values stored through Saver, and engine state such as AudioListener.volume and
 * Engine.QuitRequested. Inputs include taps by button name, the back key, gamepad axes and
 * buttons, and screen resizes. Each test starts from the empty prefs file that GameTest creates,
 * so values set with Saver before Host.Load act as data saved in an earlier session. Restart
 * reloads the game on that same data, which lets a test check what is kept across a reopen.
 * Several tests end by asserting that Host.NewErrors is empty, so an error logged anywhere in the
 * flow fails them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs (1 menu part, 2, 3, 4, 13, 19, 20, 22 to 26), tapped as a person would.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// The name as the login field shows it, which keyboard taps edit; the tests compare it with
	/// the PlayerName that Saver holds.
	/// </summary>
	string LoginName => Menu.Get("LoginName").guiText.text;

	[Fact]
	public void MainMenuShowsTheTickerAndPlaysMusic()
	{
		LoadReturningPlayer();
		// Adds the total experience that level 3 needs, so after the restart the ticker shows rank
		// (3) and the rank-3 badge.
		Menu.AddExperience(Menu.TotalExperienceAtLevel(3));
		Saver.Set("Currency", 250);
		Restart();
		Assert.Contains("button MainPlay", Screen);
		Assert.Contains("text TickerName: ALICE", Screen);
		Assert.Contains("text TickerCurrencyText: 250", Screen);
		Assert.Contains("text TickerRankValue: (3)", Screen);
		Assert.Same(Game.GetRankBadge(3), Game.TickerBadge.texture);
		Assert.True(Game.MenuMusic.isPlaying);
		Tap("TickerPlayer");
		Assert.Contains("text ProfileRank: SPECIALIST (3)", Screen);
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void NewPlayerTypesANameOnTheKeyboard()
	{
		Host.Load();
		Tap("MainPlay");
		// A player with no saved name is given a PLAYER-plus-digits name on first tapping
		// MainPlay, and it is saved at once.
		Assert.Matches(@"^PLAYER\d+$", LoginName);
		Assert.Equal(LoginName, Saver.Get("PlayerName"));
		while (LoginName.Length > 0) Tap("KeyboardKeyDelete");
		Tap("KeyboardKeyB", "KeyboardKeyO", "KeyboardKeyB", "LoginSubmit");
		// BOB has three characters, one under the minimum of 4 that the error names, so it is
		// refused and the field keeps BOB for the next taps to extend to BOB_7.
		Assert.Contains("text LoginError: " + Loc.L("MinCharacters") + ": 4", Screen);
		Tap("KeyboardKey_", "KeyboardKey7", "LoginSubmit");
		Assert.Equal("BOB_7", Saver.Get("PlayerName"));
		Assert.False(Shows("Login") || Shows("Keyboard"));
		Assert.Contains("text TickerName: BOB_7", Screen);
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void NameKeepsAtMostTwentyLettersDigitsUnderscoresAndDots()
	{
		LoadReturningPlayer();
		Tap("MainSettings", "SettingsChangeName");
		Assert.Equal("ALICE", LoginName);
		// Of the five characters only the dot and the underscore are kept, so ALICE becomes
		// ALICE._ with 7 characters.
		Menu.KeyboardAdd("-.! _");
		Assert.Equal("ALICE._", LoginName);
		// Fourteen taps from 7 characters would make 21; the name stops at 20, so only 13 sevens
		// fit.
		for (int i = 0; i < 14; i++) Tap("KeyboardKey7");
		Assert.Equal("ALICE._" + new string('7', 13), LoginName);
		Tap("LoginSubmit");
		Assert.Equal(LoginName, Saver.Get("PlayerName"));
	}

	[Fact]
	public void TutorialFlashesItsButtonsAndRefusesTheOthers()
	{
		Host.Load();
		// With no saved name the tutorial runs and allows only MainPlay, so the MainGuns tap opens
		// neither Weapons nor a popup.
		Assert.Equal("MainPlay", Menus.TutorialAllow);
		Tap("MainGuns");
		Host.Back();
		Assert.False(Shows("Weapons") || Shows("Popup"));
		// The first MainPlay, LoginSubmit and MainPlay get through the login; the tutorial then
		// refuses SuiteOutdoor, so no Play screen opens.
		Tap("MainPlay", "LoginSubmit", "MainPlay", "SuiteOutdoor");
		Assert.False(Shows("Play"));
		Tap("SuiteIndoor", "PlayCompete");
		Assert.DoesNotContain("LoadingText", Screen);
		Tap("PlayPractice", "ModesPractice");
		// Fifty seconds lets the practice round run out; only GameOverQuit is allowed then, so the
		// Retry tap leaves Game Over showing.
		Host.Wait(50);
		Assert.Equal("GameOverQuit", Menus.TutorialAllow);
		Tap("GameOverRetry");
		Host.Wait(2);
		Assert.True(Shows("GameOver"));
		Tap("GameOverQuit");
		Host.Wait(2);
		Assert.Equal("MainShop", Menus.TutorialAllow);
		Tap("MainShop", "StorePrize");
		Host.Wait(2);
		Tap("EXIT");
		Host.Wait(0.5f);
		// Once the prize screen is closed, StoreBack is the allowed button; tapping it and then
		// MainGuns ends the tutorial.
		Assert.Equal("StoreBack", Menus.TutorialAllow);
		Tap("StoreBack", "MainGuns");
		Assert.False(Menus.IsTutorial);
		Assert.True(Shows("Weapons"));
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void SuiteAndModesShowProgressTheModesAndTheirLocks()
	{
		// This single saved score is expected to count as 1/7 indoor progress and to show as 123
		// on the first outdoor mode's screen.
		Saver.Set("mode7", 123);
		LoadReturningPlayer();
		Tap("MainPlay");
		Assert.Contains("text SuiteProgressIndoor: 1/7", Screen);
		Assert.Contains("text SuiteProgressSpace: 0/2", Screen);
		Tap("SuiteSpace", "BonusMapsBack");
		Assert.False(Shows("BonusMaps"));
		Tap("SuiteOutdoor", "PlayPractice");
		Assert.Contains("text ModesTitle: STOPLIGHT", Screen);
		Assert.Contains("text ModesHighScore: High Score: 123", Screen);
		Assert.DoesNotContain("ModesArrowLeft", Screen);
		Assert.Contains("button ModesPractice", Screen);
		Tap("ModesArrowRight");
		Assert.Contains("text ModesTitle: BALLOON", Screen);
		// Balloon is locked until rank 3 for this player, so the rank-3 badge shows and there is
		// no Practice button.
		Assert.Contains("text ModesLockRank: (3)", Screen);
		Assert.Same(Game.GetRankBadge(3), Game.ModesLockBadge.texture);
		Assert.DoesNotContain("ModesPractice", Screen);
		Tap("ModesArrowLeft", "ModesBack");
		Assert.True(Shows("Suite"));
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void ProfileShowsRankStatsAndFriendCode()
	{
		Saver.Set("totalWins", 12);
		Saver.Set("totalLosses", 4);
		Saver.Set("Makes", 30);
		Saver.Set("ShotsFired", 40);
		Saver.Set("friends", 2);
		Saver.Set("OutdoorGamesPlayed", 5);
		LoadReturningPlayer();
		Tap("TickerPlayer");
		Assert.Contains("text ProfileName: ALICE", Screen);
		Assert.Contains("text ProfileRank: PRIVATE (1)", Screen);
		// 12 wins over 4 losses gives 3.00, 30 makes out of 40 shots gives 75%, and the 2 saved
		// friends appear as 2.
		Assert.Contains("text ProfileStatValues: 29,691 / 12 / 4 / 3.00 / 75% / 2 / 1/6 / OUTDOOR", Screen);
		Assert.Matches(@"text FriendMyBoxCode: \w{6}\n", Screen);
		Assert.Contains("text FriendBonusValue: +20", Screen);
		Tap("ProfileBack");
		Assert.True(Shows("Main"));
	}

	[Fact]
	public void SettingsTogglesSaveAndTheLinksOpen()
	{
		LoadReturningPlayer();
		// The gyroscope is on by default; the settings taps turn it off and vibration and gamepad
		// aiming on, each saved at once.
		Assert.True(Gyro.UseGyro);
		Tap("MainSettings", "SettingsGyroscope", "SettingsVibration", "SettingsDecouple", "SettingsPrivacy");
		Assert.True(Saver.GetBoolean("GyroOff") && Saver.GetBoolean("Vibration") && Saver.GetBoolean("GamepadAiming"));
		Assert.Equal(1.5f, Saver.GetFloat("SwipeSensitivity"), 2);
		Assert.Contains("text SettingsDecoupleText: GAMEPAD AIMING", Screen);
		Assert.EndsWith("AppPrivacyPolicy.pdf", Host.OpenedURLs.Single());
		Tap("SettingsChangeName");
		Assert.Equal("ALICE", LoginName);
		Tap("LoginSubmit", "SettingsBack");
		Assert.True(Shows("Main"));
		// After the restart the saved toggles must still hold; then, on a device without a
		// gyroscope, tapping the setting leaves the gyroscope off.
		Restart();
		Assert.False(Gyro.UseGyro || !Guns.UseVibration);
		SystemInfo.supportsGyroscope = false;
		Tap("MainSettings", "SettingsGyroscope");
		Assert.False(Gyro.UseGyro);
	}

	[Fact]
	public void MoreAppsOpenTheirStoreLinksOrAreGreyed()
	{
		LoadReturningPlayer();
		Tap("MainMore");
		// MORE5 is greyed at 700,310 and tapping it opens nothing, so the single opened link is
		// the Google store link of MORE0.
		Assert.Contains("button MORE5 700,310 grey", Screen);
		Tap("MORE5", "MORE0");
		Assert.Equal(Menus.GenerateGoogleLink(App.MoreApps[0].BundleIDGoogle), Host.OpenedURLs.Single());
		Tap("MoreBack");
		Assert.True(Shows("Main") && !Shows("More"));
	}

	[Fact]
	public void BackKeyLeavesEachScreenQuitsARoundAndAsksToQuit()
	{
		LoadReturningPlayer();
		// Each pair is a main-menu button and the screen it opens; the back key must close that
		// screen and return to Main.
		foreach (var (button, screen) in new[] { ("MainGuns", "Weapons"), ("MainProfile", "Profile"), ("MainSettings", "Settings"), ("MainPlay", "Suite") })
		{
			Tap(button);
			Host.Back();
			Assert.False(Shows(screen), screen);
			Assert.True(Shows("Main"), screen);
		}
		Tap("MainPlay", "SuiteIndoor");
		Host.Back();
		Assert.True(Shows("Suite") && !Shows("Play"));
		Tap("SuiteIndoor", "PlayPractice");
		Host.Back();
		Assert.True(Shows("Suite") && !Shows("Modes"));
		Tap("SuiteIndoor", "PlayPractice", "ModesPractice");
		Host.Wait(5);
		// In a running round the back key quits it: GameMode returns to 0 and Main shows after the
		// 2-second wait.
		Host.Back();
		Host.Wait(2);
		Assert.Equal(0, Menus.GameMode);
		Assert.True(Shows("Main"));
		Host.Back();
		Assert.Contains("text PopupHeadText: QUIT", Screen);
		// PopupTwo2 is No on the quit popup and only closes it; PopupTwo1 is Yes and asks the
		// engine to quit.
		Tap("PopupTwo2");
		Assert.False(Shows("Popup") || Engine.QuitRequested);
		Host.Back();
		Tap("PopupTwo1");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void GamepadMovesTheHighlightConfirmsAndCancels()
	{
		Saver.Set("PlayerName", "ALICE");
		Host.Joystick("Gamepad");
		Host.Load();
		// Holds one stick axis full for 0.3 s and releases it; the asserts then find the newly lit
		// button at the coordinates given.
		void Stick(string axis, float value)
		{
			Host.JoystickAxis(axis, value);
			Host.Wait(0.3f);
			Host.JoystickAxis(axis, 0);
			Host.Wait(0.3f);
		}
		Stick("X Axis", 1);
		Assert.Contains("button MainGuns 170,414 lit", Screen);
		Stick("Y Axis", 1);
		Assert.Contains("button MainProfile 170,324 lit", Screen);
		// Button 0 confirms the lit button and Button 1 cancels, closing the screen in front.
		Host.JoystickButton("Button 0");
		Assert.True(Shows("Profile"));
		Host.JoystickButton("Button 1");
		Assert.True(Shows("Main") && !Shows("Profile"));
		Host.Back();
		// With the quit popup open from the back key, Button 1 dismisses it instead of quitting.
		Host.JoystickButton("Button 1");
		Assert.False(Shows("Popup"));
		// Nothing highlighted yet, and the Suite's Back lies under BonusMaps' own: cancel presses the front one.
		Restart();
		Tap("MainPlay", "SuiteSpace");
		Host.JoystickButton("Button 1");
		Assert.True(Shows("Suite") && !Shows("BonusMaps"));
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void PopupsShowTheirTextAndButtonsAndExitCloses()
	{
		LoadReturningPlayer();
		Menu.Popup1("Note", "This message is long enough to be broken", "Note");
		// The text is upper-cased and broken after LONG; the expected screen line shows that break
		// as " /  ".
		Assert.Contains("text PopupHeadText: NOTE\ntext PopupText: THIS MESSAGE IS LONG /  ENOUGH TO BE BROKEN\ntext Popup1Text: OK\n", Screen);
		Tap("Popup1");
		Assert.False(Shows("Popup"));
		// A word longer than a line stays whole.
		DoesNotFreeze(() => Menu.Popup1("Link", "See http://example.com/shooting/gallery/help today", "Note"));
		Assert.Contains("text PopupText: SEE /  HTTP://EXAMPLE.COM/SHOOTING/GALLERY/HELP TODAY\n", Screen);
		Tap("Popup1");
		Menu.PopupShare("Share", "Tell your friends", "Share");
		Assert.Contains("button PopupShareFacebook", Screen);
		Tap("PopupShareTwitter");
		// Popup with no button labels shows no Popup buttons, so only EXIT closes it.
		Menu.Popup("Plain", "No buttons");
		Assert.DoesNotContain("button Popup", Screen);
		Tap("EXIT");
		Assert.False(Shows("Popup"));
		Host.Back();
		Assert.Contains("text PopupTwo1Text: YES\ntext PopupTwo2Text: NO\n", Screen);
		Tap("EXIT", "MainPlay", "SuiteIndoor", "PlayCompete");
		Assert.Contains("text LoadingText: FINDING MATCH", Screen);
		Tap("EXIT");
		Assert.False(Shows("Loading"));
	}

	[Fact]
	public void ScreenSizeChangeLaysTheMenusOutAgain()
	{
		LoadReturningPlayer();
		// A text with a lone double quote (an inch mark) keeps it.
		Menu.Popup("Screen", "Now on a 10\" tablet");
		// The resize lays everything out again, and the lone quote must still be in the popup text
		// afterwards.
		DoesNotFreeze(() => Host.Resize(1024, 768));
		Assert.Contains("text PopupText: NOW ON A 10\" TABLET\n", Screen);
		Tap("EXIT");
		// Positions are reported in pixels of the current size: MainPlay at 512,437 on 1024x768,
		// and SettingsBack moves from 104,113 to 140,94 back at 960x640.
		Assert.Contains("button MainPlay 512,437", Screen);
		Tap("MainSettings");
		Assert.Contains("button SettingsBack 104,113", Screen);
		Host.Resize(960, 640);
		Assert.Contains("button SettingsBack 140,94", Screen);
		Tap("SettingsBack");
		Assert.True(Shows("Main"));
	}

	[Fact]
	public void FrameworkCallsDoWhatTheirCodeSays()
	{
		LoadReturningPlayer();
		Menu.MuteAudio(true);
		// Muting is saved, so after the restart the listener volume is still 0 until it is
		// unmuted.
		Restart();
		Assert.Equal(0, AudioListener.volume);
		Menu.MuteAudio(false);
		Assert.Equal(1, AudioListener.volume);

		Menu.RateApp();
		Assert.Contains("text PopupTwo1Text: RATE", Screen);
		Tap("PopupTwo1");
		Assert.Equal(Menus.GenerateGoogleLink(App.BundleID), Host.OpenedURLs.Single());

		// One unlock priced 50 against 80 currency: accepting the popup unlocks it and leaves 80 -
		// 50 = 30.
		App.Unlocks = new[] { new UnlockClass("Skin", 50) };
		Saver.Set("Currency", 80);
		Menus.UnlockTry("Skin");
		Assert.Contains("text PopupHeadText: UNLOCK", Screen);
		Tap("PopupTwo1");
		Assert.True(Menus.Unlocked("Skin"));
		Assert.Equal(30, Saver.GetInt("Currency"));

		// No game-services user is ever signed in, so a popup asking for game services shows
		// instead of the achievements.
		Menu.ShowAchievements();
		Assert.Contains("text PopupHeadText: GAME SERVICES REQUIRED", Screen);
		App.Achievements = new[] { new AchievementClass { ID = "Sharpshooter", Value = 25 } };
		Menu.PayOutAchievementValue = true;
		// Progress of 150 is saved capped at 100, and with payout on the achievement's Value of 25
		// is added: 30 + 25 = 55.
		Menu.Achievement("Sharpshooter", 150);
		Assert.Equal(100, Saver.GetFloat("Sharpshooter"));
		Assert.Equal(55, Saver.GetInt("Currency"));

		// A score only replaces a higher one's place when it beats it, so 42 stays after 7; text
		// that is not a number logs an error mentioning "not a float".
		Menu.PublishingHighScore("mode0+42");
		Menu.PublishingHighScore("mode0+7");
		Assert.Equal(42, Saver.GetInt("mode0"));
		Menu.PublishingHighScore("mode0+many");
		Assert.Contains(Host.NewErrors(), e => e.Contains("not a float"));
	}
}
