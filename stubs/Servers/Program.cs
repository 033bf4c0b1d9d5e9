/*
 * Stand-in for the game's servers (a game's server and ad services are not rebuilt): one small
 * program on 127.0.0.1 that answers the paths the game asks for, in the formats its parsers read.
 * The game keeps its own URLs; HTTP_PROXY=http://127.0.0.1:PORT sends them here.
 * Settings: STANDIN_PORT (default 5080), STANDIN_COUNTRY (the country it answers for the caller).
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
            app.MapGet("/CountryFlag/flags/{name}", () => Results.Bytes(Images.Png(84, 56), "image/png"));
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

    /// <summary>Blank placeholder images.</summary>
    public static class Images
    {
        public static byte[] Png(int width, int height)
        {
            var raw = new List<byte>();
            for (int y = 0; y < height; y++) { raw.Add(0); raw.AddRange(new byte[width * 4]); }
            var png = new List<byte> { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 };
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", Deflate(raw.ToArray()));
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] Deflate(byte[] data)
        {
            var output = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(output, System.IO.Compression.CompressionLevel.Optimal, true)) z.Write(data, 0, data.Length);
            return output.ToArray();
        }

        private static void BigEndian(byte[] b, int at, int value)
        {
            b[at] = (byte)(value >> 24); b[at + 1] = (byte)(value >> 16); b[at + 2] = (byte)(value >> 8); b[at + 3] = (byte)value;
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        private static void Chunk(List<byte> png, string type, byte[] data)
        {
            byte[] head = new byte[4];
            BigEndian(head, 0, data.Length);
            png.AddRange(head);
            byte[] body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            png.AddRange(body);
            BigEndian(head, 0, (int)Crc32(body));
            png.AddRange(head);
        }
    }
}
