// Stands in for the Google Gemini REST API (v1beta): models/{model}:generateContent,
// :streamGenerateContent (alt=sse, or a JSON array without it) and Imagen's :predict.
using System.Text;
using System.Text.Json.Nodes;
using static ServiceStandIn.OpenAIRoutes;

namespace ServiceStandIn;

internal static class GeminiRoutes
{
    public static void Map(WebApplication app) => app.MapPost("/v1beta/models/{call}", Call);

    private static string PartsText(JsonNode? content)
    {
        var text = new StringBuilder();
        foreach (var part in content?["parts"] as JsonArray ?? [])
        {
            if ((part?["inline_data"] ?? part?["inlineData"]) is { } data)
                text.Append(StandIn.DescribeImage(Str(data["mime_type"] ?? data["mimeType"]), StandIn.Base64Length(Str(data["data"]))));
            else if (part?["text"] is { } piece)
                text.Append(text.Length > 0 ? " " : "").Append(Str(piece));
        }
        return text.ToString();
    }

    private static async Task<IResult> Call(HttpContext ctx, string call)
    {
        // Any non-empty key passes, in the query or the header, whereas the real service also
        // rejects a key it does not know.
        if (string.IsNullOrEmpty(ctx.Request.Query["key"]) && string.IsNullOrEmpty(ctx.Request.Headers["x-goog-api-key"]))
            return Results.Json(new { error = new { code = 403, message = "Method doesn't allow unregistered callers. Please use API Key.", status = "PERMISSION_DENIED" } }, statusCode: 403);
        var (model, method) = (call.Split(':')[0], call.Split(':').ElementAtOrDefault(1));
        var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
        if (method == "predict")
        {
            var prompt = Str(body["instances"]?[0]?["prompt"]);
            var count = body["parameters"]?["sampleCount"]?.GetValue<int>() ?? 1;
            var predictions = Enumerable.Range(0, count).Select(i => new { bytesBase64Encoded = Convert.ToBase64String(StandIn.Png(i == 0 ? prompt : $"{prompt} {i}")), mimeType = "image/png" });
            return Results.Json(new { predictions });
        }
        if (method is not ("generateContent" or "streamGenerateContent"))
            return Results.Json(new { error = new { code = 404, message = $"Method {method} is not found.", status = "NOT_FOUND" } }, statusCode: 404);

        var contents = body["contents"] as JsonArray ?? [];
        var last = contents.LastOrDefault(c => Str(c?["role"]) is "user" or "") ?? contents.LastOrDefault();
        // The reply is the last user turn's own text echoed back, not generated, so every answer
        // can be predicted from the request.
        var text = PartsText(last);
        var promptTokens = StandIn.Tokens(PartsText(body["systemInstruction"] ?? body["system_instruction"])) + contents.Sum(c => StandIn.Tokens(PartsText(c)));
        object Response(string piece, string? finish, int outputTokens) => new
        {
            candidates = new[] { new { content = new { parts = new[] { new { text = piece } }, role = "model" }, finishReason = finish, index = 0 } },
            usageMetadata = new { promptTokenCount = promptTokens, candidatesTokenCount = outputTokens, totalTokenCount = promptTokens + outputTokens },
            modelVersion = model,
        };
        if (method == "generateContent")
            return Results.Json(Response(text, "STOP", StandIn.Tokens(text)));

        var pieces = StandIn.Pieces(text);
        var chunks = pieces.Select((piece, i) => Response(piece, i == pieces.Count - 1 ? "STOP" : null, StandIn.Tokens(string.Concat(pieces.Take(i + 1))))).ToList();
        if (ctx.Request.Query["alt"] != "sse")
            return Results.Json(chunks);
        await StandIn.WriteEvents(ctx, chunks.Select(chunk => ((string?)null, chunk)));
        return Results.Empty;
    }
}
