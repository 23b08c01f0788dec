using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test: the game's statics back to their first values, its own PlayerPrefs file,
/// and the Host that the start program uses to pass input and read the screen.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly Host Host = new Host();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	static readonly (FieldInfo Field, object Value)[] firstValues =
		new[] { typeof(Game), typeof(Billing) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
			.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToArray();

	/// <summary>A copy of the game's own data (arrays and plain game classes such as LeaderboardClass).</summary>
	static object Copy(object value)
	{
		if (value is System.Array array)
		{
			var copy = (System.Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(copy.GetValue(i)), i);
			return copy;
		}
		return value != null && value.GetType().Assembly == typeof(Game).Assembly && !(value is UnityEngine.Object) && !(value is Delegate) ? clone.Invoke(value, null) : value;
	}

	protected GameTest()
	{
		foreach (var (field, value) in firstValues) field.SetValue(null, Copy(value));
		PlayerPrefs.FilePath = prefs;
	}

	public void Dispose() => File.Delete(prefs);

	protected static Game Game => Game.Menu.GetComponent<Game>();
	protected static Menus Menu => Menus.Menu;
	protected string Screen => Host.Screen();
	protected bool Shows(string name) => GameObject.Find(name) != null;
}
