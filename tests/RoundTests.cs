/*
 * Plays practice rounds of the eight target modes, then the game-over, rank-up, pause and weapons
 * screens, through taps, device aim and screen touches, checking the scores and texts they
 * produce. The constructor seeds Unity's random generator. LoadPlayer writes the saved profile and
 * loads the game. StartPractice walks the menus and returns once the timer has left 40:00. Shoot
 * aims at a world point, touches the screen and returns the change in the shown score, so each
 * scoring rule is read as a difference. WaitFor steps frames until a condition yields a
 * non-default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5 (practice rounds of modes 1-8), 6 (game over), 7 (rank up), 12 (weapons) and 21 (pause), played
/// as a returning player taps, aims the device and touches the screen.</summary>
public class RoundTests : GameTest
{
	// The same choices on every run (the round's seed, the gun's spread, the performance XP).
	public RoundTests() => UnityEngine.Random.seed = 11;

	/// <summary>A named player (so no tutorial) opens the game. The marksman owns every map and a fully upgraded
	/// Sniper Rifle, whose shots land where they are aimed.</summary>
	void LoadPlayer(int gold = 0, bool marksman = true)
	{
		Saver.Set("PlayerName", "TESTER");
		Saver.Set("Currency", gold);
		if (marksman)
		{
			Saver.Set("AllLevels", true);
			Saver.Set("UnlockedGun5", true);
			Saver.Set("SelectedGun", 5);
			// Level 7 in each of the three stats of gun 5, the gun chosen above.
			for (int stat = 0; stat < 3; stat++) Saver.Set("GunUpgrades5," + stat, 7);
		}
		// The saved values are written before Host.Load, so the game starts with them.
		Host.Load();
	}

	/// <summary>Main menu → suite → Practice → the mode (arrows) → Practice, holding the device straight; returns
	/// once the countdown is over and the timer runs.</summary>
	void StartPractice(int mode, string title)
	{
		Host.Aim(0, 0);
		// Modes 1 to 7 are in the indoor suite and mode 8 in the outdoor one.
		Tap("MainPlay", mode <= 7 ? "SuiteIndoor" : "SuiteOutdoor", "PlayPractice");
		// Taps right once for each step from the suite's first mode: mode 4 taps 3 times from 1,
		// mode 8 taps none.
		for (int i = mode <= 7 ? 1 : 8; i < mode; i++) Tap("ModesArrowRight");
		Assert.Contains("text ModesTitle: " + title, Screen);
		Tap("ModesPractice");
		// When Countdown3 appears the timer still reads 40:00 and the low beep has played.
		WaitFor(() => GameObject.Find("Countdown3"), 3);
		Assert.Contains("text ScoreTimer: 40:00", Screen);
		Assert.Contains("BeepLow", Engine.Sounds);
		// A timer at 39.x means the round is running.
		WaitFor(() => Game.ScoreTimer.text.StartsWith("39."), 4);
		Assert.Contains("button Pause", Screen);
	}

	int Score => int.Parse(Game.ScoreValueYou.text);

	static Vector3 Centre(Component target) => Host.Centre(target.gameObject);

	void Fire() => Host.Touch(480, 320);

	/// <summary>Aims at the point, touches the screen and returns the points scored.</summary>
	int Shoot(Vector3 point)
	{
		int before = Score;
		Host.AimAt(point);
		Fire();
		// A difference, so negative scores such as the stoplight's red come out as -1.
		return Score - before;
	}

	int Shoot(Component target) => Shoot(Centre(target));

	T WaitFor<T>(Func<T> found, float seconds = 45)
	{
		// Steps one frame after each failed check; a result counts only if it is a T other than
		// default, so false, null and 0 all mean keep waiting.
		for (int i = 0; i < seconds / Engine.FrameTime; i++, Host.Step()) if (found() is T t && !t.Equals(default(T))) return t;
		throw new Exception("not seen in " + seconds + " s\n" + Screen);
	}

	void WaitForGameOver() => WaitFor(() => Game.GameOverMenu.activeInHierarchy);

	static Transform[] Children(GameObject parent) => parent.transform.Cast<Transform>().ToArray();

	/// <summary>Of the targets at both sides, the one in front of the player's own stand.</summary>
	static GameObject Own(IEnumerable<GameObject> targets) => targets.OrderBy(t => Mathf.Abs(t.transform.position.x - Camera.main.transform.position.x)).First();

	[Theory]
	[InlineData(1, "CERAMIC")]
	[InlineData(2, "DICE")]
	[InlineData(3, "CRAFTER")]
	[InlineData(4, "SILHOUETTE")]
	[InlineData(5, "BULBS")]
	[InlineData(6, "ANVIL")]
	[InlineData(7, "ROBOT")]
	[InlineData(8, "STOPLIGHT")]
	public void PracticeRoundScoresByTheModesRule(int mode, string title)
	{
		LoadPlayer();
		StartPractice(mode, title);
		// Except in mode 3, whose blocks only drop in later, the target list already has layered
		// entries.
		if (mode != 3) Assert.Contains(" layer ", Host.Targets());
		GameObject[] targets = Game.InstantiatedTargets;
		if (mode == 1)
		{
			// Plates score their number and shatter; the last plate ends the round at once.
			foreach (var plate in Children(targets[0]))
			{
				Assert.Equal(int.Parse(plate.name), Shoot(plate));
				Assert.False(plate.gameObject.activeSelf);
			}
			// 16 is the sum of the plate numbers scored above.
			Assert.Equal(16, Score);
			Assert.Contains(Engine.Objects, o => o.name == "PlateShatter(Clone)");
		}
		else if (mode == 2)
		{
			// A die face scores its number and knocks the die upward.
			foreach (var die in Children(targets[0]))
			{
				// The face nearest the camera is the one facing the player.
				var face = Children(die.gameObject).OrderBy(f => Vector3.Distance(Centre(f), Camera.main.transform.position)).First();
				Assert.Equal(int.Parse(face.name), Shoot(face));
				Assert.True(die.rigidbody.velocity.y > 0);
			}
		}
		else if (mode == 3)
		{
			// Blocks drop from the spouts: wood 1, steel 3, gold 9; a hit breaks the block.
			var block = WaitFor(() => Engine.Objects.FirstOrDefault(o => o.name.StartsWith("GC")), 8);
			float height = block.transform.position.y;
			Host.Step();
			// One frame later the block is lower, so it is falling.
			Assert.True(block.transform.position.y < height);
			// GC0 scores 1, GC1 scores 3, and any other name 9.
			Assert.Equal(block.name == "GC0" ? 1 : block.name == "GC1" ? 3 : 9, Shoot(block.transform));
			// Unity's overloaded == makes a destroyed object compare equal to null.
			Assert.True(block == null);
		}
		else if (mode == 4)
		{
			// Silhouettes travel in depth; the middle ring scores 3, the head 8.
			var target = Own(targets.Take(2)).transform;
			float depth = target.position.z;
			Host.Frames(2);
			// Over two frames the silhouette's depth has changed.
			Assert.NotEqual(depth, target.position.z);
			Assert.Equal(3, Shoot(target.position));
			// 1.61 units above the centre is the head.
			Assert.Equal(8, Shoot(target.position + new Vector3(0, 1.61f, 0)));
		}
		else if (mode == 5)
		{
			// A lit bulb scores its number + 1 and goes dark; a dark bulb scores nothing.
			var bulb = Children(targets[0]).First(b => b.name == "3");
			Assert.True(bulb.Find("Flare").gameObject.activeSelf);
			Assert.Equal(4, Shoot(bulb.Find("Glass")));
			Assert.False(bulb.Find("Flare").gameObject.activeSelf);
			Assert.Equal(0, Shoot(bulb.Find("Glass")));
		}
		else if (mode == 6)
		{
			// Your anvil's body scores 1 and swings; a chain link scores 3 until its sixth hit breaks it for 15;
			// the opponent's anvil scores nothing for you.
			var anvil = targets[0];
			Assert.Equal(1, Shoot(anvil.transform.Find("Body")));
			Assert.True(anvil.rigidbody.velocity.z > 0);
			// The last child of the chain named "0" is the link under fire.
			var link = Children(anvil.transform.Find("0").gameObject).Last();
			// Five hits at 3 points each; the sixth then scores 15.
			for (int hit = 1; hit < 6; hit++) Assert.Equal(3, Shoot(link));
			Assert.Equal(15, Shoot(link));
			Assert.True(link == null);
			// targets[1] is the opponent's anvil.
			Assert.Equal(0, Shoot(targets[1].transform.Find("Body")));
		}
		else if (mode == 7)
		{
			// Robots drop from the spouts and land; the body scores 3, the head 5, the hit that disables one 10.
			Host.Wait(1.5f);
			var robot = Own(targets.Take(2)).transform;
			// Landed height is checked to two decimal places.
			Assert.Equal(-5.3f, robot.position.y, 2);
			Assert.True(robot.position.z < 57);
			Assert.Equal(3, Shoot(robot.Find("3")));
			Assert.Equal(5, Shoot(robot.Find("5")));
			// The second head hit disables the robot for 10.
			Assert.Equal(10, Shoot(robot.Find("5")));
			float x = robot.position.x;
			Host.Wait(2);
			// Two seconds later its x has changed.
			Assert.NotEqual(x, robot.position.x);
		}
		else
		{
			// The sign scores 1 on green (2 with the walk light), -1 on red.
			var stoplight = targets[0].transform;
			GameObject green = stoplight.Find("Green").gameObject, red = stoplight.Find("Red").gameObject;
			Host.AimAt(Centre(stoplight.Find("Sign")));
			// Waiting for green to go off and then on again fires at the start of a fresh green
			// phase.
			WaitFor(() => !green.activeSelf);
			WaitFor(() => green.activeSelf);
			int before = Score;
			Fire();
			Assert.Equal(stoplight.Find("GreenWalk").gameObject.activeSelf ? 2 : 1, Score - before);
			// The same off-then-on wait catches the start of a red phase.
			WaitFor(() => !red.activeSelf);
			WaitFor(() => red.activeSelf);
			before = Score;
			Fire();
			Assert.Equal(-1, Score - before);
		}
		int score = Score;
		WaitForGameOver();
		// Clearing every plate ends mode 1 before the timer runs out; the other modes run to 0.00.
		if (mode == 1) Assert.NotEqual("0.00", Game.ScoreTimer.text);
		else Assert.Equal("0.00", Game.ScoreTimer.text);
		Host.Wait(1);
		Assert.Contains("text GameOverHeaderText: GAME OVER", Screen);
		// The trailing newline, with \r removed, makes the score match whole, so 16 cannot match
		// 160.
		Assert.Contains("text GameOverScoreYou: " + score + "\n", Screen.Replace("\r", ""));
		Assert.Contains("text GameOverFinalCurrency: +5", Screen);
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void PistolRunsDryThenReloadsAndRefusesToFireMeanwhile()
	{
		LoadPlayer(marksman: false);
		StartPractice(1, "CERAMIC");
		Host.Aim(0, 40);
		Assert.Equal("8", Game.HUAmmo.text);
		// Eight touches empty the pistol's 8 rounds, and the saved ShotsFired counts each of them.
		for (int shot = 0; shot < 8; shot++) Fire();
		Assert.Equal("0", Game.HUAmmo.text);
		Assert.Equal(8, Saver.GetInt("ShotsFired"));
		// A ninth touch on an empty clip fires nothing. The clip is still empty 1.8 s later and
		// full at 2.3 s.
		Fire();
		Host.Wait(1.8f);
		Assert.Equal(8, Saver.GetInt("ShotsFired"));
		Assert.Equal("0", Game.HUAmmo.text);
		Host.Wait(0.5f);
		Assert.Equal("8", Game.HUAmmo.text);
		Fire();
		Assert.Equal("7", Game.HUAmmo.text);
	}

	[Fact]
	public void GameOverCountsUpGoldAndXPMarksAHighScoreAndRetriesQuitsAndShares()
	{
		// A saved best of 2: the score of 1 below does not beat it, the later 16 does.
		Saver.Set("mode0", 2);
		LoadPlayer(gold: 20);
		// Level 12: two rounds' XP reach no level that unlocks a mode.
		int start = Menu.TotalExperienceAtLevel(12), needed = Menu.ExperienceForCompletingLevel(12);
		// Adding exactly the total XP for level 12 puts the player at the start of that level.
		Menu.AddExperience(start);
		StartPractice(1, "CERAMIC");
		var plates = Children(Game.InstantiatedTargets[0]);
		Assert.Equal(1, Shoot(plates.First(p => p.name == "1")));
		WaitForGameOver();
		var ticker = new List<string>();
		for (int frame = 0; frame < 6; frame++, Host.Step()) ticker.Add(Game.TickerCurrencyText.text);
		// Gold counts up one per frame from 20 to 25, the 5 paid for the round, and then holds.
		Assert.Equal(new[] { "21", "22", "23", "24", "25", "25" }, ticker);
		Host.Wait(2);
		int xp = Menu.Experience() - start;
		Assert.InRange(xp, 1, 98);
		string[] shown = {
			"text GameOverHeaderText: GAME OVER", "text GameOverScoreYou: 1", "text GameOverStatValues: 0 / 0 / " + xp,
			"text GameOverFinalCurrency: +5", "text TickerCurrencyText: 25", "text GameOverRank: (12)",
			"text GameOverRankProgress: " + xp + " / " + needed + " XP", "text GameOverRankTitlePrevious: SERGEANT MAJOR", "text GameOverRankTitleNext: ENSIGN" };
		foreach (var text in shown) Assert.Contains(text + "\n", Screen.Replace("\r", ""));
		Assert.Equal(25, Saver.GetInt("Currency"));
		Assert.Equal("Badge12@2x", Game.GameOverBadgePrevious.texture.name);
		Assert.Equal("Badge13@2x", Game.GameOverBadgeNext.texture.name);
		// The fill is the level's XP fraction times 234.5 times 2; half of the needed XP gives
		// 234.5.
		Assert.Equal(xp * 1f / needed * 234.5f * 2, Game.GameOverFill.pixelInset.width, 2);
		// No high score, as 1 does not beat the saved 2.
		Assert.False(Game.GameOverHighScore.enabled);

		Tap("GameOverShare");
		Assert.StartsWith("http://twitter.com/intent/tweet?text=I+scored+1+on+Ceramic+", Host.OpenedURLs.Last());

		// Retry: the same mode with a new seed; clearing every plate ends it early, a new high score.
		int seed = Menus.RandomSeed;
		Host.Aim(0, 0);
		Tap("GameOverRetry");
		WaitFor(() => Game.ScoreTimer.text.StartsWith("39."), 6);
		// Retry draws a new seed.
		Assert.NotEqual(seed, Menus.RandomSeed);
		Assert.Equal(-1, Menus.GameMode);
		foreach (var plate in Children(Game.InstantiatedTargets[0])) Shoot(plate);
		WaitForGameOver();
		Assert.NotEqual("0.00", Game.ScoreTimer.text);
		Host.Wait(1);
		Assert.Contains("text GameOverScoreYou: 16", Screen);
		Assert.True(Game.GameOverHighScore.enabled);
		// Sixteen beats the saved 2 and replaces it.
		Assert.Equal(16, Saver.GetInt("mode0"));

		Tap("GameOverQuit");
		Host.Wait(3);
		// Quitting sets the game mode back to 0 and shows the main menu.
		Assert.Equal(0, Menus.GameMode);
		Assert.Contains("button MainPlay", Screen);
		Assert.DoesNotContain("GameOver", Screen);
	}

	[Fact]
	public void ReachingTheLevelOfAModeShowsRankedUpWithTheNewMap()
	{
		LoadPlayer(marksman: false);
		// One XP short of level 2.
		Menu.AddExperience(Menu.ExperienceForCompletingLevel(1) - 1);
		Tap("MainPlay", "SuiteIndoor", "PlayPractice", "ModesArrowRight");
		// Dice is still locked and shows the rank that unlocks it.
		Assert.Contains("text ModesLockRank: (2)", Screen);
		Tap("ModesBack", "SuiteBack");
		StartPractice(1, "CERAMIC");
		foreach (var plate in Children(Game.InstantiatedTargets[0])) Shoot(plate);
		WaitForGameOver();
		Host.Wait(2);
		// The cleared round's XP crosses into level 2, which unlocks Dice.
		Assert.Equal(2, Menu.Level());
		Assert.Contains("text RankedUpRank: PVT FIRST CLASS (2)", Screen);
		Assert.Contains("text RankedUpUnlock: NEW MAP: Dice", Screen);
		Assert.Equal("Badge2@2x", Game.RankedUpBadge.texture.name);
		Tap("EXIT");
		Assert.DoesNotContain("RankedUp", Screen);
		Tap("GameOverQuit");
		Host.Wait(3);
		Tap("MainPlay", "SuiteIndoor", "PlayPractice", "ModesArrowRight");
		Assert.Contains("text ModesTitle: DICE", Screen);
		Assert.Contains("button ModesPractice", Screen);
	}

	[Fact]
	public void PauseAsksThenResumesOrQuitsToTheMenu()
	{
		LoadPlayer();
		StartPractice(1, "CERAMIC");
		Tap("Pause");
		Assert.Contains("text PopupHeadText: PAUSED", Screen);
		Assert.Contains("text PopupTwo1Text: QUIT", Screen);
		Assert.Contains("text PopupTwo2Text: RESUME", Screen);
		Tap("PopupTwo2");
		Assert.DoesNotContain("Popup", Screen);
		// Plate 1 still scores after resuming, so play continued.
		Assert.Equal(1, Shoot(Children(Game.InstantiatedTargets[0]).First(p => p.name == "1")));
		Tap("Pause", "PopupTwo1");
		// Waiting 45 s, longer than the 40 s round, shows no game over follows the quit and no
		// gold was paid.
		Host.Wait(45);
		Assert.Equal(0, Menus.GameMode);
		Assert.Contains("button MainPlay", Screen);
		Assert.False(Game.GameOverMenu.activeInHierarchy);
		Assert.Equal(0, Saver.GetInt("Currency"));
	}

	[Fact]
	public void WeaponsScreenBrowsesHelpsUnlocksAndTheChosenGunIsFired()
	{
		LoadPlayer(gold: 50, marksman: false);
		Tap("MainGuns");
		foreach (var text in new[] { "WeaponsName: Pistol", "WeaponsAmmo: 8 x", "WeaponsUpgradeStat0: 80", "WeaponsUpgradeStat1: 120", "WeaponsUpgradeStat2: 100" })
			Assert.Contains("text " + text, Screen);
		Assert.DoesNotContain("WeaponsArrowLeft", Screen);
		string[] help = { "ACCURACY", "RECOIL", "RELOAD SPEED" };
		GUITexture[] images = { Game.StatHelpAccuracy, Game.StatHelpRecoil, Game.StatHelpReloadSpeed };
		for (int stat = 0; stat < 3; stat++)
		{
			Tap("WeaponsHelp" + stat);
			Assert.Contains("text StatHelpHeaderText: " + help[stat], Screen);
			// Only the image for the tapped stat is enabled.
			for (int image = 0; image < 3; image++) Assert.Equal(image == stat, images[image].enabled);
			Tap("EXIT");
			Assert.DoesNotContain("StatHelp", Screen);
		}
		Tap("WeaponsArrowRight");
		Assert.Contains("text WeaponsName: Revolver", Screen);
		Assert.Contains("text WeaponsAmmo: 6 x", Screen);
		Assert.Contains("text WeaponsUnlockCost: 40", Screen);
		Assert.DoesNotContain("WeaponsUpgradeButton", Screen);
		Tap("WeaponsUnlock");
		// 50 gold minus the revolver's 40 leaves 10.
		Assert.Contains("text TickerCurrencyText: 10", Screen);
		Assert.Contains("button WeaponsUpgradeButton0", Screen);
		Assert.DoesNotContain("WeaponsUnlock", Screen);
		Tap("WeaponsArrowRight");
		Assert.Contains("text WeaponsName: Carbine", Screen);
		Tap("WeaponsBack");

		// The last unlocked gun shown stays chosen: its ammo, its sound.
		StartPractice(1, "CERAMIC");
		// The revolver's clip holds 6 rounds.
		Assert.Equal("6", Game.HUAmmo.text);
		Fire();
		Assert.Equal("5", Game.HUAmmo.text);
		Assert.Equal("FireRevolver", Engine.Sounds.Last(s => s.StartsWith("Fire")));
	}

	[Fact]
	public void UnlockingWithTooLittleGoldSaysNotEnoughAndSpendsNothing()
	{
		// One gold short of the revolver's 40.
		LoadPlayer(gold: 39, marksman: false);
		Tap("MainGuns", "WeaponsArrowRight", "WeaponsUnlock");
		Assert.Contains("text PopupHeadText: NOT ENOUGH GOLD", Screen);
		Tap("EXIT");
		Assert.Contains("text TickerCurrencyText: 39", Screen);
		Assert.Contains("button WeaponsUnlock", Screen);
		// Gun 1's unlock flag stays false.
		Assert.False(Saver.GetBoolean("UnlockedGun1"));
	}

	[Fact]
	public void UpgradesSpendGoldAndRaiseTheStatUpToTheLastLevel()
	{
		// The seven upgrade costs sum to 163, exactly enough for all of them.
		LoadPlayer(gold: 2 + 3 + 8 + 12 + 20 + 38 + 80, marksman: false);
		Tap("MainGuns");
		int[] costs = { 2, 3, 8, 12, 20, 38, 80 };
		int gold = costs.Sum();
		for (int level = 0; level < costs.Length; level++)
		{
			Assert.Contains("text WeaponsUpgradeCost0: " + costs[level] + "\n", Screen.Replace("\r", ""));
			Tap("WeaponsUpgradeButton0");
			gold -= costs[level];
			Assert.Contains("text TickerCurrencyText: " + gold + "\n", Screen.Replace("\r", ""));
			// Stat 0 starts at 80 and each level adds 10: 90 after the first purchase, 150 after
			// the seventh.
			Assert.Contains("text WeaponsUpgradeStat0: " + (90 + 10 * level) + "\n", Screen.Replace("\r", ""));
		}
		// After the seventh level neither the button nor the cost for stat 0 is shown.
		Assert.DoesNotContain("WeaponsUpgradeButton0", Screen);
		Assert.DoesNotContain("WeaponsUpgradeCost0", Screen);
		Assert.Contains("button WeaponsUpgradeButton1", Screen);
		Assert.Equal(7, Saver.GetInt("GunUpgrades0,0"));
	}
}
