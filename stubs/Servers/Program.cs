/*
 * Stand-in for the game's servers (a game's server and ad services are not rebuilt): one small
 * program on 127.0.0.1 that answers the paths the game asks for, in the formats its parsers read.
 * The game keeps its own URLs; HTTP_PROXY=http://127.0.0.1:PORT sends them here.
 * Settings: STANDIN_PORT (default 5080), STANDIN_COUNTRY (the country it answers for the caller).
 * The ad answers name images back on the same host names (blank PNG files kept in images/ beside
 * the server, and a small GIF); the game opens their click URLs with Application.OpenURL. The large
 * banner's image and click ending turn with the request's count, so each of the game's branches
 * comes up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Servers
{
    public static class Program
    {
        public static void Main()
        {
            string port = Environment.GetEnvironmentVariable("STANDIN_PORT");
            Build("http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "5080" : port)).Run();
        }

        /// <summary>The server, ready to run on the given address (tests start it in-process).</summary>
        public static WebApplication Build(string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            WebApplication app = builder.Build();
            app.Urls.Add(url);
            var scores = new ScoreBoard();
            string country = Environment.GetEnvironmentVariable("STANDIN_COUNTRY");
            if (string.IsNullOrEmpty(country)) country = "United Kingdom";
            app.MapGet("/score/TopTenScore.aspx", (HttpRequest r) => scores.Answer(r.Query, country));
            app.MapGet("/CountryFlag/Getflag.aspx", (HttpRequest r) =>
                "http://" + r.Host + "/CountryFlag/flags/" + Uri.EscapeDataString(r.Query["country"].ToString()) + ".png");
            app.MapGet("/CountryFlag/flags/{name}", () => Results.Bytes(Images.Png("flag.png"), "image/png"));
            var ads = new Ads();
            app.MapGet("/adsserver/android/get_elnonor_ads_android.aspx", (HttpRequest r) => ads.Banner("http://" + r.Host));
            app.MapGet("/adsserver/android/get_largebanner_android.aspx", (HttpRequest r) => ads.Large("http://" + r.Host, r.Query["count"]));
            app.MapGet("/adsserver/android/get_elnonor_largebanner_android.aspx", (HttpRequest r) => ads.Large("http://" + r.Host, r.Query["count"]));
            app.MapGet("/adsserver/shortads/wp/exitads/images/request_exit_ads_v1.php", (HttpRequest r) => ads.Exit("http://" + r.Host, r.Query["max_frame"]));
            app.MapGet("/ads/{file}", (string file) => file.EndsWith(".gif")
                ? Results.Bytes(file == "broken.gif" ? Images.BrokenGif : Images.Gif, "image/gif")
                : Results.Bytes(Images.Png(file), "image/png"));
            return app;
        }
    }

    /// <summary>The top-ten board, kept in memory.</summary>
    public class ScoreBoard
    {
        private readonly List<(string Name, string Country, int Score)> entries = new List<(string, string, int)>();

        private static string Plain(string s) { return (s ?? "").Replace(' ', '_').Replace("#", "_"); }

        public string Answer(IQueryCollection query, string callerCountry)
        {
            if (query["ScoreModule"] == "1") return callerCountry;
            lock (entries)
            {
                if (query.ContainsKey("Name"))
                {
                    var entry = (Plain(query["Name"]), Plain(query["Country"]), int.Parse(query["Score"]));
                    entries.Add(entry);
                    var ranked = entries.OrderByDescending(e => e.Score).ToList();
                    int place = ranked.IndexOf(entry) + 1;
                    var shown = place <= 10 ? entry : ranked[0];
                    return shown.Item1 + "#" + shown.Item2 + "#" + shown.Item3 + "#" + (place <= 10 ? place : 0) + "<br/>";
                }
                int count = int.TryParse(query["ecount"], out int n) ? n : 10;
                return string.Concat(entries.OrderByDescending(e => e.Score).Take(count)
                    .Select(e => e.Name + "#" + e.Country + "#" + e.Score + "<br/>"));
            }
        }
    }

    /// <summary>The ad answers, in the formats the game's ad scripts split.</summary>
    public class Ads
    {
        private static readonly string[] largeImages = { "large.png", "large.gif", "broken.gif" };
        private static readonly string[] largeClicks = { "{0}/click/large_elnonor", "5550100_call", "5550100#_#Hello_SMS", "{0}/click/large" };

        /// <summary>Two providers: image (with a second one after mmittag) and click URL each.</summary>
        public string Banner(string host)
        {
            return host + "/ads/banner.pngmmittag" + host + "/ads/tag.png<br/>" + host + "/click/banner1_elnonor<br/>"
                + host + "/ads/banner.gif<br/>" + host + "/click/banner2<br/>";
        }

        /// <summary>Click URL, then image URL; both turn with the request's count (image by 3, click by 4).</summary>
        public string Large(string host, string count)
        {
            int n = int.TryParse(count, out int c) ? c : 0;
            return string.Format(largeClicks[n % largeClicks.Length], host) + "<br/>" + host + "/ads/" + largeImages[n % largeImages.Length];
        }

        /// <summary>The exit image, then one click URL a frame (two, or fewer if max_frame says so).</summary>
        public string Exit(string host, string maxFrame)
        {
            int frames = Math.Min(2, int.TryParse(maxFrame, out int m) ? m : 2);
            return host + "/ads/exit.png" + string.Concat(Enumerable.Range(1, frames).Select(i => "#" + host + "/click/exit" + i));
        }
    }

    /// <summary>Blank placeholder images.</summary>
    public static class Images
    {
        /// <summary>A 1x1 GIF of two frames, 0.1 s each.</summary>
        public static readonly byte[] Gif = Concat(
            new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a', 1, 0, 1, 0, 0x80, 0, 0, 0, 0, 0, 255, 255, 255 },
            Frame(), Frame(), new byte[] { 0x3B });

        /// <summary>Starts like a GIF and is not one.</summary>
        public static readonly byte[] BrokenGif = System.Text.Encoding.ASCII.GetBytes("GIF89a not an image");

        private static byte[] Frame()
        {
            return new byte[] { 0x21, 0xF9, 4, 0, 10, 0, 0, 0, 0x2C, 0, 0, 0, 0, 1, 0, 1, 0, 0, 2, 2, 0x44, 1, 0 };
        }

        private static byte[] Concat(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }

        /// <summary>One of the blank PNG files in images/ beside the server.</summary>
        public static byte[] Png(string file)
        {
            return System.IO.File.ReadAllBytes(System.IO.Path.Combine(AppContext.BaseDirectory, "images", System.IO.Path.GetFileName(file)));
        }
    }
}
