using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DiskTests
{
	// The disks as drawn, bottom layer first: between the background and the bar.
	static List<Rect> Disks() => EngineHost.GuiCalls.SkipWhile(c => c.Texture != "bg").Skip(1)
		.TakeWhile(c => c.Texture != "bar" && c.Texture != "infinityBar").Select(c => c.Rect).ToList();

	static void Dismiss()
	{
		Play.Frames(60);
		Play.Tap(240, 400);
		Play.Frames(30);
	}

	// The mode is chosen in level select; the disk game has no way in from there, so it is started by name, as the Player's command line does.
	static void DiskGame(int mode)
	{
		Play.Start("GameOption");
		Play.Tap(Play.Find(mode + "p"));
		EngineHost.LoadScene("DiskModePlay");
		Dismiss();
	}

	// Taps each disk of the layers from the top down to the given one, letting each fall away.
	static void Clear(List<Rect> disks, int from, int to)
	{
		for (int i = to - 1; i >= from; i--, Play.Frames(30))
			Play.Tap(disks[i]);
	}

	[Fact]
	public void TopDisksScoreABurnedOneCostsALifeThePauseMenuRatesAndLivesEnd()
	{
		Play.Start("DiskModePlay");
		Play.Frames(9);
		Assert.Equal(10, Disks().Count);
		Dismiss();
		List<Rect> disks = Disks();
		Assert.Equal(54, disks.Count);
		Assert.Contains("L: 04", Play.Labels());
		Play.Tap(disks[53]);
		Assert.Contains("00000005", Play.Labels());
		Play.Frames(30);
		Assert.Equal(53, Disks().Count);
		Play.Tap(disks[5]);
		Assert.True(Play.Shows("red"), "the wrong disk burns");
		Assert.Contains("02", Play.Labels().Split(" | "));
		Play.Frames(30);
		Play.Back();
		Play.Tap(Play.Find("3"));
		Play.Tap(Play.Find("1"));
		Assert.True(Play.Printed("open URL: market://details?id=com.example.pickapencil"));
		Play.Tap(Play.Find("2"));
		Assert.True(Play.Printed("open URL: mailto:support@studio.example?subject=Feedback%20for%20Pick%20A%20Pencil(A)"));
		Play.Back();
		Play.Tap(Play.Find("1"));
		for (int i = 0; i < 2; i++, Play.Frames(30))
			Play.Tap(disks[5]);
		Assert.True(Play.Shows("over"));
		Play.Frames(150);
		Assert.Equal("GameOver", EngineHost.SceneName);
	}

	[Fact]
	public void ClearedLayersGiveCoinsTheRoundRepeatsAndMode3MissesCostTenPoints()
	{
		DiskGame(3);
		List<Rect> disks = Disks();
		for (int i = 0; i < 3; i++, Play.Frames(30))
			Play.Tap(disks[5]);
		Assert.Contains("-00000030", Play.Labels());
		Assert.Equal("DiskModePlay", EngineHost.SceneName);
		int[] layers = { 0, 13, 27, 39, 54 };
		string[] coins = { "00020", "00015", "00010", "00005" };
		for (int layer = 3; layer >= 0; layer--)
		{
			Clear(disks, layers[layer], layers[layer + 1]);
			Assert.Contains(coins[layer], Play.Labels());
		}
		Assert.Equal(20, PlayerPrefs.GetInt("3Coin"));
		Play.Frames(60);
		Assert.Equal(54, Disks().Count);
		Assert.Contains("00000240", Play.Labels());
	}

	[Fact]
	public void Mode2EndsAfterSixtySeconds()
	{
		DiskGame(2);
		Assert.Contains("00:00:59", Play.Labels());
		Play.Frames(1740);
		Assert.False(Play.Shows("timeover"));
		Play.Frames(60);
		Assert.True(Play.Shows("timeover"));
		Play.Frames(200);
		Assert.Equal("GameOver", EngineHost.SceneName);
	}
}
