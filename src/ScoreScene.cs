/*
 * Shows the world top-ten list for the current game mode on the menu background while
 * GameModel._GameScene is Score. When the page opens, Update starts one download of the list.
 * WaitForRequest turns the reply into numbered rows, and OnGUI draws them. Escape goes back to the
 * menu, shows the top banner and clears the request flag, so the next visit downloads the list
 * again. Until that reply arrives, the earlier rows stay on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The world leaderboard page of the menu: shown while GameModel._GameScene is Score.
/// </summary>
public class ScoreScene : MonoBehaviour
{
	private const string SCORE_URL = "http://scoreserver.example/score/TopTenScore.aspx?ScoreModule=2&GameMode=";

	private Texture2D _TextureBg;
	private GUIStyle FontScore;
	private List<string> _ScoreRows = new List<string> ();
	private bool _isRequested = false;

	/// <summary>
	/// The leaderboard address of the current game mode. It ends in a query, so "&amp;Name=..." can be
	/// appended to submit a score.
	/// </summary>
	public static string GetScoreLink ()
	{
		return SCORE_URL + GameModel.mGameModeId;
	}

	void Start ()
	{
		_TextureBg = Resources.Load ("mainMenu/menu-bg") as Texture2D;
		FontScore = new GUIStyle ();
		// The font scales with screen width by integer division: 22 at 480 wide, 44 at 960.
		FontScore.fontSize = 22 * Screen.width / 480;
	}

	void Update ()
	{
		if (GameModel._GameScene != GameModel.GameScene.Score) {
			return;
		}
		if (!_isRequested) {
			_isRequested = true;
			StartCoroutine (WaitForRequest (new WWW (GetScoreLink ())));
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			_isRequested = false;
			GameModel._GameScene = GameModel.GameScene.Menu;
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd ();
		}
	}

	IEnumerator WaitForRequest (WWW www)
	{
		yield return www;
		// The rows are cleared when any reply arrives, so a failed download leaves an empty list.
		_ScoreRows.Clear ();
		if (www.error == null) {
			string[] seperator = {"<br/>"};
			string[] entries = www.text.Split (seperator, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < entries.Length; i++) {
				// An entry "Ann_Lee#in#120" at index 0 becomes "1. Ann Lee   in   120". The number
				// comes from the entry's position in the reply, which counts any entry skipped for
				// having fewer than three fields.
				string[] data = entries [i].Trim ().Replace ('_', ' ').Split ('#');
				if (data.Length >= 3) {
					_ScoreRows.Add ((i + 1) + ". " + data [0] + "   " + data [1] + "   " + data [2]);
				}
			}
		} else {
			Debug.Log ("WWW Error: " + www.error);
		}
		www.Dispose ();
	}

	void OnGUI ()
	{
		if (GameModel._GameScene != GameModel.GameScene.Score) {
			return;
		}
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), _TextureBg);
		for (int i = 0; i < _ScoreRows.Count; i++) {
			GUI.Label (new Rect (AlertHandlerPlugin.ScaleX (40), AlertHandlerPlugin.ScaleY (160 + i * 50), AlertHandlerPlugin.ScaleX (400), AlertHandlerPlugin.ScaleY (50)), "<color=White>" + _ScoreRows [i] + "</color>", FontScore);
		}
	}
}
