using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test: its own PlayerPrefs file, a billing account that owns nothing, and the Host that the start program uses to pass input and read the screen.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly Host Host = new Host();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	protected GameTest()
	{
		PlayerPrefs.FilePath = prefs;
		Billing.Paid = false;
		typeof(Billing).GetField("Owned", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new string[0]);
	}

	/// <summary>Quits and opens the game again on the same saved data, as a person reopening the app.</summary>
	protected void Restart() => Host.Load();

	public void Dispose()
	{
		File.Delete(prefs);
		CultureInfo.CurrentCulture = culture;
	}

	protected static Game Game => Game.Menu.GetComponent<Game>();
	protected static Menus Menu => Menus.Menu;
	protected string Screen => Host.Screen();
	/// <summary>A player who has a name (so no tutorial) opens the game.</summary>
	protected void LoadReturningPlayer()
	{
		Saver.Set("PlayerName", "ALICE");
		Host.Load();
	}

	/// <summary>Taps each button in turn; fails when one is not showing.</summary>
	protected void Tap(params string[] buttons)
	{
		foreach (var button in buttons) Assert.True(Host.Tap(button), button + " is not showing\n" + Screen);
	}

	protected bool Shows(string name) => GameObject.Find(name) != null;

	/// <summary>Fails when the game does not come back from the action within a minute (it froze).</summary>
	protected static void DoesNotFreeze(Action action) => Assert.True(Task.Run(action).Wait(TimeSpan.FromMinutes(1)), "the game froze");
}
