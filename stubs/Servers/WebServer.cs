// Small working replacement for the game's two web servers, on loopback: the asset store behind
// https://storage.example/game-assets/ (assets_bundle.json, music/ and beat_text/ served from the data
// folder; a missing file is a 404) and the save store behind https://sync-storage.example/user_data/.
// The game reaches it through GAME_WEB, which the engine stand-in routes every https://*.example/ to.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public partial class WebServer : IDisposable
{
    readonly HttpListener _listener = new HttpListener();
    public string Origin { get; }
    /// <summary>The folder of files the asset store serves.</summary>
    public static string DataFolder => Path.Combine(AppContext.BaseDirectory, "data");

    public WebServer(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Origin = "http://127.0.0.1:" + port;
        _listener.Prefixes.Add(Origin + "/");
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = _listener.GetContext(); }
            catch (Exception) { return; }
            try { Handle(context); }
            catch (Exception e) { Reply(context, 500, e.Message); }
        }
    }

    void Handle(HttpListenerContext context)
    {
        var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
        if (path.StartsWith("/game-assets/") && context.Request.HttpMethod == "GET") ServeFile(context, path.Substring(1));
        else if (path.StartsWith("/user_data/") || path.StartsWith("/avatar/")) ServeSaveStore(context, path);
        else Reply(context, 404, "Not Found");
    }

    static void ServeFile(HttpListenerContext context, string relative)
    {
        var full = Path.GetFullPath(Path.Combine(DataFolder, relative));
        if (!full.StartsWith(Path.GetFullPath(DataFolder)) || !File.Exists(full)) { Reply(context, 404, "Not Found"); return; }
        Reply(context, 200, File.ReadAllBytes(full));
    }

    static void Reply(HttpListenerContext context, int status, string text) => Reply(context, status, System.Text.Encoding.UTF8.GetBytes(text));
    static void Reply(HttpListenerContext context, int status, byte[] body)
    {
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public void Dispose() { try { _listener.Stop(); } catch (Exception) { } }
}
