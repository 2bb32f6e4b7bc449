// Stands in for the OpenAI REST API (/v1) and the OpenAI-compatible APIs of Groq (/openai/v1) and
// Upstage (/v1/solar): chat completions (whole and streamed), embeddings, image generation, speech
// and transcription, as the OpenAI .NET package and the connectors' own HttpClient calls send them.
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json.Nodes;

namespace ServiceStandIn;

internal static class OpenAIRoutes
{
    public static void Map(WebApplication app)
    {
        var openAI = app.MapGroup("/v1").AddEndpointFilter(RequireBearer);
        var groq = app.MapGroup("/openai/v1").AddEndpointFilter(RequireBearer);
        var upstage = app.MapGroup("/v1/solar").AddEndpointFilter(RequireBearer);
        foreach (var group in new[] { openAI, groq, upstage })
            group.MapPost("/chat/completions", (Delegate)Chat);
        openAI.MapPost("/embeddings", (Delegate)Embeddings);
        upstage.MapPost("/embeddings", (Delegate)Embeddings);
        openAI.MapPost("/images/generations", (Delegate)Images);
        openAI.MapPost("/audio/speech", (Delegate)Speech);
        openAI.MapPost("/audio/transcriptions", (Delegate)Transcription);
        groq.MapPost("/audio/transcriptions", (Delegate)Transcription);
    }

    private static ValueTask<object?> RequireBearer(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
    {
        var auth = context.HttpContext.Request.Headers.Authorization.ToString();
        // Any bearer token of at least one character passes, where the real API answers 401
        // invalid_api_key for a key it does not know.
        if (auth.StartsWith("Bearer ") && auth.Length > 7)
            return next(context);
        var error = new { message = "Incorrect API key provided.", type = "invalid_request_error", param = (string?)null, code = "invalid_api_key" };
        return ValueTask.FromResult<object?>(Results.Json(new { error }, statusCode: 401));
    }

    internal static string Str(JsonNode? node) =>
        node is JsonValue value && value.TryGetValue<string>(out var text) ? text : node?.ToJsonString() ?? "";

    /// <summary>A message's text: a string, or the text parts joined, each image part described.</summary>
    private static string ContentText(JsonNode? content)
    {
        if (content is not JsonArray parts)
            return content is null ? "" : Str(content);
        var text = new StringBuilder();
        foreach (var part in parts)
        {
            if (part?["image_url"] is { } image)
                text.Append(StandIn.DescribeImage(Str(image is JsonObject ? image["url"] : image)));
            else if (part?["text"] is { } piece)
                text.Append(text.Length > 0 ? " " : "").Append(Str(piece));
        }
        return text.ToString();
    }

    private static async Task<IResult> Chat(HttpContext ctx)
    {
        var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
        var messages = body["messages"] as JsonArray ?? [];
        var last = messages.LastOrDefault(m => Str(m?["role"]) == "user") ?? messages.LastOrDefault();
        // The reply echoes the last user message, and max_tokens, tools and temperature are never
        // read, so the finish reason is always stop, never length or tool_calls.
        var text = ContentText(last?["content"]);
        var model = Str(body["model"]);
        var id = "chatcmpl-" + Guid.NewGuid().ToString("N");
        var created = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        int promptTokens = messages.Sum(m => StandIn.Tokens(ContentText(m?["content"]))), completionTokens = StandIn.Tokens(text);
        var usage = new { prompt_tokens = promptTokens, completion_tokens = completionTokens, total_tokens = promptTokens + completionTokens };
        if (body["stream"]?.GetValue<bool>() != true)
        {
            var message = new { role = "assistant", content = text, refusal = (string?)null };
            var choice = new { index = 0, message, logprobs = (object?)null, finish_reason = "stop" };
            return Results.Json(new { id, @object = "chat.completion", created, model, choices = new[] { choice }, usage });
        }

        object Chunk(object delta, string? finish) =>
            new { id, @object = "chat.completion.chunk", created, model, choices = new[] { new { index = 0, delta, logprobs = (object?)null, finish_reason = finish } } };
        var events = StandIn.Pieces(text)
            .Select((piece, i) => (null as string, Chunk(i == 0 ? new { role = "assistant", content = piece } : new { content = piece }, null))).ToList();
        events.Add((null, Chunk(new { }, "stop")));
        if (body["stream_options"]?["include_usage"]?.GetValue<bool>() == true)
            events.Add((null, new { id, @object = "chat.completion.chunk", created, model, choices = Array.Empty<object>(), usage }));
        await StandIn.WriteEvents(ctx, events, doneLine: true);
        return Results.Empty;
    }

    private static async Task<IResult> Embeddings(HttpContext ctx)
    {
        var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
        var texts = body["input"] is JsonArray inputs ? inputs.Select(Str).ToList() : [Str(body["input"])];
        var base64 = Str(body["encoding_format"]) == "base64";
        // Vectors default to 256 numbers, where the real models return their full native length
        // unless dimensions is sent.
        var dimensions = body["dimensions"]?.GetValue<int>() ?? 256;
        var data = texts.Select((text, index) =>
        {
            var vector = StandIn.Embed(text, dimensions);
            object embedding = base64 ? Convert.ToBase64String(MemoryMarshal.AsBytes(vector.AsSpan())) : vector;
            return new { @object = "embedding", index, embedding };
        });
        var tokens = texts.Sum(StandIn.Tokens);
        return Results.Json(new { @object = "list", data, model = Str(body["model"]), usage = new { prompt_tokens = tokens, total_tokens = tokens } });
    }

    private static async Task<IResult> Images(HttpContext ctx)
    {
        var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
        var prompt = Str(body["prompt"]);
        var asUrl = Str(body["response_format"]) == "url";
        var data = Enumerable.Range(0, body["n"]?.GetValue<int>() ?? 1).Select(i =>
        {
            var png = Convert.ToBase64String(StandIn.Png(i == 0 ? prompt : $"{prompt} {i}"));
            // A url answer is a data URL of the PNG, where the real service gives a hosted https
            // link.
            return asUrl ? (object)new { url = "data:image/png;base64," + png, revised_prompt = prompt } : new { b64_json = png, revised_prompt = prompt };
        });
        return Results.Json(new { created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), data });
    }

    private static async Task<IResult> Speech(HttpContext ctx)
    {
        var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
        // Voice, speed and response_format are ignored, so the answer is always silent MP3,
        // whatever format the real service would have used.
        return Results.Bytes(StandIn.Mp3(Str(body["input"])), "audio/mpeg");
    }

    private static async Task<IResult> Transcription(HttpContext ctx)
    {
        var form = await ctx.Request.ReadFormAsync();
        if (form.Files["file"] is not { } file)
            return Results.Json(new { error = new { message = "No file was uploaded.", type = "invalid_request_error" } }, statusCode: 400);
        var bytes = new byte[file.Length];
        await using (var stream = file.OpenReadStream())
            await stream.ReadExactlyAsync(bytes);
        var (frames, seconds) = StandIn.Mp3Frames(bytes);
        var text = string.Create(CultureInfo.InvariantCulture, $"Audio {Path.GetFileName(file.FileName)}: {bytes.Length} bytes, {frames} MP3 frames, {seconds:0.00} seconds.");
        return form["response_format"].ToString() switch
        {
            "text" or "srt" or "vtt" => Results.Text(text, "text/plain"),
            "verbose_json" => Results.Json(new { task = "transcribe", language = "english", duration = seconds, text, segments = Array.Empty<object>() }),
            _ => Results.Json(new { text }),
        };
    }
}
