// The start's scene builders: they stand in for the engine's scene files, creating each scene's
// objects, their tags and components and their serialized fields (placeholder clips, the country list).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const int PENCILS = 130;

	/// <summary>
	/// Each name here is the one EngineHost.LoadScene and the command line use. The two promotion
	/// scenes are built inline, each after the kept objects.
	/// </summary>
	public static void RegisterAll ()
	{
		EngineHost.RegisterScene ("Menu", Menu);
		EngineHost.RegisterScene ("GameOption", GameOptionScene);
		EngineHost.RegisterScene ("GamePlay", GamePlayScene);
		EngineHost.RegisterScene ("GameOver", GameOverScene);
		EngineHost.RegisterScene ("Promotion", () => { Kept (); Make ("ExitPromo", typeof(ExitPromo)); });
		EngineHost.RegisterScene ("ELNONOR_Promotion_Handler", () => { Kept (); Make ("Promotion", typeof(ELNONOR_PromotionHandler), typeof(Loading)); });
		EngineHost.RegisterScene ("DiskModePlay", DiskScene);
	}

	/// <summary>
	/// Components are added in the order given, on a new object with that name.
	/// </summary>
	static GameObject Make (string name, params Type[] components)
	{
		GameObject go = new GameObject (name);
		foreach (Type type in components) {
			go.AddComponent (type);
		}
		return go;
	}

	/// <summary>
	/// Names the clips name1 to nameN: Clips("music", 2) gives music1 and music2.
	/// </summary>
	static AudioClip[] Clips (string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) {
			clips [i] = EngineHost.MakeClip (name + (i + 1), 1f);
		}
		return clips;
	}

	/// <summary>
	/// Reads countries.txt under EngineHost.ResourcesPath on every call, so each scene that needs
	/// the list gets its own TextAsset; a missing file throws.
	/// </summary>
	static TextAsset Countries ()
	{
		return new TextAsset ("countries", File.ReadAllText (Path.Combine (EngineHost.ResourcesPath, "countries.txt")));
	}

	// The objects the first scene holds and that keep themselves across scenes: made once.
	static void Kept ()
	{
		// The AudioPlayer tag marks that the kept objects already exist. Because of this check,
		// every scene builder can call Kept first without making a second set.
		if (GameObject.FindGameObjectWithTag ("AudioPlayer") != null) {
			return;
		}
		GameObject go = Make ("AudioPlayer", typeof(AudioSource), typeof(AudioPlayer));
		go.tag = "AudioPlayer";
		// The sound lists go into each component's _Sound field by name: two music clips, six
		// effects and nine layer sounds.
		EngineHost.SetField (go.GetComponent<AudioPlayer> (), "_Sound", Clips ("music", 2));
		go = Make ("AudioPlayer1", typeof(AudioSource), typeof(AudioPlayer));
		go.tag = "AudioPlayer1";
		EngineHost.SetField (go.GetComponent<AudioPlayer> (), "_Sound", Clips ("effect", 6));
		go = Make ("LayerSound", typeof(AudioSource), typeof(LayerSound));
		go.tag = "LayerSound";
		EngineHost.SetField (go.GetComponent<LayerSound> (), "_Sound", Clips ("layer", 9));
		Make ("ZneGifLoader", typeof(ZneGifLoader)).tag = "ZneGifLoader";
		go = Make ("AddGif", typeof(Renderer), typeof(zneGifAnimation), typeof(BannerLoad));
		go.tag = "AddGif";
	}

	static void Menu ()
	{
		Kept ();
		GameObject go = Make ("Menu", typeof(MainMenu), typeof(SoundPopup), typeof(RateUsDropDown), typeof(BannerAddImp), typeof(Elnonor_Authentication), typeof(ScoreScene));
		EngineHost.SetField (go.GetComponent<MainMenu> (), "mClip", Clips ("menu", 2));
	}

	/// <summary>
	/// Eight levels, laid out in this order; levelClicks below follows the same order.
	/// </summary>
	static readonly string[] LEVELS = { "Baby", "Easy", "Normal", "Medium", "Hard", "Crazy", "Mad", "Expert" };

	/// <summary>
	/// With a null onClick the button gets no listener, which is how the lock buttons are made.
	/// </summary>
	static Button UiButton (string name, Rect rect, Action onClick)
	{
		GameObject go = Make (name, typeof(Image), typeof(Button));
		go.GetComponent<Image> ().rect = rect;
		Button button = go.GetComponent<Button> ();
		if (onClick != null) {
			button.onClick.AddListener (() => onClick ());
		}
		return button;
	}

	static void GameOptionScene ()
	{
		Kept ();
		GameObject go = Make ("GameOption", typeof(ButtonClicked), typeof(GameOption), typeof(BannerAddImp), typeof(CheckUnlockVisibility));
		ButtonClicked clicked = go.GetComponent<ButtonClicked> ();
		Action[] levelClicks = { clicked.OnClickedBaby, clicked.OnClickedEasy, clicked.OnClickedNormal, clicked.OnClickedMedium,
			clicked.OnClickedHard, clicked.OnClickedCrazy, clicked.OnClickedMad, clicked.OnClickedExpert };
		// Seven slots for eight levels: Baby has no lock or coin count, so level i fills slot i -
		// 1.
		clicked.mImageLock = new Button[7];
		clicked.mImageNumber = new Image[7];
		for (int i = 0; i < LEVELS.Length; i++) {
			// Two columns, with a new row every two levels, 70 apart: Crazy (i 5) sits at x 250, y
			// 100 + 2 * 70 = 240.
			float x = i % 2 == 0 ? 20 : 250;
			float y = 100 + i / 2 * 70;
			UiButton (LEVELS [i], new Rect (x, y, 210, 60), levelClicks [i]);
			if (i > 0) {
				// Inside each level's 210-wide button, the coin count starts at x + 100 and the
				// lock at x + 170, both 15 below its top.
				clicked.mImageLock [i - 1] = UiButton (LEVELS [i] + " lock", new Rect (x + 170, y + 15, 30, 30), null);
				GameObject number = Make (LEVELS [i] + " coins", typeof(Image));
				number.GetComponent<Image> ().rect = new Rect (x + 100, y + 15, 60, 30);
				clicked.mImageNumber [i - 1] = number.GetComponent<Image> ();
			}
		}
		clicked.mPromotionLock = UiButton ("Unlock Easy now", new Rect (20, 380, 210, 30), clicked.OnClickedUnlockNow);
		clicked.mPromotionLock1 = UiButton ("Unlock Crazy now", new Rect (250, 380, 210, 30), clicked.OnClickedUnlockNow2);
	}

	static void Camera2D ()
	{
		GameObject go = Make ("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		go.GetComponent<Camera> ().orthographic = true;
		// An orthographic size of 4 shows 8 world units of height. The camera sits at z -10,
		// looking toward the pencils at z 0.
		go.GetComponent<Camera> ().orthographicSize = 4;
		go.transform.position = new Vector3 (0, 0, -10);
	}

	static void GamePlayScene ()
	{
		Kept ();
		Camera2D ();
		GameObject go = Make ("GamePlay", typeof(AudioSource), typeof(GamePlay), typeof(RateUsDropDown), typeof(SubmitScore));
		EngineHost.SetField (go.GetComponent<GamePlay> (), "mClip", Clips ("play", 8));
		EngineHost.SetField (go.GetComponent<SubmitScore> (), "_TextAsset", Countries ());
		Make ("Particles", typeof(ParticleEmitter)).transform.parent = go.transform;

		GameObject background = Make ("Background", typeof(SpriteRenderer));
		background.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("game/1/1");
		// Order -1 keeps the background behind every pencil, since their orders start at 1.
		background.GetComponent<SpriteRenderer> ().sortingOrder = -1;
		background.AddComponent<ChangeBg> ();
		background.AddComponent<BgResize> ();

		// Nine pencil heaps; each pencil lies on top of every pencil with a lower number.
		for (int pattern = 1; pattern <= 9; pattern++) {
			GameObject heap = new GameObject ("WirePattern" + pattern);
			heap.tag = "WirePattern" + pattern;
			// Seeding with the heap number lays out each heap the same way on every run.
			System.Random random = new System.Random (pattern);
			for (int i = 1; i <= PENCILS; i++) {
				GameObject pencil = Make ("obj" + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ChangeBg1));
				pencil.transform.parent = heap.transform;
				// NextDouble is in [0, 1), so x falls in [-2.1, 2.1) and y in [-2.8, 2.6).
				pencil.transform.position = new Vector3 ((float)(random.NextDouble () * 4.2 - 2.1), (float)(random.NextDouble () * 5.4 - 2.8), 0);
				pencil.transform.localScale = new Vector3 (0.2f, 1, 1);
				pencil.GetComponent<SpriteRenderer> ().sortingOrder = i;
				// The transform scales the collider size, so with x scale 0.2 each pencil's hit
				// box is 0.24 by 1.6 world units.
				pencil.GetComponent<BoxCollider2D> ().size = new Vector2 (1.2f, 1.6f);
			}
		}
	}

	static void GameOverScene ()
	{
		Kept ();
		GameObject go = Make ("GameOver", typeof(GameOver), typeof(AddFullFrame), typeof(BannerAddImp), typeof(RateUsDropDown), typeof(SubmitScore));
		EngineHost.SetField (go.GetComponent<AddFullFrame> (), "_TextureDefaultAdd", Resources.Load<Texture2D> ("Add/baner"));
		EngineHost.SetField (go.GetComponent<SubmitScore> (), "_TextAsset", Countries ());
	}

	static void DiskScene ()
	{
		Kept ();
		Camera2D ();
		GameObject go = Make ("DiskModePlay", typeof(AudioSource), typeof(DiskModePlay));
		// The disk mode gets eleven clips, disk1 to disk11.
		EngineHost.SetField (go.GetComponent<DiskModePlay> (), "mClip", Clips ("disk", 11));
	}
}
