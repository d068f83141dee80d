// Stand-in for the Unity engine's WWW, and for UnityWebRequest, whose namespace a script names: the HTTP
// request is made for real, at once, when the object is made. Every https://*.example/ address is sent to
// the origin in GAME_WEB instead (the replacement servers), file:// reads a local file, and with
// GAME_OFFLINE set every request fails. The answer is then handed over at a simulated 1 MB a second of the
// game's clock, so progress rises while a yield waits on it. An error status sets error and keeps the
// body, as Unity's WWW does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        const double BytesPerSecond = 1024 * 1024;
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly double _start;
        readonly byte[] _bytes;

        public string url { get; }
        public string error { get; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            _start = Runtime.Clock;
            try { _bytes = Fetch(url, postData, headers, out var err); error = err; }
            catch (Exception e) { error = e.Message; _bytes = new byte[0]; }
        }

        /// <summary>Where an address is really sent: https://name.example/path goes to GAME_WEB + /path.</summary>
        public static string Route(string url)
        {
            var web = Environment.GetEnvironmentVariable("GAME_WEB");
            var m = Regex.Match(url, @"^https?://[^/]+\.example(/.*)?$");
            if (m.Success && !string.IsNullOrEmpty(web)) return web.TrimEnd('/') + m.Groups[1].Value;
            return url;
        }

        static byte[] Fetch(string url, byte[] postData, Dictionary<string, string> headers, out string error)
        {
            error = null;
            if (url.StartsWith("file://"))
            {
                var path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path)) return File.ReadAllBytes(path);
                error = "Cannot open file: " + path;
                return new byte[0];
            }
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_OFFLINE")))
            {
                error = "Cannot resolve destination host";
                return new byte[0];
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Route(url));
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            using (var response = _client.Send(request))
            {
                var bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                return bytes;
            }
        }

        double Handed => (Runtime.Clock - _start) * BytesPerSecond;
        public bool isDone => error != null || Handed >= _bytes.Length;
        public float progress => isDone ? 1f : (float)(Handed / _bytes.Length);
        public override bool keepWaiting => !isDone;
        public int bytesDownloaded => isDone ? _bytes.Length : (int)Handed;
        public byte[] bytes => isDone ? _bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public AudioClip GetAudioClip(bool threeD, bool stream) => AudioClip.FromMp3(Path.GetFileName(url), bytes);
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Only the namespace is used (a using line).</summary>
    public class UnityWebRequest { }
}
