/*
 * Covers the main menu and what hangs off it: the sound prompt with its promotion carousel, the
 * menu buttons and pages, the buy button, the world leaderboard, the rate-us dialog, the About
 * password prompt, the exit screen and the native toast. Most tests start Menu, answer the sound
 * prompt with buttonno and tap buttons found by texture name. Effects are checked through lines
 * the engine host prints, such as opened URLs, intents and e-mails. Restart carries chosen int
 * prefs into a fresh start, which the start-count rules need. Network tests run inside
 * Play.OwnServer, or through a closed port so that requests fail.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Phone = android.content.pm.PackageManager;

public class MenuTests
{
	// A new start of the game that keeps these prefs from the last one.
	static void Restart(string scene, params string[] kept) =>
		Play.Start(scene, kept.Where(PlayerPrefs.HasKey).Select(k => (k, PlayerPrefs.GetInt(k))).ToArray());

	/// <summary>
	/// Throws if no object carries the AudioPlayer tag or it has no AudioSource.
	/// </summary>
	static bool MusicPlays() => GameObject.FindGameObjectWithTag("AudioPlayer").GetComponent<AudioSource>().isPlaying;

	// The promotion carousel of the sound prompt and the exit screen.
	static void TapBanner() => Play.Tap(240, 300);

	static void TapArrow(string arrow)
	{
		Play.Tap(Play.Find(arrow));
		Play.Frames(2); // the next banner downloads
	}

	[Fact]
	public void SoundPromptYesTurnsSoundOnNoAndBackTurnItOffAndItsCarouselLinksToTheShownItem()
	{
		Play.Start("Menu", ("lastScene", 0)); // a second start shows the second item
		Play.Frames(2);
		Assert.True(Play.Shows("sound_text") && !Play.Shows("default_banner"), "the loaded banner is drawn in the prompt");
		TapBanner();
		Assert.True(Play.Printed("open URL: market://details?id=com.example.promo3"));
		Play.Tap(Play.Find("buttonyes"));
		Play.Frames(1);
		Assert.True(GameModel._isSoundEnabled && MusicPlays() && Play.Shows("title"));
		// Answering yes also sets rate to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("rate"));
		// A start without lastScene shows the prompt again, so no can be tried.
		Play.Start("Menu");
		Play.Tap(Play.Find("buttonno"));
		Play.Frames(1);
		Assert.True(!GameModel._isSoundEnabled && !MusicPlays() && Play.Shows("title"));
		Play.Start("Menu");
		// Back answers the prompt like no: sound stays off and the prompt closes.
		Play.Back();
		Play.Frames(1);
		Assert.True(!GameModel._isSoundEnabled && Play.Shows("title") && !Play.Shows("sound_text"));
	}

	[Fact]
	public void CarouselArrowsWrapBothWaysAndItemsOfInstalledAppsAreLeftOut()
	{
		Play.Start("Menu"); // a first start: no item chosen yet, the house banner shows and opens the house page
		Play.Frames(2);
		Assert.True(Play.Shows("default_banner"));
		TapBanner();
		Assert.Equal("open URL: http://promo.example", EngineHost.Printed.Last());
		// Left from the house banner lands on promo3, and right from there wraps to promo1, so the
		// arrows wrap at both ends.
		TapArrow("left_button");
		TapBanner();
		Assert.Equal("open URL: market://details?id=com.example.promo3", EngineHost.Printed.Last());
		TapArrow("rihgt_button");
		TapBanner();
		Assert.Equal("open URL: market://details?id=com.example.promo1", EngineHost.Printed.Last());
		TapArrow("left_button");
		TapBanner();
		Assert.Equal("open URL: market://details?id=com.example.promo3", EngineHost.Printed.Last());
		// Two rights from promo3 lead back to promo3. The carousel holds two items here, and the
		// item whose download failed still counts as a step.
		Play.Through(Play.ClosedPort(), () => TapArrow("rihgt_button")); // that banner's download fails
		Assert.False(Play.Shows("progress1") || Play.Shows("progress2"), "no spinner over a failed download");
		TapArrow("rihgt_button");
		TapBanner();
		Assert.Equal("open URL: market://details?id=com.example.promo3", EngineHost.Printed.Last());
		// With promo1 installed, only promo3 is left. Finally uninstalls promo1 so that later
		// tests see both items.
		Phone.Install("com.example.promo1");
		try
		{
			Play.Start("Menu", ("lastScene", 0));
			Play.Frames(2);
			Assert.False(Play.Shows("left_button") || Play.Shows("rihgt_button"), "one item: no arrows");
			TapBanner();
			Assert.Equal("open URL: market://details?id=com.example.promo3", EngineHost.Printed.Last());
		}
		finally { Phone.Uninstall("com.example.promo1"); }
	}

	[Fact]
	public void MainMenuButtonsOpenTheirPagesAndBackLeavesForTheExitScreen()
	{
		Play.Start("Menu");
		Play.Tap(Play.Find("buttonno"));
		// Buttons 2 and 4 open their pages. Button 3 sends a share intent, which is printed one
		// frame later.
		Play.Tap(Play.Find("2"));
		Assert.True(Play.Printed("open URL: http://store.example/UC.ASPX?type=2"));
		Play.Tap(Play.Find("4"));
		Assert.True(Play.Printed("open URL: https://www.facebook.com/"));
		Play.Tap(Play.Find("3"));
		Play.Frames(1);
		Assert.Contains(EngineHost.Printed, p => p.StartsWith("intent: android.intent.action.SEND type=text/plain")
			&& p.Contains("SUBJECT=\"Game for You\"") && p.Contains("Pick A Pencil") && p.Contains(" https://play.google.com/store/apps/details?id=com.example.pickapencil\""));
		foreach (string page in new[] { "Help", "About" })
		{
			// Button 6 opens Help and button 7 opens About; Back from either returns to the title.
			Play.Tap(Play.Find(page == "Help" ? "6" : "7"));
			Assert.True(Play.Shows(page) && !Play.Shows("title"));
			Play.Back();
			Play.Frames(1);
			Assert.True(Play.Shows("title"));
		}
		// Back from the menu itself goes to the Promotion scene, the exit screen.
		Play.Back();
		Play.Frames(1);
		Assert.Equal("Promotion", EngineHost.SceneName);
		Play.Start("Menu");
		Play.Tap(Play.Find("buttonno"));
		// Button 1 opens level select.
		Play.Tap(Play.Find("1"));
		Assert.Equal("GameOption", EngineHost.SceneName);
	}

	[Fact]
	public void TheBuyButtonShowsFromTheFourthStartAndOpensTheFullVersionsStorePage()
	{
		// Only usages is kept, so each restart counts one more start. The buy button shows at the
		// fourth start and not before.
		for (int start = 1; start <= 4; start++)
		{
			if (start == 1) Play.Start("Menu"); else Restart("Menu", "usages");
			Play.Tap(Play.Find("buttonno"));
			Assert.Equal(start == 4, Play.Shows("buy_211x711"));
		}
		Play.Tap(Play.Find("buy_211x711"));
		Assert.True(Play.Printed("open URL: market://details?id=com.example.pickapencilfull"));
	}

	[Fact]
	public void WorldLeaderboardListsTheServersScoresAndBackReturnsToTheMenu()
	{
		Play.OwnServer(() =>
		{
			Play.Start("Menu");
			// Underscores in stored names and countries show as spaces, and rows are ranked from
			// high score to low.
			Play.Score("Ann_Lee", "India", 120);
			Play.Score("Bob", "United_States", 340);
			Play.Tap(Play.Find("buttonno"));
			Play.Tap(Play.Find("5"));
			Play.Frames(2);
			Assert.Equal("1. Bob   United States   340 | 2. Ann Lee   India   120", Play.Labels());
			Play.Back();
			Play.Frames(1);
			Assert.True(Play.Shows("title"));
		});
		// The same path is then run through a closed port, so the request fails.
		Play.Through(Play.ClosedPort(), () =>
		{
			Play.Start("Menu");
			Play.Tap(Play.Find("buttonno"));
			Play.Tap(Play.Find("5"));
			Play.Frames(2);
			Assert.True(Play.Shows("menu-bg") && Play.Labels() == "" && !Play.Shows("title"), "a failed request lists nothing");
			Play.Back();
			Play.Frames(1);
			Assert.True(Play.Shows("title"));
		});
	}

	[Fact]
	public void LeaderboardTextIsReadIntoRowsAndTheTopEntry()
	{
		Play.OwnServer(() =>
		{
			// With no scores stored, the top entry reads Not Found.
			Play.Start("GameOver");
			Play.Frames(3);
			Assert.Contains("Name: Not Found", Play.Labels());
			Play.Score("cy", "x", 7);
			Play.Score("zed_o_neil", "New_Zealand", 95);
			Play.Score("Al", "India", 60);
			Play.Start("GameOver");
			Play.Frames(3);
			// The top entry capitalises the first letter of the name, while the leaderboard list
			// keeps it as stored; both turn underscores into spaces.
			Assert.Contains("Name: Zed o neil | Score: 95 | Coutry: New Zealand", Play.Labels());
			Play.Start("Menu");
			Play.Tap(Play.Find("buttonno"));
			Play.Tap(Play.Find("5"));
			Play.Frames(2);
			Assert.Equal("1. zed o neil   New Zealand   95 | 2. Al   India   60 | 3. cy   x   7", Play.Labels());
		});
	}

	// The rate-us dialog over the menu, once the sound prompt is answered.
	static bool RateUsShows()
	{
		// The sound prompt is answered first when it is still up, so the menu title is drawn under
		// the dialog.
		if (Play.Shows("buttonno"))
			Play.Tap(Play.Find("buttonno"));
		return Play.Shows("smilely1") && Play.Shows("title");
	}

	[Fact]
	public void RateUsAtMenuStartMailsFeedbackForALowSmileyAndThenStaysAway()
	{
		// GoodPlayer set to 1 and RateUSCount set to 1 bring the dialog at this start.
		Play.Start("Menu", ("GoodPlayer", 1), ("RateUSCount", 1));
		Assert.True(RateUsShows());
		Play.Tap(Play.Find("smilely2"));
		Assert.True(Play.Printed("e-mail: feedback for Pick A Pencil (com.example.pickapencil)"));
		// Once RatedApp is 1, the dialog stays away at the next starts.
		Assert.True(!Play.Shows("smilely1") && PlayerPrefs.GetInt("RatedApp") == 1);
		Restart("Menu", "GoodPlayer", "RateUSCount", "RatedApp");
		Restart("Menu", "GoodPlayer", "RateUSCount", "RatedApp");
		Assert.False(RateUsShows());
	}

	[Fact]
	public void RateUsComesEverySecondMenuStartToAGoodPlayerAndCloseOrBackOnlyHideIt()
	{
		// Without GoodPlayer, the dialog does not show even with RateUSCount set.
		Play.Start("Menu", ("RateUSCount", 1));
		Assert.False(RateUsShows(), "not a good player");
		// A first start without RateUSCount shows no dialog.
		Play.Start("Menu", ("GoodPlayer", 1));
		Assert.False(RateUsShows(), "first start");
		Play.Tap(Play.Find("1"));
		Play.Back(); // level select back to the menu: a second menu start in the same run
		Play.Frames(1);
		Assert.False(RateUsShows(), "skipped once, it waits for the next run");
		Restart("Menu", "GoodPlayer", "RateUSCount");
		Assert.False(RateUsShows());
		// Two runs on, the dialog shows, since it comes every second start.
		Restart("Menu", "GoodPlayer", "RateUSCount");
		Assert.True(RateUsShows());
		// Exit only hides the dialog and leaves RatedApp unset, so it comes back two starts later.
		Play.Tap(Play.Find("exit"));
		Assert.False(Play.Shows("smilely1"));
		Restart("Menu", "GoodPlayer", "RateUSCount", "RatedApp");
		Restart("Menu", "GoodPlayer", "RateUSCount", "RatedApp");
		Assert.True(RateUsShows(), "closing is no answer");
		// Back hides the dialog too: the scene stays Menu and RatedApp stays 0.
		Play.Back();
		Play.Frames(1);
		Assert.True(!Play.Shows("smilely1") && EngineHost.SceneName == "Menu" && PlayerPrefs.GetInt("RatedApp") == 0);
	}

	[Fact]
	public void SmileysOneToThreeMailFeedbackAndFourAndFiveOpenTheStorePage()
	{
		// Each smiley gets a fresh start and its own dialog. Smileys 1 to 3 mail feedback, 4 and 5
		// open the store page, and every one sets RatedApp.
		for (int smiley = 1; smiley <= 5; smiley++)
		{
			Play.Start("Menu", ("GoodPlayer", 1), ("RateUSCount", 1));
			Assert.True(RateUsShows());
			Play.Tap(Play.Find("smilely" + smiley));
			Assert.Equal(smiley <= 3, Play.Printed("e-mail: feedback"));
			Assert.Equal(smiley > 3, Play.Printed("open URL: market://details?id=com.example.pickapencil"));
			Assert.Equal(1, PlayerPrefs.GetInt("RatedApp"));
		}
	}

	[Fact]
	public void AboutPageTenTapsAskForThePasswordWhichTheServerRefuses()
	{
		Play.Start("Menu");
		Play.Tap(Play.Find("buttonno"));
		Play.Tap(Play.Find("7"));
		// Ten taps at this point on the About page bring up the password prompt with its edit
		// field.
		for (int i = 0; i < 10; i++)
			Play.Tap(240, 600);
		Play.Tap(Play.Find("edit"));
		Assert.NotNull(EngineHost.Keyboard);
		Program.Type("letmein");
		Assert.True(Play.Shows("letmein"));
		Play.Tap(Play.Find("submit"));
		Assert.Contains("Sorry  Password \n\n is not Match", Play.Labels());
		Play.Tap(Play.Find("ok"));
		Play.Frames(1);
		Assert.True(Play.Shows("About") && !Play.Shows("Alert"));
		for (int i = 0; i < 10; i++)
			Play.Tap(240, 600);
		Play.Tap(Play.Find("submit")); // an empty password
		Assert.True(Play.Shows("Alert"));
		Play.Back();
		Play.Frames(1);
		// Back from the alert loads Menu a second time in the run, and the refused password has
		// written no Coin pref.
		Assert.Equal(2, EngineHost.Printed.Count(p => p == "scene loaded: Menu"));
		Assert.True(Play.Shows("title") && !PlayerPrefs.HasKey("Coin"));
	}

	[Fact]
	public void ExitScreenNoReturnsToTheMenuYesQuitsAndItsBannerOpensItsItem()
	{
		// lastScene 0 picks the item that the exit screen's banner shows, promo1 here.
		Play.Start("Menu", ("lastScene", 0));
		Play.Tap(Play.Find("buttonno"));
		Play.Back();
		Play.Frames(2);
		Assert.True(EngineHost.SceneName == "Promotion" && Play.Shows("exit"));
		TapBanner();
		Assert.Equal("open URL: market://details?id=com.example.promo1", EngineHost.Printed.Last());
		Play.Tap(Play.Find("buttonno"));
		Play.Frames(1);
		Assert.True(EngineHost.SceneName == "Menu" && Play.Shows("title"));
		Play.Back();
		Play.Frames(1);
		// Back from the menu opens the exit screen again, and yes asks the engine to quit.
		Play.Tap(Play.Find("buttonyes"));
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void NativeBridgeShowsATimedToastAndOffTheNetworkOpensTheHousePage()
	{
		Play.Start("GamePlay");
		Play.SendTargetAway();
		// Four pencils are picked from the top down, ten frames apart, which brings the timed
		// toast.
		for (int n = Scenes.PENCILS; n > Scenes.PENCILS - 4; n--, Play.Frames(10))
			Play.Tap(EngineHost.VisibleSprites().Last(s => s.ObjectName == "obj" + n).Rect);
		Assert.True(Play.Printed("toast: Well done! Pick topmost pencil and enjoy. (4 s)"));
		Play.Through(Play.ClosedPort(), () =>
		{
			Play.Start("Menu");
			// Off the network the ad timing is 1 and no arrows show, so the banner opens the house
			// page.
			Assert.Equal(1, InitializeAddHandler.mBeginingTiming);
			Assert.False(Play.Shows("left_button"));
			TapBanner();
			Assert.True(Play.Printed("open URL: http://promo.example"));
		});
	}
}
