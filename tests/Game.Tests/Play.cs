// Test helper: starts the server stand-in on a free loopback port, points the game at it and drives
// the scenes the Player builds, as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly WebApplication Server;
	static readonly List<(FieldInfo, object)> Statics = new List<(FieldInfo, object)>();

	static Play()
	{
		Server = StandInServer.Start("http://127.0.0.1:0");
		Environment.SetEnvironmentVariable("http_proxy", Server.Urls.First());
		Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
		Scenes.RegisterAll();
		// The game keeps its state in statics: each test starts from their first values.
		foreach (Type type in typeof(GameModel).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsInitOnly && !field.IsLiteral)
					Statics.Add((field, field.GetValue(null)));
	}

	/// <summary>A fresh start of the game at the given scene, with the given prefs kept from earlier starts.</summary>
	public static void Start(string scene, params (string key, int value)[] prefs)
	{
		EngineHost.Reset();
		foreach ((FieldInfo field, object value) in Statics)
			field.SetValue(null, value);
		InitializeAddHandler._WrapperAddTargetUrl.Clear();
		InitializeAddHandler._WrapperAddImageUrl.Clear();
		foreach ((string key, int value) in prefs)
			PlayerPrefs.SetInt(key, value);
		EngineHost.Seed(1);
		EngineHost.LoadScene(scene);
		Frames(1);
	}

	// From level select into the first level in that mode, then a tap sends the target popup away.
	public static void StartLevel(int mode, params (string, int)[] prefs)
	{
		Start("GameOption", prefs.Append(("ToggaleSelection", mode)).ToArray());
		Tap(EngineHost.VisibleImages().First(i => i.gameObject.name == "Baby").rect);
		SendTargetAway();
	}

	// Once the pencil game's target popup has slid in, a tap sends it away.
	public static void SendTargetAway()
	{
		Frames(60);
		Tap(240, 400);
		Frames(20);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.WaitForDownloads();
			EngineHost.RunFrame();
		}
	}

	public static void Tap(float x, float y)
	{
		EngineHost.WaitForDownloads();
		Program.Tap(x, y);
	}

	public static void Tap(Rect r) => Tap(r.center.x, r.center.y);

	public static void Back()
	{
		EngineHost.WaitForDownloads();
		EngineHost.RunFrame(null, true);
	}

	/// <summary>The rectangle of the topmost drawn texture or text of that name.</summary>
	public static Rect Find(string what)
	{
		GuiCall call = EngineHost.GuiCalls.LastOrDefault(c => c.Texture == what || c.Text == what);
		Assert.True(call != null, what + " is not on the screen: " + string.Join(", ", EngineHost.GuiCalls.Select(c => c.Texture ?? c.Text)));
		return call.Rect;
	}

	public static bool Shows(string what) => EngineHost.GuiCalls.Any(c => c.Texture == what || (c.Text != null && c.Text.Contains(what)));

	public static string Labels() => string.Join(" | ", EngineHost.GuiCalls.Where(c => c.Kind == "label").Select(c => c.Text));

	public static bool Printed(string line) => EngineHost.Printed.Any(p => p.Contains(line));

	// The game's addresses go through proxy (a server of the test's own, or a closed port); the shared one is restored after.
	public static void Through(string proxy, Action play)
	{
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		try { play(); }
		finally { Environment.SetEnvironmentVariable("http_proxy", Play.Server.Urls.First()); }
	}

	// A server stand-in of the test's own: its leaderboard holds only what the test submits.
	public static void OwnServer(Action play)
	{
		WebApplication own = StandInServer.Start("http://127.0.0.1:0");
		try { Through(own.Urls.First(), play); }
		finally { own.StopAsync().Wait(); }
	}

	// Another player's score in the current mode reaches the server.
	public static void Score(string name, string country, int score)
	{
		new WWW(ScoreScene.GetScoreLink() + "&Name=" + name + "&Country=" + country + "&Score=" + score);
		EngineHost.WaitForDownloads();
	}

	public static string ClosedPort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return "http://127.0.0.1:" + port;
	}
}
