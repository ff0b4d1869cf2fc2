/*
 * Checks level select: which mode is selected and kept across starts, which of the eight levels
 * are locked at a given coin total, which popup a locked level or mode 4 brings, and how
 * installing a promoted app unlocks a level. Each test sets prefs through Play.Start and reads
 * visible UI images by name and GUI draw calls by texture. After a level starts, it also reads the
 * GameModel and GamePlay statics. Installs made through the Phone alias are undone in finally, so
 * later tests see no installed app.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Phone = android.content.pm.PackageManager;

public class LevelSelectTests
{
	/// <summary>
	/// The index is the level number. Baby, at 0, needs no coins; each later level opens at 300
	/// coins times its index, so Medium at 3 needs 900.
	/// </summary>
	static readonly string[] Levels = { "Baby", "Easy", "Normal", "Medium", "Hard", "Crazy", "Mad", "Expert" };

	/// <summary>
	/// First throws when no visible image has that name, so a missing button fails the test here.
	/// </summary>
	static Rect Ui(string name) => EngineHost.VisibleImages().First(i => i.gameObject.name == name).rect;

	static bool Visible(string name) => EngineHost.VisibleImages().Any(i => i.gameObject.name == name);

	static bool Drawn(string texture) => EngineHost.GuiCalls.Any(c => c.Texture == texture);

	// Where a sliding panel of the level select stands once it had time to come in (40: centred).
	static float Panel(string texture)
	{
		// Sixty frames are enough for the slide to finish. The panel texture's x is then 40 when
		// it is shown and beyond 480 when it has gone off to the right.
		Play.Frames(60);
		return Play.Find(texture).x;
	}

	// Into a level and back out again: level select starts anew.
	static void ReenterLevelSelect()
	{
		// Baby needs no coins, so this tap always starts a level. Two Backs leave it, and the
		// frame lets level select load afresh.
		Play.Tap(Ui("Baby"));
		Play.Back();
		Play.Back();
		Play.Frames(1);
		Assert.Equal("GameOption", EngineHost.SceneName);
	}

	[Fact]
	public void ModesAreKeptLockedLevelsShowThePopupAndOpenLevelsStartWithThreeLives()
	{
		// 600 coins open Baby through Normal (level 2) but not Medium (level 3, 900).
		Play.Start("GameOption", ("Coin", 600));
		Play.Tap(Play.Find("2p"));
		Assert.Equal(2, PlayerPrefs.GetInt("ToggaleSelection"));
		// Only this pref is kept, so drawing mode 2 proves that level select reads
		// ToggaleSelection when it starts.
		Play.Start("GameOption", ("Coin", 600), ("ToggaleSelection", 2));
		Assert.True(Drawn("2") && Drawn("1p"), "mode 2 stays selected across starts");
		Play.Tap(Ui("Medium"));
		Assert.Equal(40f, Panel("textpopup"));
		Assert.Contains("You have earned 600 coins", Play.Labels());
		Play.Tap(240, 750);
		Assert.True(Panel("textpopup") > 480, "a tap sends the coins popup away");
		Assert.Equal("GameOption", EngineHost.SceneName);
		Play.Tap(Ui("Normal"));
		Assert.Equal("GamePlay", EngineHost.SceneName);
		// Normal in mode 2 gives wire type 3, three lives and mode id 2.
		Assert.Equal((3, 3, 2), (GameModel.mWireTypeMode, GamePlay.mLifeCounter, GameModel.mGameModeId));
		Play.Start("GameOption");
		Play.Back();
		Assert.Equal("Menu", EngineHost.SceneName);
	}

	[Fact]
	public void EachLevelOpensAtItsThreeHundredCoinStepWithItsWireType()
	{
		// Wire type per level index. The last two share 13 and differ only in GameModel.mSingle: 1
		// for Mad and 2 for Expert.
		int[] wireTypes = { 1, 2, 3, 4, 5, 6, 13, 13 };
		for (int level = 1; level < Levels.Length; level++)
		{
			string name = Levels[level];
			// One coin short of the level's step. For example, Medium (level 3) with 899 coins
			// shows its lock and its coin cost while Normal is open.
			Play.Start("GameOption", ("Coin", 300 * level - 1));
			Assert.True(Visible(name + " lock") && Visible(name + " coins"), name);
			Assert.True(level == 1 || !Visible(Levels[level - 1] + " lock"), name);
			Play.Tap(Ui(name));
			Assert.Equal(40f, Panel("textpopup"));
			// At exactly 300 × level, the lock and cost go away and the next level shows its lock.
			Play.Start("GameOption", ("Coin", 300 * level));
			Assert.False(Visible(name + " lock") || Visible(name + " coins"), name);
			Assert.True(level == 7 || Visible(Levels[level + 1] + " lock"), name);
			Play.Tap(Ui(name));
			Assert.Equal("GamePlay", EngineHost.SceneName);
			Assert.Equal(wireTypes[level], GameModel.mWireTypeMode);
			if (level >= 6)
				Assert.Equal(level - 5, GameModel.mSingle);
		}
	}

	[Fact]
	public void ModeFourShowsItsNoticeForLevelsFromNineHundredCoins()
	{
		// 899 is below Medium's 900, so the coins popup comes up, not the mode-4 notice.
		Play.Start("GameOption", ("Coin", 899), ("ToggaleSelection", 4));
		Play.Tap(Ui("Medium"));
		Assert.Equal(40f, Panel("textpopup"));
		Assert.True(Play.Find("worn").x > 480, "below 900 coins it is the coins popup, not the notice");
		for (int level = 3; level < Levels.Length; level++)
		{
			// 2100 coins open every level (Expert needs 2100), so each tap from Medium upward
			// brings the worn notice.
			Play.Start("GameOption", ("Coin", 2100), ("ToggaleSelection", 4));
			Play.Tap(Ui(Levels[level]));
			Assert.Equal(40f, Panel("worn"));
			// While the notice is up, a tap on 1p only closes it: the mode and the scene stay as
			// they were.
			Play.Tap(Play.Find("1p"));
			Assert.Equal((4, "GameOption"), (GameModel.mGameModeId, EngineHost.SceneName));
		}
		// Once the notice has gone, 1p switches to mode 1 and a level starts straight away.
		Assert.True(Panel("worn") > 480);
		Play.Tap(Play.Find("1p"));
		Assert.Equal(1, GameModel.mGameModeId);
		Play.Tap(Ui("Expert"));
		Assert.Equal("GamePlay", EngineHost.SceneName);
	}

	[Fact]
	public void AnInstalledPromotedAppUnlocksItsLevelOnce()
	{
		try
		{
			// With no coins, Easy offers an unlock button but Crazy does not.
			Play.Start("GameOption");
			Assert.False(Visible("Unlock Crazy now"));
			Play.Tap(Ui("Unlock Easy now"));
			// The first tap goes to the promotion handler scene. After Back, the second tap shows
			// the promotion in place.
			Assert.Equal("ELNONOR_Promotion_Handler", EngineHost.SceneName);
			Play.Back();
			Play.Frames(1);
			Assert.Equal("GameOption", EngineHost.SceneName);
			Play.Tap(Ui("Unlock Easy now"));
			Play.Frames(1);
			// Texture 1 is the spinner drawn while the image downloads; four frames later it is
			// gone.
			Assert.True(Drawn("1"), "the spinner turns while the image loads");
			Play.Frames(4);
			Assert.False(Drawn("1"));
			Play.Tap(Play.Find("next"));
			Play.Tap(Play.Find("install"));
			Assert.True(Play.Printed("open URL: market://details?id=com.example.promo2"));
			Play.Frames(1);
			// Opening the store page alone credits nothing: coins stay at 0.
			Assert.Equal((0, "GameOption"), (PlayerPrefs.GetInt("Coin"), EngineHost.SceneName));
			// Once the app is installed, re-entering level select credits the unlock: level1 is
			// set to 1 and 300 coins are added.
			Phone.Install("com.example.promo2");
			ReenterLevelSelect();
			Assert.Equal((1, 300), (PlayerPrefs.GetInt("level1"), PlayerPrefs.GetInt("Coin")));
			Assert.False(Visible("Easy lock") || Visible("Unlock Easy now"));
			// 1200 is set so that a second credit would show. Re-entering leaves it at 1200, so
			// the credit comes once.
			PlayerPrefs.SetInt("Coin", 1200);
			ReenterLevelSelect();
			Assert.Equal(1200, PlayerPrefs.GetInt("Coin"));
			Play.Tap(Ui("Unlock Crazy now"));
			Play.Frames(2);
			Play.Tap(Play.Find("next"));
			Play.Tap(Play.Find("install"));
			Assert.True(Play.Printed("open URL: https://play.google.com/store/apps/details?id=com.example.promo3"), "the installed app is no longer listed");
			Phone.Install("com.example.promo3");
			ReenterLevelSelect();
			// Crazy is credited under level2: 1200 + 300 = 1500.
			Assert.Equal((1, 1500), (PlayerPrefs.GetInt("level2"), PlayerPrefs.GetInt("Coin")));
			Assert.False(Visible("Crazy lock") || Visible("Unlock Crazy now"));
		}
		finally
		{
			Phone.Uninstall("com.example.promo2");
			Phone.Uninstall("com.example.promo3");
		}
	}
}
