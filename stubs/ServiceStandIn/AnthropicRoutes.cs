// Stands in for the Anthropic Messages API (POST /v1/messages), whole and streamed, as the Anthropic
// .NET package sends it: the reply is the text of the last user message, images described.
using System.Text;
using System.Text.Json.Nodes;
using static ServiceStandIn.OpenAIRoutes;

namespace ServiceStandIn;

internal static class AnthropicRoutes
{
    public static void Map(WebApplication app) => app.MapPost("/v1/messages", (Delegate)Messages);

    private static string ContentText(JsonNode? content)
    {
        if (content is not JsonArray blocks)
            return content is null ? "" : Str(content);
        var text = new StringBuilder();
        foreach (var block in blocks)
        {
            if (Str(block?["type"]) == "image" && block?["source"] is { } source)
                text.Append(Str(source["type"]) == "base64"
                    ? StandIn.DescribeImage(Str(source["media_type"]), StandIn.Base64Length(Str(source["data"])))
                    : StandIn.DescribeImage(Str(source["url"])));
            else if (block?["text"] is { } piece)
                text.Append(text.Length > 0 ? " " : "").Append(Str(piece));
        }
        return text.ToString();
    }

    private static async Task<IResult> Messages(HttpContext ctx)
    {
        if (string.IsNullOrEmpty(ctx.Request.Headers["x-api-key"]) && !ctx.Request.Headers.Authorization.ToString().StartsWith("Bearer "))
            return Results.Json(new { type = "error", error = new { type = "authentication_error", message = "invalid x-api-key" } }, statusCode: 401);
        var body = await ctx.Request.ReadFromJsonAsync<JsonObject>() ?? [];
        var messages = body["messages"] as JsonArray ?? [];
        var last = messages.LastOrDefault(m => Str(m?["role"]) == "user") ?? messages.LastOrDefault();
        var text = ContentText(last?["content"]);
        var model = Str(body["model"]);
        var id = "msg_" + Guid.NewGuid().ToString("N");
        var inputTokens = StandIn.Tokens(ContentText(body["system"])) + messages.Sum(m => StandIn.Tokens(ContentText(m?["content"])));
        var outputTokens = StandIn.Tokens(text);
        object Usage(int output) => new { input_tokens = inputTokens, output_tokens = output, cache_creation_input_tokens = 0, cache_read_input_tokens = 0 };
        if (body["stream"]?.GetValue<bool>() != true)
        {
            var content = new[] { new { type = "text", text } };
            return Results.Json(new { id, type = "message", role = "assistant", model, content, stop_reason = "end_turn", stop_sequence = (string?)null, usage = Usage(outputTokens) });
        }

        var message = new { id, type = "message", role = "assistant", model, content = Array.Empty<object>(), stop_reason = (string?)null, stop_sequence = (string?)null, usage = Usage(1) };
        var events = new List<(string?, object)>
        {
            ("message_start", new { type = "message_start", message }),
            ("content_block_start", new { type = "content_block_start", index = 0, content_block = new { type = "text", text = "" } }),
        };
        events.AddRange(StandIn.Pieces(text).Select(piece => ("content_block_delta", (object)new { type = "content_block_delta", index = 0, delta = new { type = "text_delta", text = piece } })));
        events.Add(("content_block_stop", new { type = "content_block_stop", index = 0 }));
        events.Add(("message_delta", new { type = "message_delta", delta = new { stop_reason = "end_turn", stop_sequence = (string?)null }, usage = new { output_tokens = outputTokens } }));
        events.Add(("message_stop", new { type = "message_stop" }));
        await StandIn.WriteEvents(ctx, events);
        return Results.Empty;
    }
}
