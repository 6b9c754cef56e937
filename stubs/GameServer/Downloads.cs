// The game server stand-in's downloads: the files it hands out by GET at their path (asset bundles, images).
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

public static partial class GameServerStandIn
{
    /// <summary>The files the server hands out, by path (e.g. "/crisis/assetbundle/title.php").</summary>
    public static readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();

    static async Task Download(HttpContext context)
    {
        if (!Files.TryGetValue(context.Request.Path.Value, out byte[] bytes))
        {
            context.Response.StatusCode = 404;
            return;
        }
        context.Response.ContentType = "application/octet-stream";
        await context.Response.Body.WriteAsync(bytes);
    }
}
