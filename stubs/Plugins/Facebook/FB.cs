// Stands in for the Facebook SDK for Unity (FB, FBResult, Facebook.HttpMethod and the callback types). Facebook is
// not reached here: no one is logged in, a login is answered as cancelled by the user, a Graph API call fails for
// want of a session, and the feed and request dialogs are answered as cancelled.
using System.Collections.Generic;
using Facebook;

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

	public static bool IsLoggedIn => false;
	public static string UserId => "";
	public static string AccessToken => "";

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) => onInitComplete?.Invoke();

	public static void Login(string scope = "", FacebookDelegate callback = null) => callback?.Invoke(new FBResult(Cancelled));

	public static void Logout() { }

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
		=> callback?.Invoke(new FBResult("", "An active access token must be used to query information about the current user."));

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) => callback?.Invoke(new FBResult(Cancelled));

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients,
		string objectId, string data, string title, FacebookDelegate callback = null) => callback?.Invoke(new FBResult(Cancelled));
}
