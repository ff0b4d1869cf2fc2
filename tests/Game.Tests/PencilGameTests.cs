/*
 * Plays rounds of the pencil game: picks taken off the top of the stack, misses, lives, the score
 * and coin rules, the targets that each mode and stored round set, the unlock banner and the pause
 * menu. Pick taps the last visible obj sprite, taken as the topmost pencil, and Miss taps an empty
 * corner. Rounds start through Play.StartLevel or Play.Start with prefs. Results are read from the
 * GameModel and GamePlay statics, stored prefs, GUI draw calls, labels and the count of printed
 * scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PencilGameTests
{
	static SpriteView Top => EngineHost.VisibleSprites().Last(s => s.ObjectName.StartsWith("obj"));

	static void Pick(int count = 1)
	{
		// The three frames after each tap let the pick leave before Top is read again.
		for (int i = 0; i < count; i++)
		{
			Play.Tap(Top.Rect);
			Play.Frames(3);
		}
	}

	// A tap in the corner, where no pencil lies; then the red flash passes.
	static void Miss()
	{
		Play.Tap(5, 795);
		Play.Frames(25);
	}

	static bool Drawn(string texture) => EngineHost.GuiCalls.Any(c => c.Texture == texture);

	/// <summary>
	/// A new round reloads GamePlay, so a count of 2 after one round means the next round has
	/// begun.
	/// </summary>
	static int Loads(string scene) => EngineHost.Printed.Count(p => p == "scene loaded: " + scene);

	/// <summary>
	/// Samples the top pencil's alpha over 20 frames. A set of {0, 1} means it blinks; {1} means it
	/// is steady.
	/// </summary>
	static HashSet<float> TopAlphas()
	{
		var alphas = new HashSet<float>();
		for (int i = 0; i < 20; i++, Play.Frames(1))
			alphas.Add(Top.Renderer.color.a);
		return alphas;
	}

	[Fact]
	public void ARoundOfPicksReachesTheTargetAndMissesEndTheGame()
	{
		Play.Start("GameOption");
		Play.Tap(EngineHost.VisibleImages().First(i => i.gameObject.name == "Baby").rect);
		Play.Frames(70);
		Assert.Equal(20f, Play.Find("tpopup1").x);
		Assert.Contains("Pick 20 Pencils", Play.Labels());
		Play.Tap(240, 400);
		Play.Frames(20);
		Assert.True(Play.Find("tpopup1").x < -400, "a tap sends the target popup away");
		Assert.Equal(new[] { 0f, 1f }, TopAlphas().Order());
		// Picks go from obj130 downward, one number per pick.
		Assert.Equal("obj130", Top.ObjectName);
		Pick();
		Assert.Equal("obj129", Top.ObjectName);
		Pick(19);
		Assert.True(Play.Printed("toast: Well done! Pick topmost pencil and enjoy."));
		Play.Frames(60);
		Assert.Equal(2, Loads("GamePlay"));
		Assert.True(Drawn("tcompleted"));
		// Score 40 is 2 per pick × 20. The next round shows 0 of 35 and 3 lives. The 12 coins are
		// 3 per fifth pick × 4 fifths.
		Assert.Contains("00000040 | 00/35 | 03 | Pick 35 Pencils | 00012", Play.Labels());
		Play.Tap(240, 400);
		Play.Frames(20);
		Assert.Equal(new[] { 1f }, TopAlphas());
		Miss();
		Miss();
		// In the second round each miss costs a life, so two misses leave one.
		Assert.Contains("01", Play.Labels().Split(" | "));
		Miss();
		Assert.True(Drawn("over"));
		Play.Frames(100);
		Assert.Equal("GameOver", EngineHost.SceneName);
	}

	[Fact]
	public void EveryFifthPickPaysCoinsByTheTotalCoinTier()
	{
		// Pay per fifth pick is 3 up to 600 total coins, 2 up to 1500 and 1 above that. Ten picks
		// pay twice, so 1500 becomes 1500 + 2 × 2 = 1504.
		foreach ((int coins, int pay) in new[] { (600, 3), (601, 2), (1500, 2), (1501, 1) })
		{
			Play.StartLevel(1, ("Coin", coins));
			Pick(4);
			Assert.Equal((8, coins), (GameModel.mScore, PlayerPrefs.GetInt("Coin")));
			Pick(6);
			Assert.Equal((20, coins + 2 * pay), (GameModel.mScore, PlayerPrefs.GetInt("Coin")));
		}
	}

	[Fact]
	public void StreaksOfFiveTenAndFifteenGiveBonusesAndALifeOnlyBelowThree()
	{
		Play.StartLevel(3);
		// Picks score 2 each, and streaks add bonuses of 5, 10 and 15. For example, after five
		// picks the total is 10 + 5 = 15, and after fifteen it is 30 + 5 + 10 + 15 = 60.
		foreach ((int picks, int score) in new[] { (4, 8), (1, 15), (5, 35), (5, 60) })
		{
			Pick(picks);
			Assert.Equal(score, GameModel.mScoreInf);
		}
		Assert.True(Drawn("3"), "the fifteen bonus rises");

		// Round 3 is stored with a target of 100, so these 30 picks do not end the round.
		Play.StartLevel(1, ("GameState11", 3), ("TargetWire11", 100));
		// At three lives, fifteen in a row add no life, and texture 4 rises only when a life is
		// given.
		Pick(15);
		Assert.Equal((3, false), (GamePlay.mLifeCounter, Drawn("4")));
		// The miss costs a life and breaks the streak, so the life comes back only on the
		// fifteenth pick of a new streak.
		Miss();
		Pick(14);
		Assert.Equal(2, GamePlay.mLifeCounter);
		Pick();
		Assert.Equal((3, true), (GamePlay.mLifeCounter, Drawn("4")));
	}

	[Fact]
	public void MissesCostNothingWhileLearningFourPointsInModeThreeAndTimeRunsOut()
	{
		Play.StartLevel(1);
		// Misses cost no life while fewer than four pencils have been picked; after the fourth
		// pick, one does.
		Miss();
		Pick(3);
		Miss();
		Assert.Equal(3, GamePlay.mLifeCounter);
		Pick();
		Miss();
		Assert.Equal(2, GamePlay.mLifeCounter);

		Play.StartLevel(3);
		// Mode 3 takes 4 points per miss instead of a life: -4 + 8 - 12 = -8, and no game over
		// follows.
		Miss();
		Assert.Equal(-4, GameModel.mScoreInf);
		Assert.Contains("-00000004", Play.Labels());
		Pick(4);
		for (int i = 0; i < 3; i++)
			Miss();
		Assert.Equal((-8, false), (GameModel.mScoreInf, Drawn("over")));

		Play.StartLevel(2);
		Pick(5);
		// At 30 frames a second, this is the 30 seconds of the mode-2 target running out.
		Play.Frames(30 * 30);
		Assert.True(Drawn("timeover"));
		Play.Frames(100);
		Assert.Equal("GameOver", EngineHost.SceneName);
	}

	[Fact]
	public void TargetsFollowTheModeAndTheStoredRound()
	{
		Play.StartLevel(1, ("GameState11", 1));
		Assert.Contains("Pick 35 Pencils", Play.Labels());
		Play.StartLevel(2);
		Assert.Contains("Pick 30 Pencils in 30 Seconds", Play.Labels());
		// Reaching 30 in time moves mode 2 on to 60 pencils in 60 seconds.
		Pick(30);
		Play.Frames(60);
		Assert.Contains("Pick 60 Pencils in 60 Seconds", Play.Labels());
		Play.StartLevel(3);
		// Mode 3 shows the popup without any count to reach.
		Assert.True(Drawn("tpopup") && !Play.Shows("Pick "));

		// GameState11 holds the stored round. Round 2 targets 50, and meeting it stores round 3
		// with a target of 55.
		Play.StartLevel(1, ("GameState11", 2));
		Assert.Contains("Pick 50 Pencils", Play.Labels());
		Pick(50);
		Play.Frames(60);
		Assert.Equal((55, 3), (PlayerPrefs.GetInt("TargetWire11"), PlayerPrefs.GetInt("GameState11")));
		Assert.Contains("Pick 55 Pencils", Play.Labels());

		Play.StartLevel(4);
		// The colour's display name is the third field of the GameModel.mColor entry chosen by
		// GamePlay.mColor.
		string colour = GameModel.mColor[GamePlay.mColor][2];
		Assert.Contains("Pick 9 " + colour + " Pencils in 30 Sec", Play.Labels());
		// Taps until GamePlay loads a second time. Only a pencil whose sprite name matches the
		// target colour adds one to mPickedWire.
		while (Loads("GamePlay") == 1)
		{
			int picked = GamePlay.mPickedWire;
			bool counts = Top.SpriteName == GamePlay.mTargetColor.ToString();
			Play.Tap(Top.Rect);
			Assert.Equal(picked + (counts ? 1 : 0), GamePlay.mPickedWire);
			Play.Frames(3);
		}
		Play.Frames(60);
		// The next round stores 60 seconds as its time and doubles the count to 18.
		Assert.Equal(60, PlayerPrefs.GetInt("TargetTime14"));
		Assert.Contains("Pick 18 " + GameModel.mColor[GamePlay.mColor][2] + " Pencils in 60 Sec", Play.Labels());
		Assert.True(GamePlay.mTargetColor >= 4, "the next round takes the other colours");
	}

	[Fact]
	public void TheUnlockBannerStepsOnceAFrameThroughEachThreeHundredCoins()
	{
		// UnlockId climbs toward coins / 300, rounded down, and the banner is drawn only when it
		// moved: 299 gives 0, 2099 stays at 6, and 2100 reaches 7.
		foreach ((int coins, int from, int to) in new[] { (299, 0, 0), (2099, 6, 6), (2100, 6, 7) })
		{
			Play.Start("GamePlay", ("Coin", coins), ("UnlockId", from));
			Play.Frames(2);
			Assert.Equal((to, to > from), (PlayerPrefs.GetInt("UnlockId"), Drawn("congratulation")));
		}
		// At 900 coins it is already 1 at start, rises one per frame to 3, and the banner clears
		// within 150 frames.
		Play.Start("GamePlay", ("Coin", 900));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockId"));
		Play.Frames(1);
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockId"));
		Play.Frames(3);
		Assert.Equal((3, true), (PlayerPrefs.GetInt("UnlockId"), Drawn("congratulation")));
		Play.Frames(150);
		Assert.False(Drawn("congratulation"));
	}

	[Fact]
	public void ThePauseMenuResumesRestartsRatesSubmitsAndLeaves()
	{
		Play.StartLevel(3);
		Play.Back();
		Assert.True(Drawn("title"));
		// Before any pick the menu has a single texture 1, Resume. After picks a second one
		// appears, the Submit button, kept as submit.
		Assert.Single(EngineHost.GuiCalls, c => c.Texture == "1");
		Play.Tap(Play.Find("1"));
		Assert.True(Drawn("infinityBar") && !Drawn("title"), "Resume");
		Pick(3);
		Play.Back();
		Rect submit = Play.Find("1");
		Assert.Equal(2, EngineHost.GuiCalls.Count(c => c.Texture == "1"));
		Play.Tap(Play.Find("soundoff"));
		Assert.True(GameModel._isSoundEnabled && Drawn("soundon"));
		Play.Tap(Play.Find("soundon"));
		Assert.False(GameModel._isSoundEnabled);
		// promo0 opens its store page.
		Play.Tap(Play.Find("promo0"));
		Assert.True(Play.Printed("open URL: market://details?id=com.meltevo.pickawire2"));
		Play.Tap(submit);
		Assert.True(SubmitScore.isSubmitScorePopupIsOpen && Drawn("submit"));
		Play.Back();
		Play.Frames(1);
		Assert.True(Drawn("title") && !SubmitScore.isSubmitScorePopupIsOpen, "back closes the submit popup");
		// Button 2 restarts: GamePlay loads again and no pencils are picked.
		Play.Tap(Play.Find("2"));
		Assert.Equal((2, 0), (Loads("GamePlay"), GamePlay.mPickedWire));
		Play.Frames(1);
		Play.Back();
		Play.Tap(Play.Find("3"));
		Assert.True(AlertHandlerPlugin.IsAppShowingDialog() && Drawn("smilely5"), "Rate us opens the smiley dialog");
		Play.Back();
		// Back from the smiley dialog ends at level select.
		Assert.Equal("GameOption", EngineHost.SceneName);
	}
}
