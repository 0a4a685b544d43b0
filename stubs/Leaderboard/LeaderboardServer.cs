// A small working replacement for the web leaderboard that HighScores.cs talks to: a board for
// each code pair in codes.txt, written with the private code (/lb/PRIVATE/add/NAME/SCORE, a
// name keeps its best score) and read with the public one (/lb/PUBLIC/pipe/, "name|score" lines,
// best first). The boards live while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class LeaderboardServer
{
    /// <summary>Listens on 127.0.0.1 at that port (0: a free one); the port is in app.Urls once started.</summary>
    public static WebApplication Create(int port)
    {
        string[] pairs = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "codes.txt"));
        var publicOf = pairs.Select(l => l.Split(' ')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
        var boards = publicOf.Values.ToDictionary(code => code, code => new Dictionary<string, int>());

        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        WebApplication app = builder.Build();
        app.MapGet("/lb/{code}/add/{name}/{score:int}", (string code, string name, int score) =>
        {
            if (!publicOf.TryGetValue(code, out string board)) return Results.NotFound("no such code");
            lock (boards)
            {
                Dictionary<string, int> entries = boards[board];
                entries[name] = Math.Max(score, entries.GetValueOrDefault(name, int.MinValue));
            }
            return Results.Text("OK");
        });
        app.MapGet("/lb/{code}/pipe", (string code) =>
        {
            if (!boards.TryGetValue(code, out Dictionary<string, int> entries)) return Results.NotFound("no such code");
            lock (boards)
            {
                return Results.Text(string.Concat(entries.OrderByDescending(e => e.Value).Select(e => e.Key + "|" + e.Value + "\n")));
            }
        });
        return app;
    }

    /// <summary>The port comes from the setting LEADERBOARD_PORT (default 5080).</summary>
    public static void Main()
    {
        Create(int.Parse(Environment.GetEnvironmentVariable("LEADERBOARD_PORT") ?? "5080")).Run();
    }
}
