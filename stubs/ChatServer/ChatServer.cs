// Stand-in for the servers of the AI chat services that ChatService_OpenAI (POST /v1/chat/completions),
// ChatService_DeepSeek (POST /chat/completions) and ChatService_Anthropic (POST /v1/messages) call. It listens on
// 127.0.0.1 only, takes their requests as they send them (key header, JSON body with text and images), refuses one
// without a key (401) or without messages (400), and streams its answer in the format each service parses. It is
// no model: the answer is made from the request (the model asked for, the device's article number from the first
// turn, the last question quoted back, the number of images).
// Start: dotnet run --project stubs/ChatServer [-- PORT]   (port 5180 unless given)
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace INTspector5.ChatServer;

public static class Server
{
    public const int DefaultPort = 5180;

    public static async Task Main(string[] args)
    {
        var app = await StartAsync(args.Length > 0 ? int.Parse(args[0]) : DefaultPort);
        Console.WriteLine("Chat server listening on " + string.Join(", ", app.Urls));
        await app.WaitForShutdownAsync();
    }

    /// <summary>Starts the server on 127.0.0.1 at the port (0: a free one); its address is in Urls.</summary>
    public static async Task<WebApplication> StartAsync(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, port));
        var app = builder.Build();
        app.MapPost("/v1/chat/completions", context => Answer(context, BearerKey, StreamChatCompletions));
        app.MapPost("/chat/completions", context => Answer(context, BearerKey, StreamChatCompletions));
        app.MapPost("/v1/messages", context => Answer(context, request => request.Headers["x-api-key"].ToString(), StreamMessages));
        await app.StartAsync();
        return app;
    }

    static string BearerKey(HttpRequest request)
    {
        string authorization = request.Headers.Authorization.ToString();
        return authorization.StartsWith("Bearer ") ? authorization["Bearer ".Length..].Trim() : "";
    }

    static async Task Answer(HttpContext context, Func<HttpRequest, string> key, Func<HttpResponse, string, string, Task> stream)
    {
        JsonNode body;
        try { body = await JsonNode.ParseAsync(context.Request.Body); }
        catch (JsonException) { body = null; }
        var messages = body?["messages"] as JsonArray;
        string model = body?["model"]?.GetValue<string>() ?? "";

        if (string.IsNullOrWhiteSpace(key(context.Request)))
        {
            await Refuse(context, 401, "authentication_error", "no API key");
            return;
        }
        if (messages == null || messages.Count == 0)
        {
            await Refuse(context, 400, "invalid_request_error", "messages: at least one message is required");
            return;
        }

        var userTexts = messages.Where(m => (string)m?["role"] == "user").Select(m => Text(m["content"])).ToList();
        string article = Regex.Match(userTexts.FirstOrDefault() ?? "", @"\(ArticleNr\):[ \t]*(.*)").Groups[1].Value.Trim();
        string question = (userTexts.LastOrDefault() ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).LastOrDefault() ?? "";
        int images = messages.Sum(m => Parts(m?["content"]).Count(p => (string)p?["type"] is "image_url" or "image"));
        string answer = $"{model} on device {(article == "" ? "(no article number)" : article)}: you wrote \"{question}\"; " +
                        $"{images} image(s) in this request, {userTexts.Count} user message(s).";
        Console.WriteLine($"{context.Request.Path}: {answer}");

        context.Response.ContentType = "text/event-stream";
        context.Response.Headers.CacheControl = "no-cache";
        await stream(context.Response, model, answer);
    }

    static Task Refuse(HttpContext context, int status, string type, string message)
    {
        Console.WriteLine($"{context.Request.Path}: refused {status} {message}");
        context.Response.StatusCode = status;
        return context.Response.WriteAsJsonAsync(new { type = "error", error = new { type, message } });
    }

    // A message's content: a text, or parts (text, image_url, image)
    static IEnumerable<JsonNode> Parts(JsonNode content) => content as JsonArray ?? Enumerable.Empty<JsonNode>();

    static string Text(JsonNode content)
        => content is JsonValue value ? value.ToString()
         : string.Join("\n", Parts(content).Where(p => (string)p?["type"] == "text").Select(p => (string)p["text"]));

    // The answer in pieces, as a model streams it
    static IEnumerable<string> Pieces(string answer) => Regex.Matches(answer, @"\S+\s*").Select(m => m.Value);

    static async Task Send(HttpResponse response, string eventName, object data)
    {
        string json = data as string ?? JsonSerializer.Serialize(data);
        await response.WriteAsync((eventName == null ? "" : $"event: {eventName}\n") + $"data: {json}\n\n", Encoding.UTF8);
        await response.Body.FlushAsync();
    }

    // OpenAI and DeepSeek: chat.completion.chunk lines, the usage, then [DONE]
    static async Task StreamChatCompletions(HttpResponse response, string model, string answer)
    {
        int count = 0;
        foreach (string piece in Pieces(answer))
        {
            count++;
            await Send(response, null, new { id = "chatcmpl-stand-in", @object = "chat.completion.chunk", model, choices = new[] { new { index = 0, delta = new { content = piece }, finish_reason = (string)null } } });
        }
        await Send(response, null, new { id = "chatcmpl-stand-in", @object = "chat.completion.chunk", model, choices = Array.Empty<object>(), usage = new { completion_tokens = count } });
        await Send(response, null, "[DONE]");
    }

    // Anthropic: message_start, content_block_delta events with text_delta, message_delta with the usage, message_stop
    static async Task StreamMessages(HttpResponse response, string model, string answer)
    {
        await Send(response, "message_start", new { type = "message_start", message = new { id = "msg_stand_in", type = "message", role = "assistant", model, content = Array.Empty<object>() } });
        await Send(response, "content_block_start", new { type = "content_block_start", index = 0, content_block = new { type = "text", text = "" } });
        int count = 0;
        foreach (string piece in Pieces(answer))
        {
            count++;
            await Send(response, "content_block_delta", new { type = "content_block_delta", index = 0, delta = new { type = "text_delta", text = piece } });
        }
        await Send(response, "content_block_stop", new { type = "content_block_stop", index = 0 });
        await Send(response, "message_delta", new { type = "message_delta", delta = new { stop_reason = "end_turn" }, usage = new { output_tokens = count } });
        await Send(response, "message_stop", new { type = "message_stop" });
    }
}
