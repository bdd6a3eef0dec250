// Stand-in for a real model: speaks the OpenAI chat-completions and embeddings wire format and
// answers only from what it is sent. Token counts are word counts.
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;

LlmServer.Build(args).Run();

public static class LlmServer
{
    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.Create(args);
        app.MapPost("/v1/chat/completions", ChatAsync);
        app.MapPost("/v1/embeddings", async (HttpRequest request) =>
        {
            var body = await JsonNode.ParseAsync(request.Body);
            var inputs = body["input"] is JsonArray array ? array.Select(i => (string)i).ToArray() : [(string)body["input"]];
            var data = inputs.Select((input, index) => new JsonObject { ["index"] = index, ["embedding"] = Embed(input, (int?)body["dimensions"] ?? 64, (string)body["encoding_format"] == "base64") });
            return Results.Json(new JsonObject { ["data"] = new JsonArray([.. data]), ["usage"] = Usage(inputs.Sum(Words), 0) });
        });
        return app;
    }

    private static int Words(string text) => text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length;

    private static string Text(JsonNode message) => message["content"]?.GetValue<string>() ?? "";

    private static JsonObject Usage(int prompt, int completion) => new() { ["prompt_tokens"] = prompt, ["completion_tokens"] = completion, ["total_tokens"] = prompt + completion };

    private static JsonNode Embed(string text, int dimensions, bool base64)
    {
        var vector = new float[dimensions];
        foreach (var word in text.ToLowerInvariant().Split(' ', '.', ',', '?', '!', '\n').Where(word => word.Length > 0))
        {
            // A real embedding model encodes meaning; here each word only bumps one hashed bucket,
            // so two texts score close just when they share words.
            vector[(uint)word.Aggregate(17, (hash, c) => unchecked(hash * 31 + c)) % dimensions]++;
        }
        var length = MathF.Sqrt(vector.Sum(v => v * v));
        vector = [.. vector.Select(v => length == 0 ? 0 : v / length)];
        return base64 ? Convert.ToBase64String(MemoryMarshal.AsBytes(vector.AsSpan())) : new JsonArray([.. vector.Select(v => (JsonNode)v)]);
    }

    private static async Task ChatAsync(HttpContext context)
    {
        var body = await JsonNode.ParseAsync(context.Request.Body);
        var messages = body["messages"].AsArray();
        var question = Text(messages.Last(m => (string)m["role"] == "user"));
        var system = string.Concat(messages.Where(m => (string)m["role"] == "system").Select(Text));
        var toolResult = (string)messages[^1]["role"] == "tool";
        // Unlike a real model, which decides on tool use itself, this picks the first offered
        // function whose name occurs in the last user message.
        var tool = toolResult ? null : body["tools"]?.AsArray().Select(t => t["function"]).FirstOrDefault(f => question.Contains((string)f["name"]));
        var reply = toolResult ? Text(messages[^1]) : $"[{body["model"]}] You said: {question} | System: {system[..Math.Min(system.Length, 200)]}";
        var arguments = new JsonObject();
        foreach (var name in tool?["parameters"]?["required"]?.AsArray() ?? [])
        {
            arguments[(string)name] = question;
        }
        var message = tool == null
            ? new JsonObject { ["role"] = "assistant", ["content"] = reply }
            : new JsonObject { ["role"] = "assistant", ["tool_calls"] = new JsonArray(new JsonObject { ["index"] = 0, ["id"] = "call_1", ["type"] = "function", ["function"] = new JsonObject { ["name"] = (string)tool["name"], ["arguments"] = arguments.ToJsonString() } }) };
        var usage = Usage(messages.Sum(m => Words(Text(m))), tool == null ? Words(reply) : 0);
        var stream = (bool?)body["stream"] == true;
        JsonObject Chunk(JsonObject value, string finishReason) => new()
        {
            ["created"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["model"] = (string)body["model"], ["usage"] = stream ? null : usage,
            ["choices"] = new JsonArray(new JsonObject { ["index"] = 0, [stream ? "delta" : "message"] = value, ["finish_reason"] = finishReason })
        };
        var finish = tool == null ? "stop" : "tool_calls";
        if (!stream)
        {
            await context.Response.WriteAsJsonAsync(Chunk(message, finish));
            return;
        }
        context.Response.ContentType = "text/event-stream";
        // The real service streams content in many small deltas; here the whole message goes out
        // as one delta, then an empty delta with the finish reason.
        List<JsonObject> chunks = [Chunk(message, null), Chunk([], finish)];
        if ((bool?)body["stream_options"]?["include_usage"] == true)
        {
            chunks.Add(new() { ["choices"] = new JsonArray(), ["usage"] = usage });
        }
        await context.Response.WriteAsync(string.Concat(chunks.Select(chunk => $"data: {chunk.ToJsonString()}\n\n")) + "data: [DONE]\n\n");
    }
}
