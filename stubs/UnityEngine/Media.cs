// Stand-in for the Unity 4 engine's cameras, sound and graphics types. There is no screen or sound
// device here: sound and graphics are plain data, and an orthographic camera maps world and screen.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking along its z axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		Rect Pixels() { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect px = Pixels();
			float halfWidth = orthographicSize * px.width / px.height;
			Vector3 local = new Vector3(((position.x - px.x) / px.width * 2 - 1) * halfWidth, ((position.y - px.y) / px.height * 2 - 1) * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect px = Pixels();
			float halfWidth = orthographicSize * px.width / px.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(px.x + (local.x / halfWidth + 1) / 2 * px.width, px.y + (local.y / orthographicSize + 1) / 2 * px.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.rotation * Vector3.forward);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>Plays for the clip's length at its pitch, or on until stopped when it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		bool playing;
		float startedAt;

		public void Play()
		{
			playing = clip != null;
			startedAt = Time.time;
		}

		public void Stop() { playing = false; }

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startedAt < clip.length / Math.Abs(pitch)); }
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public byte[] bytes;
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			if (propertyName == "_MainTex")
				mainTextureScale = scale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;

		/// <summary>This renderer's own copy of its shared material, made on first use.</summary>
		public Material material
		{
			get {
				if (instance == null)
					instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return instance;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.* beside the program; only text assets are kept there.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null || typeof(T) != typeof(TextAsset))
				return null;
			return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}

	/// <summary>Fetches an http or file address. The fetch is done before the constructor returns,
	/// so a coroutine that yields it resumes in the next frame.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return bytes.Length > 0 ? new Texture2D { bytes = bytes } : null; } }

		public WWW(string url)
		{
			bytes = new byte[0];
			try {
				if (url.StartsWith("file://")) {
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				} else {
					HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
						bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					else
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			isDone = true;
		}
	}
}
