// The host: does the engine's part for the game's code. It loads scenes, runs frames of 0.02 s of
// game time and turns typed commands into the player's input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line)) { }
	}

	/// <summary>A fresh engine that opens the named scene, or scene 0, and runs its first two frames.</summary>
	public static void Start(string scene = null)
	{
		Engine.Reset();
		Engine.scenes = Scenes.Names();
		Engine.sceneBuilder = Scenes.Build;
		Engine.LoadScene(scene ?? Engine.scenes[0]);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>A frame, and when it loads a level, the new scene's first frame too.</summary>
	static void Step()
	{
		if (Engine.Frame())
			Engine.Frame();
	}

	/// <summary>Runs one command; false once the program is to end.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		float[] n = rest.Split(' ').Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		switch (words[0]) {
		case "load":
			Load(rest);
			break;
		case "click":
			Mouse(n[0], n[1], true);
			Mouse(n[0], n[1], false);
			break;
		case "drag":
			for (int i = 0; i <= 10; i++)
				Mouse(n[0] + (n[2] - n[0]) * i / 10, n[1] + (n[3] - n[1]) * i / 10, true);
			Mouse(n[2], n[3], false);
			break;
		case "press":
			Press(rest);
			break;
		case "key":
			Input.PressKey(KeyCode.Escape);
			Step();
			break;
		case "wait":
			for (int i = 0; i < Math.Round(n[0] / Time.fixedDeltaTime); i++)
				Step();
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		case "":
			break;
		default:
			Console.WriteLine("Commands: load <scene>, click <x> <y>, drag <x1> <y1> <x2> <y2>, press <Type>.<Method>, key escape, wait <seconds>, show, quit");
			break;
		}
		return !Engine.quitRequested;
	}

	/// <summary>What Application.LoadLevel does. For a level of a chapter, the level select's part
	/// first: the kept Game is told the chapter and level.</summary>
	static void Load(string scene)
	{
		Game game = UnityEngine.Object.FindObjectOfType<Game>();
		int space = scene.LastIndexOf(' ');
		if (game != null && space > 0 && game.chapters.ContainsKey(scene.Substring(0, space))) {
			game.currentChapter = scene.Substring(0, space);
			game.currentLevel = int.Parse(scene.Substring(space + 1));
		}
		Application.LoadLevel(scene);
		Step();
	}

	/// <summary>One frame with the mouse at a world point of the board.</summary>
	static void Mouse(float x, float y, bool held)
	{
		Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)), held);
		Step();
	}

	/// <summary>What a UI button bound to Type.Method does.</summary>
	static void Press(string target)
	{
		string[] parts = target.Split('.');
		MonoBehaviour b = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(x => x.GetType().Name == parts[0]);
		MethodInfo m = b == null ? null : b.GetType().GetMethod(parts[parts.Length - 1], Type.EmptyTypes);
		if (m == null) {
			Console.WriteLine("No active " + target);
			return;
		}
		try {
			m.Invoke(b, null);
		} catch (TargetInvocationException e) {
			Debug.LogException(e.InnerException);
		}
		Step();
	}

	/// <summary>What the screen shows: the scene, its visible widgets, the music, the board, its zones, walls and marbles.</summary>
	static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (MonoBehaviour w in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if ((w is UIWidget && ((UIWidget)w).alpha > 0) || w is UIWidgetContainer)
				Console.WriteLine(w.name + ": " + w);
		Game game = UnityEngine.Object.FindObjectOfType<Game>();
		if (game != null)
			Console.WriteLine("music: " + (game.audio.isPlaying ? game.audio.clip.name : "none") + ", volume " + game.audio.volume.ToString("F2") + (AudioListener.volume == 0 ? ", muted" : ""));
		foreach (GameBoard b in UnityEngine.Object.FindObjectsOfType<GameBoard>())
			Console.WriteLine("board: " + (b.boardBGRenderer.material.mainTexture != null ? b.boardBGRenderer.material.mainTexture.name : "blank"));
		foreach (GravityBounds g in UnityEngine.Object.FindObjectsOfType<GravityBounds>())
			Console.WriteLine("gravity zone: " + g.gravity);
		foreach (Wall w in UnityEngine.Object.FindObjectsOfType<Wall>())
			Console.WriteLine(w.name + ": at " + w.transform.position + ", size " + (Vector2)w.transform.localScale
				+ ", turned " + ((2 * Math.Atan2(w.transform.rotation.z, w.transform.rotation.w) * 180 / Math.PI + 720) % 360).ToString("F0"));
		foreach (Marble m in UnityEngine.Object.FindObjectsOfType<Marble>())
			Console.WriteLine("marble: " + m.transform.position + ", speed " + m.velocity.ToString("F1") + (m.audio.isPlaying ? ", sound " + m.audio.clip.name : ""));
	}
}
