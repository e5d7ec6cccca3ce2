using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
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
		output.GetStringBuilder().Clear();
		Player.Start(scene);
		Run(commands);
		return output.ToString();
	}

	protected string Output { get { return output.ToString(); } }

	/// <summary>Runs the commands; returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands)
			Player.Execute(c);
		return output.ToString().Substring(from);
	}

	/// <summary>A marble from the launcher's prefab, put at the point with the velocity.</summary>
	protected static Marble Drop(float x, float y, float vx = 0, float vy = 0)
	{
		GameObject marble = (GameObject)UnityEngine.Object.Instantiate(Find<Shooter>().ball, new Vector3(x, y, 0), Quaternion.identity);
		marble.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
		return marble.GetComponent<Marble>();
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static T[] FindAll<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
	protected static string Text(string name) { return FindAll<UILabel>().First(l => l.name == name).text; }
}

/// <summary>The remote config server's replacement: serves the stubs/remote-config folder on the address
/// that LocalConfig.xml names.</summary>
sealed class RemoteConfigServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();

	public RemoteConfigServer()
	{
		Uri url = new Uri(XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "LocalConfig.xml")).Element("remoteConfigUrl").Value);
		string folder = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(folder, "stubs")))
			folder = Path.GetDirectoryName(folder.TrimEnd('/'));
		folder = Path.Combine(folder, "stubs", "remote-config");
		listener.Prefixes.Add(url.GetLeftPart(UriPartial.Authority) + "/");
		listener.Start();
		Task.Run(() => {
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (HttpListenerException) {
					return;
				} catch (ObjectDisposedException) {
					return;
				}
				string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
				byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
				context.Response.StatusCode = File.Exists(file) ? 200 : 404;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
	}

	public void Dispose() { listener.Close(); }
}
