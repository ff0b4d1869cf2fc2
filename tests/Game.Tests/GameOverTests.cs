/*
 * Drives the game-over screen: each test loses a mode-1 round on the first level and then checks
 * the labels, buttons and popups that follow. Tests that need leaderboard entries run inside
 * Play.OwnServer and seed them with Play.Score before the round ends, because the screen reads the
 * server when it opens. Submit opens the submit popup, returns its answer label and closes it
 * either way, so it can be called again and again on the same screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests
{
	// Level select in mode 1, the first level: five good picks (10 points, 3 coins), then three misses.
	static void LoseARound()
	{
		Play.StartLevel(1);
		// The three frames between taps let each pick finish before the next tap looks up the top
		// pencil again.
		for (int i = 0; i < 5; i++, Play.Frames(3))
			Play.Tap(EngineHost.VisibleSprites().Last(s => s.ObjectName.StartsWith("obj")).Rect);
		MissThrice();
	}

	// Three misses cost the last life: the game-over screen follows.
	static void MissThrice()
	{
		// The 25 frames let each miss register before the next tap.
		for (int i = 0; i < 3; i++, Play.Frames(25))
			Play.Tap(5, 795);
		Play.Frames(100);
	}

	[Fact]
	public void GameOverShowsTheRoundAndTheWorldsTopEntryWithItsFlag()
	{
		Play.OwnServer(() =>
		{
			Play.Start("GameOption", ("ToggaleSelection", 1));
			// Entries are seeded before the round so the screen can read them. The higher score,
			// 40, becomes the top entry, and the underscore in its stored name shows as a space in
			// the Name label.
			Play.Score("Asha_Rao", "India", 40);
			Play.Score("Bo", "Other", 20);
			LoseARound();
			// The five picks' 10 points are both the new and the best score here, since nothing
			// earlier was stored.
			foreach (string label in new[] { "Name: Asha Rao", "Score: 40", "Coutry: India", "New: 00010", "Best: 00010", "Coins: 00003" })
				Assert.Contains(label, Play.Labels());
			// The button with an empty texture name sits at this fixed rect; it is the top entry's
			// flag.
			Assert.Equal(new Rect(360, 495, 84, 84), Play.Find(""));
			Play.Tap(Play.Find("3"));
			Assert.True(Play.Shows("smilely5"), "Rate us shows the smileys");
			Play.Back();
			Play.Tap(Play.Find("1"));
			Assert.True(Play.Shows("submit"), "Submit opens its popup");
			Play.Back();
			// The replay rect is kept so that the same spot can be tapped again on the next
			// game-over screen.
			Rect replay = Play.Find("2");
			Play.Tap(replay);
			Play.Frames(1);
			Assert.Equal("GamePlay", EngineHost.SceneName);
			// A replay starts with three lives.
			Assert.Equal(3, GamePlay.mLifeCounter);
			Play.SendTargetAway();
			MissThrice();
			Assert.True(Play.Shows("x"), "the next game over shows the server's ad");
			// With the ad up, a tap on the replay spot leaves the scene at GameOver.
			Play.Tap(replay);
			Play.Frames(1);
			Assert.Equal("GameOver", EngineHost.SceneName);
		});
	}

	[Fact]
	public void SubmitSendsTheNameAndThePickedCountryAndShowsTheAnswer()
	{
		Play.OwnServer(() =>
		{
			LoseARound();
			Play.Tap(Play.Find("1"));
			// Before any choice, the popup shows India.
			Assert.Contains("India", Play.Labels());
			Assert.True(Play.Shows("thumbnail"), "the flag shows");
			// (60, 300) is the name field and (60, 430) opens the country list. Each pick is
			// written to the Country pref one frame later.
			Play.Tap(60, 300);
			Program.Type("Ravi Kumar");
			Play.Tap(60, 430);
			Play.Tap(Play.Find("Antigua and Barbuda"));
			Play.Frames(1);
			Assert.Equal("Antigua and Barbuda", PlayerPrefs.GetString("Country"));
			Play.Tap(60, 430);
			// Two long upward drags scroll the list far enough for Canada to be tapped.
			Program.Drag(240, 640, -600);
			Program.Drag(240, 640, -600);
			Play.Tap(Play.Find("Canada"));
			Play.Frames(1);
			Assert.Equal("Canada", PlayerPrefs.GetString("Country"));
			Play.Tap(Play.Find("submit"));
			Play.Frames(2);
			// The ten-character name is cut to its first seven characters, followed by "..!".
			Assert.Contains("Ravi Ku..! you made your country\n( Canada ) proud", Play.Labels());
			Play.Tap(Play.Find("ok"));
			Assert.False(Play.Shows("ok"));
			// Back from the game-over screen leads to level select.
			Play.Back();
			Play.Frames(1);
			Assert.Equal("GameOption", EngineHost.SceneName);
		});
	}

	// Submit in the popup (after typing a name): the answer shown; then OK, or back where none came, closes it.
	static string Submit(string name = null)
	{
		Play.Tap(Play.Find("1"));
		if (name != null)
		{
			Play.Tap(60, 300);
			Program.Type(name);
		}
		Play.Tap(Play.Find("submit"));
		// The two frames let the server's answer arrive before the labels are read.
		Play.Frames(2);
		string answer = Play.Labels();
		if (Play.Shows("ok")) Play.Tap(Play.Find("ok"));
		else Play.Back();
		return answer;
	}

	[Fact]
	public void TheAnswerTellsFirstPlaceTopTenOrWhoLeadsAndNoNameSendsNothing()
	{
		Play.OwnServer(() =>
		{
			LoseARound();
			// With no name, or an empty one, nothing is sent, so no greeting appears.
			Assert.DoesNotContain("Hello", Submit());
			Assert.DoesNotContain("Hello", Submit(""));
			Assert.Contains("Ravi! you made your country\n( India ) proud", Submit("Ravi"));
			// One higher score moves the player to second place, which still counts as the top
			// ten.
			Play.Score("Zed", "Other", 50);
			Assert.Contains("Ravi! You are among\nthe top 10", Submit());
			// Once enough higher scores are stored, the answer names the leader and its score
			// instead.
			for (int i = 0; i < 8; i++)
				Play.Score("Zed", "Other", 50);
			Assert.Contains("Zed has highest score 50", Submit());
			Play.Through(Play.ClosedPort(), () =>
				Assert.Contains("Unable to establish connection.", Submit()));
		});
	}
}
