// The start: plays the engine's part for the game. It builds the first scene (or the one named on
// the command line), runs frames, and reads the player's commands from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.RegisterAll ();
		// The first argument names the starting scene by the name Scenes.RegisterAll gave it, so
		// registration has to come first; with no argument the game opens on "Menu".
		EngineHost.LoadScene (args.Length > 0 ? args [0] : "Menu");
		EngineHost.RunFrame ();
		string line;
		// The loop ends when the game asks to quit, when standard input runs out and ReadLine
		// gives null, or on the quit command.
		while (!EngineHost.QuitRequested && (line = Console.ReadLine ()) != null) {
			// The line splits into at most two parts, the command word and the rest, so "type Ann
			// Lee" hands "Ann Lee" whole to the keyboard.
			string[] words = line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			string rest = words.Length > 1 ? words [1] : "";
			// A person types slower than the game's downloads come in.
			EngineHost.WaitForDownloads ();
			switch (words [0]) {
			case "tap":
				float[] tap = Numbers (rest, 2);
				if (tap != null) {
					Tap (tap [0], tap [1]);
				}
				break;
			case "drag":
				float[] drag = Numbers (rest, 3);
				if (drag != null) {
					Drag (drag [0], drag [1], drag [2]);
				}
				break;
			case "back":
				EngineHost.RunFrame (null, true);
				break;
			case "type":
				if (EngineHost.Keyboard == null) {
					Console.WriteLine ("no keyboard is open");
				} else {
					Type (rest);
				}
				break;
			case "wait":
				int frames;
				// A count that is not a whole number runs no frames and prints nothing. The loop
				// also stops early once the game asks to quit.
				if (int.TryParse (rest, out frames)) {
					for (int i = 0; i < frames && !EngineHost.QuitRequested; i++) {
						EngineHost.RunFrame ();
					}
				}
				break;
			case "screen":
				EngineHost.RunFrame ();
				PrintScreen ();
				break;
			case "quit":
				return;
			default:
				Console.WriteLine ("commands: tap X Y, drag X Y DY, back, type TEXT, wait N, screen, quit");
				break;
			}
		}
	}

	/// <summary>
	/// Parses exactly count numbers with the invariant culture, so "12.5" always reads with a
	/// point. "10 20" with count 2 gives {10, 20}, while "10" or "10 x" prints the hint and gives
	/// null.
	/// </summary>
	static float[] Numbers (string text, int count)
	{
		string[] parts = text.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = new float[count];
		for (int i = 0; i < count; i++) {
			if (parts.Length != count || !float.TryParse (parts [i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers [i])) {
				Console.WriteLine ("expected " + count + " numbers");
				return null;
			}
		}
		return numbers;
	}

	// Screen points come with the origin top left; the engine's touches count y from the bottom.
	static Touch MakeTouch (float x, float y, TouchPhase phase)
	{
		Touch touch = new Touch ();
		// With a screen 800 high, a point at y 100 becomes a touch at y 700.
		touch.position = new Vector2 (x, Screen.height - y);
		touch.phase = phase;
		touch.deltaTime = Time.deltaTime;
		return touch;
	}

	public static void Tap (float x, float y)
	{
		EngineHost.RunFrame (new[] { MakeTouch (x, y, TouchPhase.Began) });
		EngineHost.RunFrame (new[] { MakeTouch (x, y, TouchPhase.Ended) });
	}

	// Types the text into the open on-screen keyboard and closes it.
	public static void Type (string text)
	{
		EngineHost.Keyboard.text = text;
		EngineHost.Keyboard.done = true;
		EngineHost.RunFrame ();
	}

	public static void Drag (float x, float y, float dy)
	{
		// From x 100, y 300 with dy 50, the finger presses at 300. It moves to 350 with
		// deltaPosition (0, -50), since the engine's y runs upward, and it lifts at 350, one frame
		// for each step.
		EngineHost.RunFrame (new[] { MakeTouch (x, y, TouchPhase.Began) });
		Touch moved = MakeTouch (x, y + dy, TouchPhase.Moved);
		moved.deltaPosition = new Vector2 (0, -dy);
		EngineHost.RunFrame (new[] { moved });
		EngineHost.RunFrame (new[] { MakeTouch (x, y + dy, TouchPhase.Ended) });
	}

	static string Place (Rect r)
	{
		// Rounds to whole numbers: Rect(20, 100, 210, 60) prints as "20,100 210x60".
		return string.Format (CultureInfo.InvariantCulture, "{0:0},{1:0} {2:0}x{3:0}", r.x, r.y, r.width, r.height);
	}

	static void PrintScreen ()
	{
		Console.WriteLine ("scene " + EngineHost.SceneName);
		foreach (SpriteView sprite in EngineHost.VisibleSprites ()) {
			Console.WriteLine ("  sprite " + sprite.ObjectName + " (" + sprite.SpriteName + ") " + Place (sprite.Rect));
		}
		foreach (Image image in EngineHost.VisibleImages ()) {
			Console.WriteLine ("  " + (image.GetComponent<Button> () != null ? "button " : "image ") + image.gameObject.name + " " + Place (image.rect));
		}
		foreach (GuiCall call in EngineHost.GuiCalls) {
			// Text is quoted, with line breaks written as \n, so each drawn item stays on one
			// output line; a texture with no name shows as (unnamed).
			string what = call.Kind == "texture" ? (string.IsNullOrEmpty (call.Texture) ? "(unnamed)" : call.Texture) : "\"" + call.Text.Replace ("\n", "\\n") + "\"";
			Console.WriteLine ("  " + call.Kind + " " + what + " " + Place (call.Rect));
		}
	}
}
