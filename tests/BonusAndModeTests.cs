using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Practice rounds of the outdoor modes 9-14 and the bonus modes 15-16, and the bonus rounds that MainPlay
/// starts after 3 and after 8 non-bonus games, played through the Host as a person plays them.</summary>
public class BonusAndModeTests : GameTest
{
	/// <summary>Opens the game for a named player who owns all levels and has chosen the sniper rifle (its shots go where
	/// aimed), and starts a practice round of the mode (9-16) from MainPlay through the suite and the Modes screen.</summary>
	void StartPractice(int mode)
	{
		Saver.Set("PlayerName", "TESTER");
		Saver.Set("AllLevels", true);
		Saver.Set("UnlockedGun5", true);
		Saver.Set("SelectedGun", 5);
		Host.Load();
		UnityEngine.Random.seed = mode;
		Assert.True(Host.Tap("MainPlay"));
		if (mode >= 15) Assert.True(Host.Tap("SuiteSpace"));
		else { Assert.True(Host.Tap("SuiteOutdoor")); Assert.True(Host.Tap("PlayPractice")); }
		for (int m = mode >= 15 ? 15 : 8; m < mode; m++) Assert.True(Host.Tap("ModesArrowRight"));
		Assert.True(Host.Tap("ModesPractice"));
		RoundBegins();
	}

	int goldBefore;

	/// <summary>Waits out the countdown of a round just started; the round's timer is running.</summary>
	void RoundBegins()
	{
		goldBefore = Saver.GetInt("Currency");
		Host.Wait(5);
		Assert.Contains("text ScoreTimer: 39.", Screen);
	}

	int Score => int.Parse(Game.ScoreValueYou.text);

	string Text(string name) => Screen.Split('\n').First(l => l.StartsWith("text " + name + ": ")).Substring(name.Length + 7);

	/// <summary>The listed targets (path and centre) whose path starts with the prefix, nearest the camera's side first.</summary>
	(string Path, Vector3 At)[] Targets(string prefix) =>
		Host.Targets().Split('\n').Where(l => l.StartsWith("target " + prefix)).Select(l => l.Split(' '))
			.Select(w => (w[1], Parse(w[5]))).OrderBy(t => Math.Abs(t.Item2.x - Camera.main.transform.position.x)).ToArray();

	static Vector3 Parse(string xyz)
	{
		float[] v = xyz.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		return new Vector3(v[0], v[1], v[2]);
	}

	/// <summary>A target on the camera's side of the suite's centre line, where your own target runs.</summary>
	static bool OnYourSide((string Path, Vector3 At) target) =>
		Mathf.Sign(target.At.x - Game.SuiteCenter) == Mathf.Sign(Camera.main.transform.position.x - Game.SuiteCenter);

	/// <summary>Aims at the centre of the first target that the prefix and the test pick (as listed at that moment) and
	/// fires, again after a pause, until the score changes or the shots run out; returns the points scored.</summary>
	int ShootAt(string prefix, Func<(string Path, Vector3 At), bool> pick = null, int shots = 10, float above = 0)
	{
		int before = Score;
		for (int i = 0; i < shots && Score == before; i++) Fire(prefix, pick, above);
		return Score - before;
	}

	/// <summary>One shot at the centre (or that far above it) of the first target that the prefix and the test pick,
	/// once the gun has ammo.</summary>
	void Fire(string prefix, Func<(string Path, Vector3 At), bool> pick = null, float above = 0)
	{
		if (Guns.AmmoRemaining == 0) Host.Wait(1.5f);
		Host.AimAt(Targets(prefix).First(pick ?? (t => true)).At + Vector3.up * above);
		Host.Touch(480, 320);
		Host.Wait(0.3f);
	}

	/// <summary>Empties the gun into the air and checks that it reloads.</summary>
	void EmptiesAndReloads()
	{
		Host.Aim(0, 80);
		while (Guns.AmmoRemaining > 0) Host.Touch(480, 320);
		Host.Wait(2.5f);
		Assert.Equal(Guns.AllGuns[5].MaxAmmo.ToString(), GameObject.Find("HUAmmo").GetComponent<TextMesh>().text);
	}

	/// <summary>Lets the round run out and checks the Game Over figures of a practice round: the score, 5 gold plus
	/// the gold bars hit, and the high score mark.</summary>
	void EndsAtTimeWith(int score, int gold = 5)
	{
		Host.Wait(45);
		Assert.Equal("0.00", Game.ScoreTimer.text);
		GameOverShows(score, gold);
	}

	/// <summary>The round's objective has ended it before its time: Game Over shows within a few seconds with 5 gold;
	/// returns the score it shows.</summary>
	int EndsEarly()
	{
		Host.Wait(3);
		Assert.Contains("text GameOverHeaderText: GAME OVER", Screen);
		Assert.NotEqual("0.00", Game.ScoreTimer.text);
		int score = int.Parse(Text("GameOverScoreYou"));
		GameOverShows(score, 5);
		return score;
	}

	void GameOverShows(int score, int gold)
	{
		Assert.Contains("text GameOverHeaderText: GAME OVER", Screen);
		Assert.Equal(score.ToString(), Text("GameOverScoreYou"));
		string[] xp = Text("GameOverStatValues").Split(" / ");
		Assert.Equal(("0", "0"), (xp[0], xp[1]));
		Assert.InRange(int.Parse(xp[2]), score > 0 ? 1 : 0, score > 0 ? 98 : 0);
		Assert.Equal("+" + gold, Text("GameOverFinalCurrency"));
		Assert.Equal((goldBefore + gold).ToString(), Text("TickerCurrencyText"));
		Assert.Equal(score > 0, Game.GameOverHighScore.enabled);
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void BalloonsDriftAndAPopScoresOneMoreThanItsTag()
	{
		StartPractice(9);
		var start = Targets("Balloon(Clone)/");
		Assert.Equal(8, start.Length);
		Host.Wait(1);
		Assert.NotEqual(start.Select(t => t.At), Targets("Balloon(Clone)/").Select(t => t.At));
		int points = ShootAt("Balloon(Clone)/");
		var popped = GameObject.Find("Balloon(Clone)").transform.Cast<Transform>().Single(b => !b.gameObject.activeSelf);
		Assert.Equal(1 + int.Parse(popped.tag), points);
		Assert.Equal(7, Targets("Balloon(Clone)/").Length);
		EmptiesAndReloads();
		EndsAtTimeWith(points);
	}

	[Fact]
	public void RaceHitsDriveYourCarOnAndTheFinishEndsTheRound()
	{
		StartPractice(10);
		Assert.Equal(2, Targets("Car(Clone)/Body").Length);
		Transform indicator = GameObject.Find("CarIndicator").transform;
		Func<(string Path, Vector3 At), bool> yours = t => Mathf.Abs(t.At.x - indicator.position.x) < 3;
		float[] start = Targets("Car(Clone)/Body").Select(t => t.At.z).ToArray();
		Assert.InRange(ShootAt("Car(Clone)/Body", yours), 1, 5);
		Host.Wait(1);
		Assert.True(Targets("Car(Clone)/Body").First(yours).At.z > start[0] + 3);
		Assert.Equal(start[1], Targets("Car(Clone)/Body").Last(t => !yours(t)).At.z, 1);
		for (int i = 0; i < 90 && !Game.GameOverMenu.activeSelf; i++) Fire("Car(Clone)/Body", yours);
		Assert.InRange(EndsEarly(), 200, 205);
	}

	[Fact]
	public void UfosFlyAndOnlyYoursScoresTwoUnderneath()
	{
		StartPractice(11);
		var start = Targets("UFO(Clone)/0");
		Assert.Equal(2, start.Length);
		Host.Wait(1);
		Assert.NotEqual(start[0].At, Targets("UFO(Clone)/0")[0].At);
		int hits = Saver.GetInt("Makes");
		Fire("UFO(Clone)/0", t => !OnYourSide(t));
		Assert.Equal(hits + 1, Saver.GetInt("Makes"));
		Assert.Equal(0, Score);
		Assert.Equal(2, ShootAt("UFO(Clone)/0", OnYourSide));
		EndsAtTimeWith(2);
	}

	[Fact]
	public void FireworksLightAtOneHitScoreTwoWhenLitAndAllLaunchedEndTheRound()
	{
		StartPractice(12);
		Assert.Equal(6, Targets("Fireworks(Clone)/Firework").Length);
		Assert.Equal(1, ShootAt("Fireworks(Clone)/Firework"));
		Transform lit = GameObject.Find("Fireworks(Clone)/L").transform;
		Assert.True(lit.Find("Fuse/Spark").gameObject.activeSelf);
		Assert.Equal(2, ShootAt("Fireworks(Clone)/L"));
		Host.Wait(3);
		Assert.True(lit.position.y >= 70);
		Assert.True(lit.Find("FW").gameObject.activeSelf);
		EndsAtTimeWith(3);
		// Retried, the round counts its own six fireworks: all launched, it ends.
		Assert.True(Host.Tap("GameOverRetry"));
		RoundBegins();
		for (int i = 0; i < 30 && Targets("Fireworks(Clone)/Firework").Length > 0; i++) Fire("Fireworks(Clone)/Firework");
		Host.Wait(3);
		Assert.Equal(Score, EndsEarly());
	}

	[Fact]
	public void TireRollsOnByHowHighItIsHitAndFiftyEndsTheRound()
	{
		StartPractice(13);
		Assert.Equal(4, Targets("Tire(Clone)/Tread").Length);
		float[] start = Targets("Tire(Clone)/Tread").Select(t => t.At.z).ToArray();
		Assert.InRange(ShootAt("Tire(Clone)/Tread", OnYourSide, above: 1.2f), 5, 9);
		Host.Wait(1);
		Assert.True(Targets("Tire(Clone)/Tread")[0].At.z > start[0] + 5);
		Assert.Equal(start[3], Targets("Tire(Clone)/Tread").Last().At.z, 1);
		Assert.InRange(ShootAt("Tire(Clone)/Tread", OnYourSide, above: -1.2f), -9, -1);
		for (int i = 0; i < 90 && !Game.GameOverMenu.activeSelf; i++) Fire("Tire(Clone)/Tread", OnYourSide, above: 1.2f);
		Assert.Equal(Score, EndsEarly());
	}

	[Fact]
	public void MolesScoreOneOnlyOnceTheyRiseFromTheGround()
	{
		StartPractice(14);
		Assert.Equal(7, Targets("Mole(Clone)").Length);
		Func<(string Path, Vector3 At), bool> up = t => t.At.y > Game.OutdoorGroundPosition(t.At.z) + 2;
		Assert.DoesNotContain(Targets("Mole(Clone)"), t => up(t));
		float[] ground = Game.InstantiatedTargets.Take(7).Select(m => m.transform.position.y).ToArray();
		Assert.Equal(0, ShootAt("Mole(Clone)", shots: 2));
		for (int i = 0; i < 50 && !Targets("Mole(Clone)").Any(up); i++) Host.Wait(0.1f);
		Assert.Equal(1, ShootAt("Mole(Clone)", up));
		// Every mole that a pop can draw (0, 1, 2, 3 and 5) is up: the next pop waits and the round runs on.
		foreach (int mole in new[] { 0, 1, 2, 3, 5 })
		{
			Transform raised = Game.InstantiatedTargets[mole].transform;
			raised.position = new Vector3(raised.position.x, ground[mole] + 5.1f, raised.position.z);
		}
		DoesNotFreeze(() => Host.Wait(5));
		EndsAtTimeWith(1);
	}

	[Fact]
	public void SlotReelsStopOneHitEachAndPayGoldBarsByTheirSymbols()
	{
		StartPractice(15);
		const string machine = "Bonus/SlotParent/SlotMachine/SlotMachineBody";
		Assert.Single(Targets(machine));
		Transform reels = GameObject.Find("SlotMachine").transform;
		// A reel shows symbol n when turned n sixths of a turn about x.
		float Symbol(int reel)
		{
			Vector3 up = reels.Find("Reel" + reel).localRotation * Vector3.up;
			return (Mathf.Atan2(up.z, up.y) * Mathf.Rad2Deg + 360) % 360 / 60;
		}
		Fire(machine);
		float spinning = Symbol(2);
		Host.Frames(2);
		Assert.NotEqual(spinning, Symbol(2));
		for (int i = 0; i < 3; i++) Fire(machine);
		int[] symbols = Enumerable.Range(0, 3).Select(r => Mathf.RoundToInt(Symbol(r)) % 6).ToArray();
		int kinds = symbols.Distinct().Count();
		int payout = kinds == 1 ? (symbols[0] == 0 ? 20 : 10) : kinds == 2 ? 4 : 1;
		Host.Wait(0.3f * payout);
		Assert.Equal(payout, Targets("GoldBar").Length);
		Assert.Equal(0, Score);
		Assert.Equal(1, ShootAt("GoldBar"));
		EndsAtTimeWith(1, gold: 6);
		Assert.DoesNotContain("GameOverRetry", Screen);
	}

	[Fact]
	public void OystersOpenWhenHitAndTheirGoldBarsScore()
	{
		StartPractice(16);
		Assert.Equal(5, Targets("Bonus/Oysters/Oyster/Bottom").Length);
		Fire("Bonus/Oysters/Oyster/Bottom");
		Transform opened = GameObject.Find("Bonus/Oysters/H").transform;
		Host.Wait(1);
		Assert.InRange(opened.Find("Top").localEulerAngles.x, 75, 85);
		Assert.Equal(0, Score);
		Assert.Equal(1, ShootAt("Bonus/Oysters/H/GoldBar"));
		Host.Wait(7);
		Assert.Equal("Oyster", opened.name);
		EndsAtTimeWith(1, gold: 6);
	}

	/// <summary>Plays practice rounds of Ceramic (retried after the first) until the given number has ended.</summary>
	void PlayCeramic(int rounds)
	{
		Assert.True(Host.Tap("MainPlay"));
		Assert.True(Host.Tap("SuiteIndoor"));
		Assert.True(Host.Tap("PlayPractice"));
		Assert.True(Host.Tap("ModesPractice"));
		for (int i = 0; i < rounds; i++)
		{
			if (i > 0) Assert.True(Host.Tap("GameOverRetry"));
			Host.Wait(46);
			Assert.Contains("text GameOverHeaderText: GAME OVER", Screen);
		}
		Assert.True(Host.Tap("GameOverQuit"));
		Host.Wait(3);
	}

	[Fact]
	public void AfterThreeGamesTheMenuOffersABonusAndMainPlayStartsTheSlotRound()
	{
		Saver.Set("PlayerName", "TESTER");
		Host.Load();
		Assert.False(Game.MainBonus.enabled);
		PlayCeramic(2);
		Assert.False(Game.MainBonus.enabled);
		Assert.DoesNotContain("PopupHeadText", Screen);
		PlayCeramic(1);
		Assert.True(Game.MainBonus.enabled);
		Assert.Contains("text PopupHeadText: " + Loc.L("BonusMatch").ToUpper(), Screen);
		Assert.True(Host.Tap("EXIT"));
		Assert.True(Host.Tap("MainPlay"));
		Host.Wait(5);
		Assert.Single(Targets("Bonus/SlotParent/SlotMachine/SlotMachineBody"));
		Host.Wait(41);
		Assert.Contains("text GameOverHeaderText: GAME OVER", Screen);
		Assert.DoesNotContain("GameOverRetry", Screen);
		Assert.True(Host.Tap("GameOverQuit"));
		Host.Wait(3);
		Assert.False(Game.MainBonus.enabled);
		Assert.DoesNotContain("PopupHeadText", Screen);
		Assert.True(Host.Tap("MainPlay"));
		Assert.Contains("button SuiteIndoor", Screen);
	}

	[Fact]
	public void EightGamesAfterTheFirstBonusMainPlayStartsTheOysterRound()
	{
		Saver.Set("PlayerName", "TESTER");
		Saver.Set("EarlyBonus", true);
		Saver.Set("NonBonusGames", 6);
		Host.Load();
		PlayCeramic(1);
		Assert.False(Game.MainBonus.enabled);
		PlayCeramic(1);
		Assert.True(Game.MainBonus.enabled);
		Assert.True(Host.Tap("EXIT"));
		Assert.True(Host.Tap("MainPlay"));
		Host.Wait(5);
		Assert.Equal(5, Targets("Bonus/Oysters/Oyster/Bottom").Length);
	}
}
