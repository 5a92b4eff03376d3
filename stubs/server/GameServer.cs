// Game server stand-in: the HTTP side; POST /<action> with form fields, a JSON answer; GET
// /news.png the news picture, a blank placeholder PNG.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace server
{
    /// <summary>An error the client shows by its i18n key.</summary>
    public sealed class ServerError : Exception
    {
        public ServerError(string key) : base(key) { }
    }

    /// <summary>One request: its fields, its player and what the answer collects.</summary>
    public sealed class Call
    {
        public NameValueCollection fields;
        public Player player;
        public JObject result = new JObject();
        public JArray events = new JArray();
        public readonly HashSet<string> changed = new HashSet<string>();

        public string F(string name) => fields[name] ?? "";
        public int I(string name) => int.TryParse(fields[name], out int v) ? v : 0;
        public JObject Params() => JObject.Parse(fields["params"] ?? "{}");
        public void Changed(params string[] models) => changed.UnionWith(models);
        public void Event(string type, JObject data) { data.AddFirst(new JProperty("$type", type)); events.Add(data); }
    }

    /// <summary>The server's time: the game's simulated clock when the request names it (the engine
    /// stand-in sends it), else the real one.</summary>
    public static class Clock
    {
        [ThreadStatic] private static DateTime? _client;

        public static DateTime Now => _client ?? DateTime.UtcNow;

        public static void Set(string clientTime) =>
            _client = DateTime.TryParse(clientTime, null, System.Globalization.DateTimeStyles.RoundtripKind, out var t) ? t.ToUniversalTime() : null;
    }

    public sealed class GameServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ServerWorld _world;
        private readonly Dictionary<string, Action<Call>> _handlers;
        private Thread _thread;
        private readonly string _statePath;
        private string _saved;

        public string Url { get; }
        public ServerWorld World => _world;

        /// <summary>With a state path, the world is read from that file when it exists and written
        /// back to it after each request that changed it.</summary>
        public GameServer(string worldJsonPath, int port, string statePath = null)
        {
            _world = new ServerWorld(worldJsonPath);
            _statePath = statePath;
            if (File.Exists(statePath ?? "")) _world.Load(JObject.Parse(_saved = File.ReadAllText(statePath)));
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = _world.url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _handlers = Handlers.All(_world);
            Handlers.AddShop(_handlers, _world);
            Handlers.AddEvents(_world);
        }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true, Name = "game server" };
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch (Exception) { return; }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                if (ctx.Request.Url.AbsolutePath == "/news.png")
                {
                    // The news picture: a blank placeholder.
                    var png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "news.png"));
                    ctx.Response.ContentType = "image/png";
                    ctx.Response.ContentLength64 = png.Length;
                    ctx.Response.OutputStream.Write(png, 0, png.Length);
                    ctx.Response.Close();
                    continue;
                }
                string text;
                Clock.Set(ctx.Request.Headers["X-Client-Time"]);
                try
                {
                    // A mailed link is opened with its fields in the query.
                    var fields = HttpUtility.ParseQueryString(ctx.Request.HttpMethod == "GET" ? ctx.Request.Url.Query : body);
                    text = Answer(ctx.Request.Url.AbsolutePath.Trim('/'), fields, ctx.Request.Headers["X-Token"]).ToString(Formatting.None);
                }
                catch (Exception e)
                {
                    // A request the handler can't read (e.g. bad params JSON) fails the server's way.
                    Console.Error.WriteLine("server: " + e);
                    ctx.Response.StatusCode = 500;
                    text = e.Message;
                }
                Keep();
                var bytes = Encoding.UTF8.GetBytes(text);
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private void Keep()
        {
            var state = _statePath == null ? null : _world.Save().ToString();
            if (state == null || state == _saved) return;
            File.WriteAllText(_statePath, state);
            _saved = state;
        }

        /// <summary>A deleted account gets no answer but that.</summary>
        private static void Check(Player p)
        {
            if ((bool?)p?.user["deleted"] == true) throw new ServerError("errAccountDeleted");
        }

        /// <summary>Runs one action; the world is only touched from the listener's thread.</summary>
        public JObject Answer(string action, NameValueCollection fields, string token)
        {
            var call = new Call { fields = fields, player = _world.ByToken(token) };
            var answer = new JObject { ["status"] = "ok" };
            try
            {
                if (!_handlers.TryGetValue(action, out var handler)) throw new ServerError("errUnknownAction");
                if (call.player == null && action != "login" && action != "verifyEmail") throw new ServerError("errSessionInvalid");
                Check(call.player);
                if (call.player != null) _world.Tick(call);
                handler(call);
                // A device that has just moved to a deleted account learns it at once.
                Check(call.player);
                answer["result"] = call.result;
            }
            catch (ServerError e)
            {
                answer["status"] = "error";
                answer["error"] = e.Message;
                if (e.Message == "errAccountDeleted") call.player = null;
            }
            if (call.player != null)
            {
                foreach (var e in call.player.pending) call.events.Add(e);
                call.player.pending.Clear();
                foreach (var model in call.player.changed) call.Changed((string)model);
                call.player.changed.Clear();
            }
            answer["models"] = _world.Models(call);
            answer["events"] = call.events;
            answer["now"] = Clock.Now.ToString("o");
            return answer;
        }
    }
}
