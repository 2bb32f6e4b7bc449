// Stands in for every outside service the connectors call (OpenAI, Groq, Upstage, Anthropic, Gemini,
// SerpApi, Bybit): one loopback web app serving each vendor's own REST paths, with answers computed
// from each request. This file builds the app and holds what the vendor files share: text pieces,
// server-sent events, a stable hash, word vectors, PNG images and silent MP3 frames.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ServiceStandIn;

public static class StandIn
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        OpenAIRoutes.Map(app);
        AnthropicRoutes.Map(app);
        GeminiRoutes.Map(app);
        SerpApiRoutes.Map(app);
        BybitRoutes.Map(app);
        return app;
    }

    /// <summary>Starts the stand-in on <paramref name="url"/> (port 0: a free port); app.Urls gives the address.</summary>
    public static async Task<WebApplication> StartAsync(string url = "http://127.0.0.1:0")
    {
        var app = Build(["--urls", url]);
        await app.StartAsync();
        return app;
    }

    /// <summary>FNV-1a over the UTF-8 bytes: the same number for the same text in every run.</summary>
    internal static uint Hash(string text)
    {
        uint h = 2166136261;
        foreach (var b in Encoding.UTF8.GetBytes(text))
            h = (h ^ b) * 16777619;
        return h;
    }

    internal static int Tokens(string text) => Math.Max(1, (text.Length + 3) / 4);

    /// <summary>The text cut into words, each keeping the spaces after it, so the pieces join back to the text.</summary>
    internal static List<string> Pieces(string text)
    {
        var pieces = Regex.Matches(text, @"\s*\S+\s*").Select(m => m.Value).ToList();
        return pieces.Count > 0 ? pieces : [text];
    }

    internal static string DescribeImage(string mime, int bytes) => $" [image: {mime}, {bytes} bytes]";

    internal static string DescribeImage(string? dataUrl)
    {
        var m = Regex.Match(dataUrl ?? "", @"^data:([^;,]+)(;base64)?,(.*)$", RegexOptions.Singleline);
        if (!m.Success)
            return $" [image: {dataUrl}]";
        return DescribeImage(m.Groups[1].Value, m.Groups[2].Success ? Base64Length(m.Groups[3].Value) : m.Groups[3].Length);
    }

    internal static int Base64Length(string? base64)
    {
        try { return Convert.FromBase64String(base64 ?? "").Length; }
        catch (FormatException) { return 0; }
    }

    /// <summary>Writes each event as server-sent events ("event:" line only when a name is given).</summary>
    internal static async Task WriteEvents(HttpContext ctx, IEnumerable<(string? Name, object Data)> events, bool doneLine = false)
    {
        ctx.Response.ContentType = "text/event-stream";
        ctx.Response.Headers.CacheControl = "no-cache";
        foreach (var (name, data) in events)
        {
            var head = name is null ? "" : $"event: {name}\n";
            await ctx.Response.WriteAsync($"{head}data: {JsonSerializer.Serialize(data)}\n\n");
            await ctx.Response.Body.FlushAsync();
        }
        if (doneLine)
            await ctx.Response.WriteAsync("data: [DONE]\n\n");
    }

    /// <summary>Buckets (256 unless asked) of the lower-case words' hashes, L2-normalised: texts sharing words lie nearer.</summary>
    internal static float[] Embed(string text, int dimensions = 256)
    {
        var vector = new float[dimensions];
        var words = Regex.Matches(text.ToLowerInvariant(), @"[\p{L}\p{N}]+").Select(m => m.Value).DefaultIfEmpty(text);
        foreach (var word in words)
            vector[Hash(word) % (uint)dimensions] += 1;
        var norm = MathF.Sqrt(vector.Sum(v => v * v));
        return vector.Select(v => v / norm).ToArray();
    }

    /// <summary>A 16x16 RGB PNG whose colours come from the prompt's hash.</summary>
    internal static byte[] Png(string prompt)
    {
        const int size = 16;
        var h = Hash(prompt);
        var raw = new byte[size * (1 + size * 3)];
        for (int y = 0, i = 0; y < size; y++)
        {
            raw[i++] = 0; // filter: none
            for (int x = 0; x < size; x++)
            {
                raw[i++] = (byte)(h + x * 15);
                raw[i++] = (byte)((h >> 8) + y * 15);
                raw[i++] = (byte)((h >> 16) ^ (x * y));
            }
        }
        var idat = new MemoryStream();
        using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            z.Write(raw);
        var header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, size);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), size);
        header[8] = 8; // bit depth
        header[9] = 2; // truecolour
        var png = new MemoryStream();
        png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
        PngChunk(png, "IHDR", header);
        PngChunk(png, "IDAT", idat.ToArray());
        PngChunk(png, "IEND", []);
        return png.ToArray();
    }

    private static void PngChunk(Stream png, string type, byte[] data)
    {
        var head = new byte[8];
        BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
        Encoding.ASCII.GetBytes(type, head.AsSpan(4));
        var crc = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(crc, Crc32([.. head.AsSpan(4), .. data]));
        png.Write(head);
        png.Write(data);
        png.Write(crc);
    }

    private static uint Crc32(byte[] bytes)
    {
        uint crc = 0xFFFFFFFF;
        foreach (var b in bytes)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }

    /// <summary>
    /// Silent MPEG-2 Layer III frames, 24000 Hz mono at 32 kbit/s (96 bytes, 576 samples each), as
    /// the speech service sends: a header, zero side info (no main data) and zero padding.
    /// </summary>
    internal static byte[] Mp3(string text)
    {
        var frames = 1 + text.Length / 8;
        ReadOnlySpan<byte> header = [0xFF, 0xF3, 0x44, 0xC0];
        var mp3 = new byte[frames * 96];
        for (int i = 0; i < mp3.Length; i += 96)
            header.CopyTo(mp3.AsSpan(i));
        return mp3;
    }

    /// <summary>Counts MPEG Layer III frame headers, stepping over each frame found, and their seconds of audio.</summary>
    internal static (int Frames, double Seconds) Mp3Frames(byte[] bytes)
    {
        int[] kbps1 = [0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320];
        int[] kbps2 = [0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160];
        int[] rates = [44100, 48000, 32000];
        int frames = 0;
        double seconds = 0;
        for (int i = 0; i + 4 <= bytes.Length;)
        {
            int version = (bytes[i + 1] >> 3) & 3, bitrate = bytes[i + 2] >> 4, rate = (bytes[i + 2] >> 2) & 3;
            if (bytes[i] != 0xFF || (bytes[i + 1] & 0xE0) != 0xE0 || version == 1 || ((bytes[i + 1] >> 1) & 3) != 1
                || bitrate is 0 or 15 || rate == 3)
            {
                i++;
                continue;
            }
            bool mpeg1 = version == 3;
            int hz = rates[rate] >> (mpeg1 ? 0 : version == 2 ? 1 : 2);
            frames++;
            seconds += (mpeg1 ? 1152.0 : 576.0) / hz;
            i += (mpeg1 ? 144 : 72) * (mpeg1 ? kbps1 : kbps2)[bitrate] * 1000 / hz + ((bytes[i + 2] >> 1) & 1);
        }
        return (frames, seconds);
    }
}
