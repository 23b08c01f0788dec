// The host that stands in for the engine's player: it reads a person's input as commands from standard input, one
// a line, passes each to the game through Host (frames run in real time) and prints the screen after it, with any
// new errors. It decides no game logic.
//   tap NAME | touch X Y | drag X1 Y1 X2 Y2 | back | aim YAW PITCH | aim TARGET | wait SECONDS | frames N
//   joy NAME... (connect; "joy" alone disconnects) | joy axis AXIS VALUE | joy button BUTTON | resize W H
//   restart (launch the game again, e.g. after connecting a gamepad) | targets | urls | log | quit
using System;
using System.Globalization;
using System.Linq;

static class Program
{
	static void Main()
	{
		var host = new Host { RealTime = true };
		host.Load();
		Show(host);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			string rest = string.Join(" ", words.Skip(1));
			float N(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
			try
			{
				switch (words[0])
				{
					case "quit": return;
					case "restart": host.Load(); break;
					case "tap": if (!host.Tap(rest)) Console.WriteLine("no button " + rest + " is showing"); break;
					case "touch": host.Touch(N(1), N(2)); break;
					case "drag": host.Drag(N(1), N(2), N(3), N(4)); break;
					case "back": host.Back(); break;
					case "aim":
						if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _)) host.Aim(N(1), N(2));
						else if (!host.AimAt(rest)) Console.WriteLine("no target " + rest);
						break;
					case "wait": host.Wait(N(1)); break;
					case "frames": host.Frames((int)N(1)); break;
					case "resize": host.Resize((int)N(1), (int)N(2)); break;
					case "joy":
						if (words.Length > 2 && words[1] == "axis") host.JoystickAxis(string.Join(" ", words.Skip(2).SkipLast(1)), N(words.Length - 1));
						else if (words.Length > 2 && words[1] == "button") host.JoystickButton(string.Join(" ", words.Skip(2)));
						else host.Joystick(words.Skip(1).ToArray());
						break;
					case "targets": Console.Write(host.Targets()); Console.WriteLine(); continue;
					case "urls": foreach (var url in host.OpenedURLs) Console.WriteLine(url); Console.WriteLine(); continue;
					case "log": foreach (var entry in UnityEngine.Engine.Log) Console.WriteLine(entry); Console.WriteLine(); continue;
					default: Console.WriteLine("unknown command: " + line); continue;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("cannot read: " + line); continue; }
			if (UnityEngine.Engine.QuitRequested) { Console.WriteLine("the game quit"); return; }
			Show(host);
		}
	}

	static void Show(Host host)
	{
		foreach (var error in host.NewErrors()) Console.WriteLine(error);
		Console.Write(host.Screen());
		Console.WriteLine();
	}
}
