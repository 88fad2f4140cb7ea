using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Drives the host as the player would for the tests.
static class Play
{
	/// Loads a scene that build makes and shows its first frame.
	public static void Scene(Action build)
	{
		Host.Reset();
		Host.AddScene("Test", build);
		Host.LoadScene("Test");
		Host.Frame();
	}

	public static void Point(GameObject go)
	{
		Vector3 at = Host.ScreenPointOf(go);
		Host.Mouse(at.x, at.y);
	}

	/// Press, a frame, release, a frame.
	public static void Click()
	{
		Host.MouseButton(0, true);
		Host.Frame();
		Host.MouseButton(0, false);
		Host.Frame();
	}

	/// The texts on the last frame's screen.
	public static string[] Texts() { return Host.Record.Where(d => d.Text != null).Select(d => d.Text).ToArray(); }

	/// What act printed.
	public static string Output(Action act)
	{
		TextWriter before = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			act();
		} finally {
			Console.SetOut(before);
		}
		return output.ToString();
	}
}
