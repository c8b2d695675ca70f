// Stand-in for the game's login, order and game servers: an HttpListener on the loopback URL its caller gives.
// It keeps each request; /sdklogin/ answers a pid made from the uid, /order/ a new order id, /devicelogin/ and /notice/ "ok".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

public class GameServer : IDisposable
{
    public readonly ConcurrentQueue<(string path, Dictionary<string, string> form)> Requests = new();
    readonly HttpListener listener = new();
    int orders;

    public GameServer(string url) { listener.Prefixes.Add(url.TrimEnd('/') + "/"); listener.Start(); Serve(); }
    public void Dispose() => listener.Close();

    async void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
            var form = new StreamReader(context.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=')).ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => WebUtility.UrlDecode(pair[1]));
            string path = context.Request.Url.AbsolutePath;
            Requests.Enqueue((path, form));
            string answer = path switch { "/sdklogin/" => "pid_" + form["uid"], "/order/" => "order_" + ++orders, "/devicelogin/" or "/notice/" => "ok", _ => null };
            if (answer == null) context.Response.StatusCode = 404;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? ""));
            context.Response.Close();
        }
    }
}
