// The game server stand-in's downloads: the files it hands out by GET at their path (asset bundles, images), and
// the blank picture that stands for a Facebook-linked user's picture (the ranking's PictureUrl).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

public static partial class GameServerStandIn
{
    /// <summary>The files the server hands out, by path (e.g. "/crisis/assetbundle/title.php").</summary>
    public static readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();

    /// <summary>Where a Facebook-linked user's picture is: a blank picture (a 1x1 PNG), the same for every user.</summary>
    const string PicturePath = "/crisis/picture/blank.png";
    static readonly byte[] BlankPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

    static async Task Download(HttpContext context)
    {
        byte[] bytes = context.Request.Path.Value == PicturePath ? BlankPicture : Files.GetValueOrDefault(context.Request.Path.Value);
        if (bytes == null)
        {
            context.Response.StatusCode = 404;
            return;
        }
        context.Response.ContentType = "application/octet-stream";
        await context.Response.Body.WriteAsync(bytes);
    }
}
