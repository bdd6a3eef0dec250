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
            var base64 = (string)body["encoding_format"] == "base64";
            var data = inputs.Select((input, index) =>
            {
                var vector = Embed(input, (int?)body["dimensions"] ?? 64);
                return new JsonObject { ["object"] = "embedding", ["index"] = index, ["embedding"] = base64 ? Convert.ToBase64String(MemoryMarshal.AsBytes(vector.AsSpan())) : new JsonArray(vector.Select(v => (JsonNode)v).ToArray()) };
            });
            var tokens = inputs.Sum(Words);
            return Results.Json(new JsonObject { ["object"] = "list", ["model"] = (string)body["model"], ["data"] = new JsonArray(data.ToArray()), ["usage"] = new JsonObject { ["prompt_tokens"] = tokens, ["total_tokens"] = tokens } });
        });
        return app;
    }

    private static int Words(string text) => text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length;

    private static string Text(JsonNode message) => message["content"] is JsonArray parts ? string.Concat(parts.Select(part => (string)part["text"])) : (string)message["content"] ?? "";

    /// <summary>
    /// A normalised vector of hashed words, so texts that share words lie closer.
    /// </summary>
    private static float[] Embed(string text, int dimensions)
    {
        var vector = new float[dimensions];
        foreach (var word in text.ToLowerInvariant().Split(' ', '.', ',', '?', '!', '\n'))
        {
            if (word.Length > 0)
            {
                vector[(int)((uint)word.Aggregate(17, (hash, c) => unchecked(hash * 31 + c)) % dimensions)] += 1;
            }
        }
        var length = MathF.Sqrt(vector.Sum(v => v * v));
        return vector.Select(v => length == 0 ? 0 : v / length).ToArray();
    }

    /// <summary>
    /// Answers the last message: a tool's result is passed back; a user message that names an
    /// offered tool gets a call to it, with each required argument set to the message; any other
    /// gets a reply that names the model and repeats the message and the start of the system text.
    /// </summary>
    private static async Task ChatAsync(HttpContext context)
    {
        var body = await JsonNode.ParseAsync(context.Request.Body);
        var messages = body["messages"].AsArray();
        var last = messages[^1];
        var question = Text(messages.Last(m => (string)m["role"] == "user"));
        var system = string.Concat(messages.Where(m => (string)m["role"] == "system").Select(Text));
        var tool = (string)last["role"] == "user" ? body["tools"]?.AsArray().Select(t => t["function"]).FirstOrDefault(f => question.Contains((string)f["name"])) : null;
        var reply = (string)last["role"] == "tool" ? Text(last) : $"[{body["model"]}] You said: {question} | System: {system[..Math.Min(system.Length, 200)]}";
        var arguments = new JsonObject();
        foreach (var name in tool?["parameters"]?["required"]?.AsArray() ?? [])
        {
            arguments[(string)name] = question;
        }
        var message = tool == null
            ? new JsonObject { ["role"] = "assistant", ["content"] = reply }
            : new JsonObject { ["role"] = "assistant", ["tool_calls"] = new JsonArray(new JsonObject { ["index"] = 0, ["id"] = "call_1", ["type"] = "function", ["function"] = new JsonObject { ["name"] = (string)tool["name"], ["arguments"] = arguments.ToJsonString() } }) };
        var promptTokens = messages.Sum(m => Words(Text(m)));
        var completionTokens = tool == null ? Words(reply) : 0;
        var usage = new JsonObject { ["prompt_tokens"] = promptTokens, ["completion_tokens"] = completionTokens, ["total_tokens"] = promptTokens + completionTokens };
        var finishReason = tool == null ? "stop" : "tool_calls";
        JsonObject Chunk(string type, string key, JsonNode value, string finish) => new()
        {
            ["id"] = "chatcmpl-1", ["object"] = type, ["created"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["model"] = (string)body["model"],
            ["choices"] = new JsonArray(new JsonObject { ["index"] = 0, [key] = value, ["finish_reason"] = finish })
        };
        if ((bool?)body["stream"] != true)
        {
            var completion = Chunk("chat.completion", "message", message, finishReason);
            completion["usage"] = usage;
            await context.Response.WriteAsJsonAsync(completion);
            return;
        }
        context.Response.ContentType = "text/event-stream";
        var chunks = tool == null
            ? reply.Split(' ').Select((word, i) => Chunk("chat.completion.chunk", "delta", new JsonObject { ["role"] = "assistant", ["content"] = i == 0 ? word : " " + word }, null)).ToList()
            : [Chunk("chat.completion.chunk", "delta", message, null)];
        chunks.Add(Chunk("chat.completion.chunk", "delta", new JsonObject(), finishReason));
        if ((bool?)body["stream_options"]?["include_usage"] == true)
        {
            chunks.Add(new JsonObject { ["id"] = "chatcmpl-1", ["object"] = "chat.completion.chunk", ["model"] = (string)body["model"], ["choices"] = new JsonArray(), ["usage"] = usage });
        }
        foreach (var chunk in chunks)
        {
            await context.Response.WriteAsync($"data: {chunk.ToJsonString()}\n\n");
        }
        await context.Response.WriteAsync("data: [DONE]\n\n");
    }
}
