// Stand-in for the engine's Input, Touch, Screen, Time, Application and TouchScreenKeyboard: the host sets them per frame.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	/// <summary>A touch; position is in screen pixels with y from the bottom. Settable so the host can make one.</summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static bool back;

		internal static void Set(Touch[] t, bool escape)
		{
			touches = t ?? new Touch[0];
			back = escape;
		}

		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && back;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 800;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	/// <summary>Game time: each frame adds a fixed deltaTime of 1/30 s.</summary>
	public static class Time
	{
		public static float deltaTime => 1f / 30;
		public static float time => (float)(EngineHost.frame * (double)deltaTime);
	}

	public static class Application
	{
		public static bool isEditor => false;
		public static string version => "1.0";

		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(string name) => EngineHost.pendingLoad = name;

		public static void OpenURL(string url) => EngineHost.Print("open URL: " + url);

		public static void Quit()
		{
			EngineHost.Print("game quits");
			EngineHost.QuitRequested = true;
		}
	}

	/// <summary>The on-screen keyboard; the host types into the last opened one (EngineHost.Keyboard).</summary>
	public class TouchScreenKeyboard
	{
		bool isDone;

		public string text { get; set; }
		public bool active { get; set; } = true;

		/// <summary>Set by the host when the user finishes typing; the keyboard then closes.</summary>
		public bool done
		{
			get => isDone;
			set { isDone = value; if (value) active = false; }
		}

		public static TouchScreenKeyboard Open(string text) => EngineHost.Keyboard = new TouchScreenKeyboard { text = text ?? "" };
	}
}
