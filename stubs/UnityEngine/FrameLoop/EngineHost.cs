// Stand-in for the engine's player loop and scene manager: the host-facing part that builds scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>One recorded GUI call of the last frame; Rect is in screen pixels, origin top left.</summary>
	public class GuiCall
	{
		public string Kind;     // "texture", "label" or "button"
		public Rect Rect;
		public string Text;     // label/button text without rich-text tags
		public string Texture;  // texture name, or null
		public float Alpha;
		public int Depth;
		public override string ToString() => Kind + " " + Rect + " " + (Text ?? Texture);
	}

	/// <summary>A visible sprite: its object, its sprite's name and its screen rectangle (origin top left).</summary>
	public class SpriteView
	{
		public string ObjectName;
		public string SpriteName;
		public Rect Rect;
		public SpriteRenderer Renderer;
		public override string ToString() => ObjectName + " " + SpriteName + " " + Rect;
	}

	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;   // frames completed (game time)
		internal static int tick;    // frames begun: a coroutine that yields waits for a later tick
		internal static string pendingLoad;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<GuiCall> guiCalls = new List<GuiCall>();

		public static string SceneName { get; private set; }
		public static IReadOnlyList<GuiCall> GuiCalls => guiCalls;
		public static TextWriter Out { get; set; } = Console.Out;
		public static List<string> Printed { get; } = new List<string>();
		public static bool QuitRequested { get; internal set; }
		public static TouchScreenKeyboard Keyboard { get; internal set; }
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The HTTP proxy every fetch goes through: the http_proxy setting, else the server stand-in's default address.</summary>
		public static string Proxy
		{
			get
			{
				string proxy = Environment.GetEnvironmentVariable("http_proxy");
				return string.IsNullOrEmpty(proxy) ? "http://127.0.0.1:8080" : proxy;
			}
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
				return;
			}
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) go.DestroyTree();
			coroutines.RemoveAll(c => !c.OwnerAlive);
			build();
			SceneName = name;
			Print("scene loaded: " + name);
		}

		/// <summary>One frame: Start, Update, UI taps, FixedUpdate, coroutines, OnGUI, end-of-frame coroutines, time, pending scene load.</summary>
		public static void RunFrame(Touch[] touches = null, bool back = false)
		{
			tick++;
			Input.Set(touches, back);
			List<MonoBehaviour> all = components.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in all)
				if (!b.started && Runs(b))
				{
					if (!b.awoken) Awake(b);
					b.started = true;
					if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
				}
			foreach (MonoBehaviour b in all) if (b.started && Runs(b)) Send(b, "Update");
			Button.DispatchTap();
			foreach (MonoBehaviour b in all) if (b.started && Runs(b)) Send(b, "FixedUpdate");
			RunCoroutines(false);

			var calls = new List<GuiCall>();
			foreach (MonoBehaviour b in all)
				if (b.started && Runs(b) && FindMethod(b.GetType(), "OnGUI") != null)
				{
					GUI.Begin();
					Send(b, "OnGUI");
					calls.AddRange(GUI.End());
				}
			guiCalls = calls.OrderByDescending(c => c.Depth).ToList();

			RunCoroutines(true);
			frame++;
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
		}

		static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy;

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.OwnerAlive) c.done = true;
				else if (c.Ready(endOfFrame)) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Send(b, "Awake");
		}

		/// <summary>A no-argument method of that name, public or not, in the type or its bases.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message; like the engine, an exception is logged and the frame goes on.</summary>
		static object Send(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null) return null;
			try { return m.Invoke(m.IsStatic ? null : b, null); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(b.GetType().Name + "." + message + " failed: " + e.InnerException);
				return null;
			}
		}

		public static List<SpriteView> VisibleSprites()
		{
			var list = new List<SpriteView>();
			Camera cam = Camera.main;
			if (cam == null) return list;
			foreach (SpriteRenderer r in components.OfType<SpriteRenderer>().Where(r => r.enabled && r.sprite != null && r.gameObject.activeInHierarchy)
				.OrderBy(r => r.sortingOrder).ThenBy(r => r.id))
			{
				Vector3 scale = r.transform.lossyScale, pos = r.transform.position;
				Vector3 center = pos + Vector3.Scale(r.sprite.bounds.center, scale), half = Vector3.Scale(r.sprite.bounds.extents, scale);
				Vector3 a = cam.WorldToScreenPoint(center - half), b = cam.WorldToScreenPoint(center + half);
				float x0 = Math.Min(a.x, b.x), x1 = Math.Max(a.x, b.x), y1 = Math.Max(a.y, b.y), y0 = Math.Min(a.y, b.y);
				list.Add(new SpriteView { ObjectName = r.gameObject.name, SpriteName = r.sprite.name, Renderer = r, Rect = new Rect(x0, Screen.height - y1, x1 - x0, y1 - y0) });
			}
			return list;
		}

		/// <summary>Active, enabled UI images in creation order.</summary>
		public static List<Image> VisibleImages() => components.OfType<Image>().Where(i => i.enabled && i.gameObject.activeInHierarchy).ToList();

		public static void Print(string line)
		{
			Out.WriteLine(line);
			Printed.Add(line);
		}

		/// <summary>Sets a field (private ones too, searching base types), as the editor sets serialized fields.</summary>
		public static void SetField(object target, string fieldName, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (f == null) continue;
				if (value is Array a && f.FieldType.IsArray && !f.FieldType.IsInstanceOfType(value))
				{
					Array copy = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
					Array.Copy(a, copy, a.Length);
					value = copy;
				}
				f.SetValue(target, value);
				return;
			}
			throw new ArgumentException("no field " + fieldName + " in " + target.GetType().Name);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void WaitForDownloads(int timeoutMs = 5000) => WWW.WaitAll(timeoutMs);

		public static AudioClip MakeClip(string name, float seconds) => new AudioClip { name = name, length = seconds };

		public static void Seed(int seed) => Random.rng = new System.Random(seed);

		/// <summary>For tests: destroys every object, stops everything, clears the time, input, keyboard, output and the prefs (file too).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) go.DestroyTree();
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			pendingLoad = null;
			SceneName = null;
			guiCalls = new List<GuiCall>();
			Printed.Clear();
			QuitRequested = false;
			Keyboard = null;
			frame = tick = 0;
			Input.Set(null, false);
			SetScreen(480, 800);
			Resources.cache.Clear();
			PlayerPrefs.Clear();
		}
	}
}
