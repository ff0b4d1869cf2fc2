using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests
{
	// The house banner BannerLoad fetched: a frame of the square-ad GIF of a promoted app.
	static Rect HouseBanner() => EngineHost.GuiCalls.Last(c => c.Texture != null && c.Texture.StartsWith("com.example.promo")).Rect;

	// The next round is lost: the game-over scene again (the first one only fetches the ad).
	static void GameOverAgain()
	{
		EngineHost.LoadScene("GameOver");
		Play.Frames(3);
	}

	[Fact]
	public void TheServersAdCoversTheGameOverItsTapOpensItsLinkAndCloseFetchesTheNext()
	{
		Play.Start("GameOver");
		Play.Frames(3);
		Assert.False(Play.Shows("x"));
		// The ad server hands them out in turn; a tap on the close button fetches twice.
		// A banner decoded from its image has no name; a GIF's frames are named after the file.
		(string link, string image)[] ads = { ("market://details?id=com.example.ad1", ""), ("http://www.ads.example/offer", ""),
			("sms:5550100", ""), ("market://details?id=com.example.ad2", "small.gif"), ("tel://5550100", "small.gif") };
		foreach ((string link, string image) in ads)
		{
			GameOverAgain();
			GuiCall[] fullScreen = EngineHost.GuiCalls.Where(c => c.Rect == new Rect(0, 0, 480, 800)).ToArray();
			Assert.Equal(2, fullScreen.Length); // black, then the ad
			Assert.Equal(image, fullScreen[1].Texture.Split('#')[0]);
			Assert.True(Play.Shows("x") && !Play.Shows("OverTitle"), "the ad covers the screen");
			Assert.Contains(EngineHost.GuiCalls, c => c.Rect == new Rect(0, 720, 480, 80)); // the house banner, moved down
			Play.Tap(240, 400);
			Assert.True(Play.Printed("open URL: " + link), link);
			Play.Tap(Play.Find("x"));
			Assert.True(Play.Shows("OverTitle"), "close hides the ad");
			Play.Frames(5);
		}
	}

	[Fact]
	public void WithTheSdkChosenTheInterstitialShowsAndItsCloseCallsBack()
	{
		Play.Start("GameOver");
		InitializeAddHandler._isAddRequestFromGoogle = true;
		GameOverAgain();
		Assert.True(Play.Printed("interstitial shown"));
		Assert.True(Play.Shows("OverTitle") && !Play.Shows("x"), "closed: the game-over screen is back");
		Assert.True(InitializeAddHandler._GoogleIntertitalFullAd._isGoogleInterstitialLoaded, "the next one is requested");
	}

	[Fact]
	public void TheAdsStatusIsReadAtStartAndTheBannersFollowTheGame()
	{
		Play.Start("Menu");
		Play.Frames(5);
		Assert.False(InitializeAddHandler.mIsApplicationFullVersion);
		Assert.Equal(0, InitializeAddHandler.mBeginingTiming);
		Play.Tap(Play.Find("buttonyes"));
		Play.Tap(Play.Find("1"));
		Play.Frames(3);
		Assert.Equal("GameOption", EngineHost.SceneName);
		Assert.Equal(new Rect(0, 0, 480, 80), HouseBanner());
		Play.Tap(EngineHost.VisibleImages().First(i => i.gameObject.name == "Baby").rect);
		Assert.True(Play.Printed("banner hidden: top"));
		Play.Frames(60);
		Play.Back();
		Play.Back();
		Assert.Equal("GameOption", EngineHost.SceneName);
		Assert.Equal("banner shown: top", EngineHost.Printed.Last(p => p.StartsWith("banner")));
	}
}
