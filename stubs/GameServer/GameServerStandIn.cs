// Stands in for the game's web API server: "POST <host>/crisis/api/<api>.php", form-encoded arguments,
// a JSON answer whose keys are the field names of the game's NetworkHelper.<Api> response classes.
// Kestrel on 127.0.0.1 only, with one in-memory state (users, coins, gold tuna, stamina, cats, items,
// stages, cards, posts, rankings; a user's friends are the other users linked to a Facebook account). Tests and
// the example host start it in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static partial class GameServerStandIn
{
    // Status codes, as the game's callers test them (NetworkLoginManager.DefaultCheckResponse,
    // MenuNetworkBase.CheckReturnStatus, the dialogs' error handlers).
    public const ushort Success = 0;
    public const ushort IncorrectParameter = 1005;
    public const ushort UnknownUser = 1200;
    public const ushort EnergyIsMax = 1803;
    public const ushort NotEnoughEnergy = 1804;
    public const ushort FacebookIdOfAnotherUser = 2702;
    public const ushort NotEnoughCoin = 3000;
    public const ushort NotEnoughGem = 3100;
    public const ushort NotEnoughRescuedCats = 3200;
    public const ushort PresentLimit = 7200;
    public const ushort PresentAlreadySent = 7201;
    public const ushort CampaignOutOfTime = 7900;
    public const ushort CampaignCodeWrong = 7921;
    public const ushort CampaignCodeUsed = 7922;
    public const ushort VersionMismatch = 9500;
    public const ushort ApiKeyExpired = 9800;
    public const ushort InMaintenance = 9900;

    /// <summary>Not null: the server is in maintenance, with this notice.</summary>
    public static string MaintenanceBody;

    /// <summary>Not null: a request naming another application version is refused (not the store URL, which an old version asks for).</summary>
    public static string RequiredVersion;

    static WebApplication app;
    static string baseUrl;
    static readonly object gate = new object();

    /// <summary>Starts the server on 127.0.0.1 (port 0: a free one); returns its base URL.</summary>
    public static string Start(int port = 0)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        app = builder.Build();
        app.MapPost("/crisis/api/{api}.php", Answer);
        app.MapGet("/{**path}", Download);
        app.StartAsync().GetAwaiter().GetResult();
        return baseUrl = app.Urls.First();
    }

    public static void Stop()
    {
        if (app == null) return;
        app.StopAsync().GetAwaiter().GetResult();
        app = null;
    }

    sealed class Refused : Exception
    {
        public readonly ushort Status;
        public Refused(ushort status) { Status = status; }
    }

    /// <summary>The arguments of one call and the user they name.</summary>
    sealed class Call
    {
        public IFormCollection Form;
        public Player Player;
        public string this[string name] => Form[name].ToString();
        public uint Number(string name) => uint.TryParse(this[name], out var n) ? n : throw new Refused(IncorrectParameter);
        public JsonElement[] List(string name)
        {
            try { return JsonSerializer.Deserialize<JsonElement[]>(this[name]) ?? new JsonElement[0]; }
            catch (JsonException) { throw new Refused(IncorrectParameter); }
        }
    }

    static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static async Task Answer(HttpContext context, string api)
    {
        var call = new Call { Form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : FormCollection.Empty };
        if (!apis.TryGetValue(api, out var handler))
        {
            context.Response.StatusCode = 404;
            return;
        }
        ushort status = Success;
        object fields = null;
        lock (gate)
        {
            try
            {
                if (MaintenanceBody != null && api != "get_maintenance_info") throw new Refused(InMaintenance);
                if (RequiredVersion != null && api != "get_store_url" && call.Form.ContainsKey("version") && call["version"] != RequiredVersion) throw new Refused(VersionMismatch);
                if (!withoutUser.Contains(api)) call.Player = Authenticate(call["user_id"], call["api_key"]);
                fields = handler(call);
            }
            catch (Refused refused) { status = refused.Status; fields = null; }
        }
        var answer = fields == null ? new JsonObject() : JsonSerializer.SerializeToNode(fields, json).AsObject();
        answer["Method"] = api;
        answer["Status"] = status;
        context.Response.ContentType = "application/json";
        await context.Response.WriteAsync(answer.ToJsonString(json), Encoding.UTF8);
    }

    /// <summary>The APIs called before a login: the others name a user and the api key of its last login.</summary>
    static readonly HashSet<string> withoutUser = new HashSet<string>
    {
        "get_maintenance_info", "get_store_url", "post_entry", "post_login",
        "post_login_check_facebook", "post_login_facebook", "post_relogin_facebook", "post_logout_facebook",
    };

    static Player Authenticate(string userId, string apiKey)
    {
        var player = players.Find(p => p.Id.ToString() == userId) ?? throw new Refused(UnknownUser);
        if (player.ApiKey == null || player.ApiKey != apiKey) throw new Refused(ApiKeyExpired);
        player.Regenerate();
        return player;
    }

    static Player ByDevice(Call call)
    {
        var player = players.Find(p => p.Pid == call["pid"] && p.Uuid == call["uuid"]) ?? throw new Refused(UnknownUser);
        player.Regenerate();
        return player;
    }

    /// <summary>Each login hands out a new api key; the one before is expired from then on.</summary>
    static string NewApiKey(Player player) =>
        player.ApiKey = Guid.NewGuid().ToString("N");

    static string Date(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss");
}
