/*
 * Runs the hazard-hunt scene from text commands. Main registers and loads the scene, then splits
 * each input line into a command word and the rest. Run turns that pair into Host calls that move
 * the mouse, press the button or a key, advance time, or print the recorded draws. Blank lines are
 * skipped, and a bad argument prints a message instead of acting.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the host's part for the hazard hunt: loads the scene, then reads one command a line
/// from standard input until it ends (see README.md).
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.AddScene("HazardHunt", HazardHunt.Build);
		Host.LoadScene("HazardHunt");
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Splitting into at most two parts keeps a name with spaces whole, so "point Socket
			// danger" gives the command "point" and the argument "Socket danger".
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
				Run(words[0], words.Length > 1 ? words[1].Trim() : "");
		}
	}

	static void Run(string command, string argument)
	{
		KeyCode key;
		float seconds;
		switch (command) {
		case "mouse":
			string[] xy = argument.Split(' ');
			float x, y;
			if (xy.Length == 2 && Number(xy[0], out x) && Number(xy[1], out y))
				Host.Mouse(x, y);
			else
				Console.WriteLine("mouse takes X Y in pixels: " + argument);
			break;
		case "point":
			GameObject target = GameObject.Find(argument);
			if (target == null) {
				Console.WriteLine("no object named " + argument);
				break;
			}
			Vector3 at = Host.ScreenPointOf(target);
			Host.Mouse(at.x, at.y);
			break;
		case "down":
			Host.MouseButton(0, true);
			break;
		case "up":
			Host.MouseButton(0, false);
			break;
		// A frame is run after the press and again after the release, so each change has its own
		// frame.
		case "click":
			Host.MouseButton(0, true);
			Host.Frame();
			Host.MouseButton(0, false);
			Host.Frame();
			break;
		case "key":
		case "keyup":
			// "key" presses and "keyup" releases; Enum.TryParse here is case-sensitive, so only
			// exact KeyCode names such as RightControl are accepted.
			if (Enum.TryParse(argument, out key))
				Host.Key(key, command == "key");
			else
				Console.WriteLine("no key named " + argument);
			break;
		case "wait":
			if (Number(argument, out seconds))
				Host.Run(seconds);
			else
				Console.WriteLine("wait takes seconds: " + argument);
			break;
		case "screen":
			// Time.time is the frame count times 0.02 s, so after 50 frames this prints "1.00".
			Console.WriteLine("-- screen at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
			foreach (Drawn drawn in Host.Record)
				Console.WriteLine(drawn);
			break;
		default:
			Console.WriteLine("unknown command: " + command);
			break;
		}
	}

	static bool Number(string text, out float value)
	{
		// The invariant culture makes "0.5" parse the same under any locale, and
		// NumberStyles.Float also accepts a sign and an exponent.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
