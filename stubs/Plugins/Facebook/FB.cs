// Stands in for the Facebook SDK for Unity (FB, FBResult, Facebook.HttpMethod and the callback types). Facebook is
// not reached here. By default no one is logged in: a login is answered as cancelled by the user, a Graph API call
// fails for want of a session, and the feed and request dialogs are answered as cancelled. Only a test's own call
// gives Facebook a user (FB.User: id, name, access token); a login then logs that user in until Logout, the Graph
// API answers the game's query about the user ("me": id, name, picture), a feed is answered as posted and an app
// request as sent.
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
	public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
	public string Text { get; }
	public string Error { get; }
}

public static class FB
{
	const string Cancelled = "{\"cancelled\":true}";

	/// <summary>A Facebook user: id, name and access token.</summary>
	public sealed record Account(string Id, string Name, string AccessToken);

	static Account user;
	static bool loggedIn;
	static int sent;

	/// <summary>The user who accepts a login: none by default (a login is cancelled). Only a test's call sets it; setting it logs out.</summary>
	public static Account User
	{
		get => user;
		set { user = value; loggedIn = false; }
	}

	public static bool IsLoggedIn => loggedIn;
	public static string UserId => loggedIn ? user.Id : "";
	public static string AccessToken => loggedIn ? user.AccessToken : "";

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) => onInitComplete?.Invoke();

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		loggedIn = user != null;
		callback?.Invoke(new FBResult(loggedIn ? Json.Serialize(new Dictionary<string, object> { ["is_logged_in"] = true, ["user_id"] = user.Id, ["access_token"] = user.AccessToken }) : Cancelled));
	}

	public static void Logout() => loggedIn = false;

	/// <summary>The game asks only about the user ("me?fields=id,name,picture..."): answered with the user's fields.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
		=> callback?.Invoke(loggedIn
			? new FBResult(Json.Serialize(new Dictionary<string, object>
			{
				["id"] = user.Id, ["name"] = user.Name,
				["picture"] = new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["url"] = "http://graph.example/" + user.Id + "/picture" } },
			}))
			: new FBResult("", "An active access token must be used to query information about the current user."));

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		=> callback?.Invoke(new FBResult(loggedIn ? Json.Serialize(new Dictionary<string, object> { ["id"] = user.Id + "_" + ++sent }) : Cancelled));

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients,
		string objectId, string data, string title, FacebookDelegate callback = null)
		=> callback?.Invoke(new FBResult(loggedIn ? Json.Serialize(new Dictionary<string, object> { ["request"] = (++sent).ToString(), ["to"] = to ?? new string[0] }) : Cancelled));
}
