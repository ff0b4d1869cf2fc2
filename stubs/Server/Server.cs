// Stand-in for the game maker's web servers (promotion, ads, score, flag and password pages): one HTTP
// server that the game's proxy-style requests reach (absolute address in the request line). It answers
// by host and path: files from data/<host>/<path>, plus the pages worked out below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
// Leaderboards by ScoreModule and GameMode: best first, at most ten.
using Boards = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<(string Name, string Country, int Score)>>;

public static class StandInServer
{
	static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");

	public static void Main()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:8080";
		WebApplication app = Start(url);
		Console.WriteLine("listening on " + url);
		app.WaitForShutdown();
	}

	// Starts the server on url (e.g. http://127.0.0.1:8080) and returns it running; the caller stops it.
	public static WebApplication Start(string url)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls(url);
		// As a proxy does: the host comes from the absolute address in the request line.
		builder.WebHost.ConfigureKestrel(o => o.AllowHostHeaderOverride = true);
		WebApplication app = builder.Build();
		var boards = new Boards(); // kept while this server runs
		app.Run(c => Answer(c, boards));
		app.StartAsync().GetAwaiter().GetResult();
		return app;
	}

	static Task Answer(HttpContext c, Boards boards)
	{
		string host = c.Request.Host.Host.ToLowerInvariant(), path = c.Request.Path.Value ?? "/";
		IQueryCollection q = c.Request.Query;
		if (host == "auth.example" && path == "/other/psw.php")
			return Text(c, "");  // no password: the game never accepts an empty one, so every try fails
		if (host == "adsserver.example" && path == "/adsserver/get_ads_visibility_status.php")
			return Text(c, "1"); // normal status ("3" would make the app the full version, "4" holds the ads back)
		if ((host == "flags.example" || host == "www.scoreserver.example") && path == "/CountryFlag/Getflag.aspx")
			return Text(c, FlagUrl(q["country"]));
		if (host == "scoreserver.example" && path.StartsWith("/score/"))
			return Score(c, q, boards);
		string file = Path.GetFullPath(Path.Combine(Data, host, path.TrimStart('/')));
		if (host.Trim('.') != host || host == "" || !file.StartsWith(Data + Path.DirectorySeparatorChar) || !File.Exists(file)) {
			c.Response.StatusCode = 404;
			return Task.CompletedTask;
		}
		if (host == "www.ads.example" && path == "/adsserver/android/get_largebanner_android.aspx") {
			// One ad a line ("click url<br/>image url"), taken in turn by the request's count.
			string[] ads = File.ReadAllLines(file).Where(l => l.Trim() != "").ToArray();
			int.TryParse(q["count"], out int n);
			return Text(c, ads[Math.Abs(n % ads.Length)].Trim());
		}
		byte[] b = File.ReadAllBytes(file);
		c.Response.ContentType = b.Length < 3 ? "text/plain" : b[0] == 0x89 ? "image/png" : b[0] == 'G' && b[1] == 'I' ? "image/gif"
			: b[0] == 0xFF && b[1] == 0xD8 ? "image/jpeg" : b[0] == '<' ? "text/xml" : "text/plain";
		return c.Response.Body.WriteAsync(b, 0, b.Length);
	}

	// The flag page answers the address of the country's flag image (spaces come as '_'), "other" if none.
	static string FlagUrl(string country)
	{
		string name = (country ?? "").Trim().ToLowerInvariant();
		if (name == "" || !name.All(ch => char.IsAsciiLetterOrDigit(ch) || ch == '_')
			|| !File.Exists(Path.Combine(Data, "flags.example", "CountryFlag", "flags", name + ".png")))
			name = "other";
		return "http://flags.example/CountryFlag/flags/" + name + ".png";
	}

	static Task Score(HttpContext c, IQueryCollection q, Boards boards)
	{
		// ScoreModule=1 is the country-name page SubmitScore asks when no country is kept: the server
		// places the player by address; a loopback caller gets the country named in data.
		if (q["ScoreModule"] == "1")
			return Text(c, File.ReadAllText(Path.Combine(Data, "scoreserver.example", "score", "country.txt")).Trim());
		string key = q["ScoreModule"] + "/" + q["GameMode"];
		lock (boards) {
			if (!boards.TryGetValue(key, out var board))
				boards[key] = board = new();
			// Without a name: the list, "name#country#score<br/>" best first.
			if (!q.ContainsKey("Name"))
				return Text(c, string.Concat(board.Select(e => e.Name + "#" + e.Country + "#" + e.Score + "<br/>")));
			// With one: keep the score and answer the leader and the place taken, 0 outside the top ten.
			if (!int.TryParse(q["Score"], out int score)) {
				c.Response.StatusCode = 400;
				return Task.CompletedTask;
			}
			int at = board.Count(e => e.Score >= score), rank = 0;
			if (at < 10) {
				board.Insert(at, (Clean(q["Name"]), Clean(q["Country"]), score));
				if (board.Count > 10) board.RemoveAt(10);
				rank = at + 1;
			}
			var top = board[0];
			return Text(c, top.Name + "#" + top.Country + "#" + top.Score + "#" + rank + "<br/>");
		}
	}

	// '_' stands for a space; '#' and '<' would break the game's parsing.
	static string Clean(string s) => (s ?? "").Trim().Replace(' ', '_').Replace('#', '_').Replace('<', '_');

	static Task Text(HttpContext c, string s)
	{
		c.Response.ContentType = "text/plain; charset=utf-8";
		return c.Response.WriteAsync(s);
	}
}
