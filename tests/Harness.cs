using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the Player's commands on a fresh engine and keeps what the game prints.</summary>
public abstract class PlayerTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected PlayerTest() { Console.SetOut(output); }

	public void Dispose() { Console.SetOut(console); }

	/// <summary>Starts at the scene (or the intro), then runs the commands; returns what was printed.</summary>
	protected string Play(string scene, params string[] commands)
	{
		Player.Start(scene);
		return Run(commands);
	}

	protected string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string c in commands)
			Player.Execute(c);
		return output.ToString();
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static T[] FindAll<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
	protected static string Text(string name) { return FindAll<UILabel>().First(l => l.name == name).text; }
}
