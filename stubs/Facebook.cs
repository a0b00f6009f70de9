// Stand-in for the Facebook SDK for Unity and Facebook's servers behind it, a sign-in service that
// can't be had here. It holds the app id, the account that the login dialog signs in, its friends,
// each user's picture and the posts made. Its dialogs answer at once, as the person would; two
// settings change that: Cancel (the person cancels each dialog) and NoConnection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Facebook;

public class FBResult
{
	public readonly string Text;
	public readonly string Error;

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public static string AppId;
	public static string UserId;
	public static string AccessToken;
	public static FBUser Account;
	public static List<FBUser> Friends = new List<FBUser>();
	public static List<FBPost> Posts = new List<FBPost>();
	public static bool Cancel;
	public static bool NoConnection;

	static readonly JsonSerializerOptions skipNulls = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

	public static bool IsLoggedIn
	{
		get { return AccessToken != null; }
	}

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (Closed(callback)) return;
		UserId = Account.Id;
		AccessToken = NewId();
		callback(new FBResult(JsonSerializer.Serialize(new { user_id = UserId, access_token = AccessToken })));
	}

	public static void Logout()
	{
		UserId = null;
		AccessToken = null;
	}

	/// <summary>
	/// Answers "/me" with the account's fields; a field the account lacks is left out.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		if (NoConnection) callback(new FBResult(null, "No connection"));
		else if (!IsLoggedIn) callback(new FBResult(null, "Not logged in"));
		else if (query != "/me") callback(new FBResult(null, "Unknown path " + query));
		else callback(new FBResult(JsonSerializer.Serialize(new { id = Account.Id, name = Account.Name, locale = Account.Locale }, skipNulls)));
	}

	/// <summary>
	/// Invites the friends that the filter ("all", "app_users" or "app_non_users") lets through,
	/// less excludeIds, at most maxRecipients when it is given.
	/// </summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		if (Closed(callback)) return;
		var invited = Friends
			.Where(f => filters == null || filters.Contains("all") || filters.Contains(f.UsesApp ? "app_users" : "app_non_users"))
			.Select(f => f.Id)
			.Except(excludeIds ?? new string[0])
			.Take(maxRecipients ?? int.MaxValue)
			.ToList();
		callback(new FBResult(JsonSerializer.Serialize(new { request = NewId(), to = invited })));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		if (Closed(callback)) return;
		var post = new FBPost(NewId(), link, linkName, linkCaption, picture);
		Posts.Add(post);
		callback(new FBResult(JsonSerializer.Serialize(new { id = post.Id })));
	}

	/// <summary>
	/// Answers a dialog that can't reach the servers, or that the person cancels.
	/// </summary>
	static bool Closed(FacebookDelegate callback)
	{
		if (NoConnection) callback(new FBResult(null, "No connection"));
		else if (Cancel) callback(new FBResult("{\"cancelled\":true}"));
		return NoConnection || Cancel;
	}

	static string NewId()
	{
		return Guid.NewGuid().ToString("N");
	}
}

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET
	}

	public class FBUser
	{
		public string Id;
		public string Name;
		public string Locale;
		public bool UsesApp;
		public byte[] Picture;
	}

	public record FBPost(string Id, string Link, string Name, string Caption, string Picture);
}

namespace Facebook.MiniJSON
{
	/// <summary>
	/// Hands on to System.Text.Json: objects become Dictionary&lt;string, object&gt;, arrays
	/// List&lt;object&gt;, numbers long or double.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			using (var document = JsonDocument.Parse(json)) return Convert(document.RootElement);
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return element.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.TryGetInt64(out var whole) ? whole : element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
