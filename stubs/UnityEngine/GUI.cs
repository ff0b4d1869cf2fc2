// Stand-in for the engine's immediate-mode GUI: nothing is rendered; each DrawTexture/Label/Button call is recorded for the host.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;

		public static GUIStyle none => new GUIStyle();

		/// <summary>An estimate (no fonts here): 0.5 x fontSize per character of the longest line, 1.2 x fontSize per line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = GUI.StripTags(content?.text ?? "").Split('\n');
			int size = fontSize > 0 ? fontSize : 13;
			return new Vector2(0.5f * size * lines.Max(l => l.Length), 1.2f * size * lines.Length);
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin = defaultSkin;
		static List<GuiCall> calls = new List<GuiCall>();
		static readonly Stack<(Rect clip, Vector2 offset)> scrolls = new Stack<(Rect, Vector2)>();

		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>Setting null gives the default skin back, as in the engine.</summary>
		public static GUISkin skin { get => currentSkin; set => currentSkin = value ?? defaultSkin; }

		// The engine resets the GUI state before each script's OnGUI.
		internal static void Begin()
		{
			color = Color.white;
			depth = 0;
			matrix = Matrix4x4.identity;
			currentSkin = defaultSkin;
			scrolls.Clear();
			calls = new List<GuiCall>();
		}

		// The script's calls take the GUI.depth in force when its OnGUI ends.
		internal static List<GuiCall> End()
		{
			foreach (GuiCall c in calls) c.Depth = depth;
			return calls;
		}

		internal static string StripTags(string s) => s == null ? null : Regex.Replace(s, "</?(b|i|color|size|material|quad)(=[^>]*)?>", "");

		// Offset by the open scroll views, then through the matrix; the bounding box of the result.
		static Rect ToScreen(Rect r)
		{
			if (scrolls.Count > 0) { r.x += scrolls.Peek().offset.x; r.y += scrolls.Peek().offset.y; }
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin));
			Vector3 c = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax)), d = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax));
			float x0 = Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x)), x1 = Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x));
			float y0 = Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y)), y1 = Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y));
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		static GuiCall Record(string kind, Rect r, string text, Texture tex)
		{
			var call = new GuiCall { Kind = kind, Rect = ToScreen(r), Text = StripTags(text), Texture = tex?.name, Alpha = color.a, Depth = depth };
			calls.Add(call);
			return call;
		}

		// This frame's touch point in GUI coordinates (origin top left), if the touch has that phase.
		internal static Vector2? TouchPoint(TouchPhase phase)
		{
			if (Input.touchCount == 0 || Input.GetTouch(0).phase != phase) return null;
			Vector2 p = Input.GetTouch(0).position;
			return new Vector2(p.x, Screen.height - p.y);
		}

		/// <summary>A null texture is skipped with a warning, as the engine does.</summary>
		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null) { Debug.LogWarning("GUI.DrawTexture: texture is null"); return; }
			Record("texture", position, null, image);
		}

		public static void Label(Rect position, string text) => Record("label", position, text, null);
		public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, text, null);

		public static bool Button(Rect position, string text) => Button(position, text, null);

		static string pressed; // the button a touch began on (the engine's hot control)

		/// <summary>True in the frame a touch ends inside the button (and inside the open scroll view), if it began there too.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			GuiCall call = Record("button", position, text, null);
			bool Inside(Vector2? p) => p != null && call.Rect.Contains(p.Value) && (scrolls.Count == 0 || scrolls.Peek().clip.Contains(p.Value));
			Vector2? down = TouchPoint(TouchPhase.Began), up = TouchPoint(TouchPhase.Ended);
			if (Inside(down)) pressed = text;
			else if (down != null && pressed == text) pressed = null;
			if (up == null || pressed != text) return false;
			pressed = null;
			return Inside(up);
		}

		/// <summary>The scroll position kept inside the content. Like the engine's, touches do not scroll it: the game does that itself.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect clip = ToScreen(position);
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			Vector2 outer = scrolls.Count > 0 ? scrolls.Peek().offset : Vector2.zero;
			scrolls.Push((clip, outer + new Vector2(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y)));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if (scrolls.Count > 0) scrolls.Pop();
		}
	}

	public static class GUIUtility
	{
		/// <summary>Rotates what is drawn next by angle degrees (clockwise on screen) around the pivot.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.Translate(pivotPoint.x, pivotPoint.y) * Matrix4x4.RotateZ(angle) * Matrix4x4.Translate(-pivotPoint.x, -pivotPoint.y) * GUI.matrix;
		}
	}
}
