// Stand-in for the Unity engine (not Unity's code): assets and what shows or sounds them. Resources
// (registered prefabs and PNG sprites under Resources/), Sprite, Texture2D (images decoded and encoded
// by StbImageSharp and StbImageWriteSharp), WWW (file:// and a local folder in place of the web),
// renderers, sound, particles, colliders, and AndroidJavaClass calling the stubs/ class of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			return Load(path, typeof(Sprite));
		}

		/// <summary>A sprite read from Resources/path.png, 100 pixels a unit, or null.</summary>
		public static Object Load(string path, Type type)
		{
			if (type != typeof(Sprite)) return prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
			if (sprites.TryGetValue(path, out Sprite cached)) return cached;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file)) return null;
			ImageInfo? info;
			using (FileStream stream = File.OpenRead(file)) info = ImageInfo.FromStream(stream);
			if (info == null) return null;
			Texture2D texture = new Texture2D(info.Value.Width, info.Value.Height) { file = file };
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			sprite.name = path;
			return sprites[path] = sprite;
		}

		/// <summary>Forgets the loaded sprites; the next Load reads them again.</summary>
		public static void UnloadUnusedAssets() { sprites.Clear(); }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Bounds bounds { get { return new Bounds(new Vector3(0, 0, 0), new Vector3(rect.width / 100f, rect.height / 100f, 0.2f)); } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public sealed class Texture2D : Object
	{
		internal string file;
		byte[] pixels;

		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		internal Texture2D(ImageResult image) : this(image.Width, image.Height) { pixels = image.Data; }

		/// <summary>RGBA bytes, read from its file when it has one; blank otherwise.</summary>
		byte[] Pixels
		{
			get
			{
				if (pixels != null) return pixels;
				if (file != null) return pixels = ImageResult.FromMemory(File.ReadAllBytes(file), StbImageSharp.ColorComponents.RedGreenBlueAlpha).Data;
				return pixels = new byte[width * height * 4];
			}
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WritePng(Pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}

		public byte[] EncodeToJPG()
		{
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WriteJpg(Pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
			return stream.ToArray();
		}
	}

	/// <summary>A download: file:// reads the file, http(s)://host/path reads WWW_ROOT/host/path.</summary>
	public sealed class WWW : IDisposable
	{
		public readonly byte[] bytes;
		public readonly string error;
		Texture2D decoded;

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				string file = uri.IsFile ? uri.LocalPath : Path.Combine(Environment.GetEnvironmentVariable("WWW_ROOT") ?? "", uri.Host + uri.AbsolutePath);
				bytes = File.ReadAllBytes(file);
			}
			catch (Exception e) when (e is IOException || e is UriFormatException || e is UnauthorizedAccessException)
			{
				error = e.Message;
			}
		}

		/// <summary>The image it downloaded, or an 8x8 blank texture when it failed.</summary>
		public Texture2D texture
		{
			get
			{
				if (decoded != null) return decoded;
				try { return decoded = new Texture2D(ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha)); }
				catch (Exception) { return decoded = new Texture2D(8, 8); }
			}
		}

		/// <summary>Nothing native to release here.</summary>
		public void Dispose() { }
	}

	public sealed class AndroidJavaClass : IDisposable
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			return (T)method.Invoke(null, args);
		}

		/// <summary>No Java reference to release here.</summary>
		public void Dispose() { }
	}

	public sealed class Material : Object { }

	public sealed class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public sealed class LineRenderer : Component
	{
		public Material material;
		public bool useWorldSpace = true;
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public sealed class AudioSource : Behaviour
	{
		/// <summary>The clip's length in seconds.</summary>
		public float clipLength = 1f;
		double playedAt = double.NegativeInfinity;

		public void Play()
		{
			playedAt = Engine.time;
			Console.WriteLine("sound: " + name);
		}

		public bool isPlaying { get { return Engine.time < playedAt + clipLength; } }
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool playOnAwake;
		double playedAt = double.NegativeInfinity;

		void OnEnable()
		{
			if (playOnAwake) Play();
		}

		public void Play() { playedAt = Engine.time; }

		/// <summary>Whether its particles (and with children, theirs) are still playing.</summary>
		public bool IsAlive(bool withChildren)
		{
			if (Engine.time < playedAt + duration) return true;
			if (withChildren)
				foreach (Transform child in transform.children)
				{
					ParticleSystem system = child.GetComponent<ParticleSystem>();
					if (system != null && system.IsAlive(true)) return true;
				}
			return false;
		}
	}

	public class Collider : Behaviour { }
}
