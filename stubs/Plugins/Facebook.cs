// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in is a service that is not rebuilt.
// Login answers the user set by the host (FB.user) with a token of its own, or a cancelled result when none
// is set; FeedShare, API and AppRequest answer a result echoing the request.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { POST = 1 }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public class LoginResult : IResult
	{
		public const string UserIdKey = "user_id";
		public const string ExpirationTimestampKey = "expiration_timestamp";
		public const string PermissionsKey = "permissions";
		public const string AccessTokenKey = "access_token";
		public string Error { get { return null; } }
		public string RawResult { get; internal set; }
	}

	public static class Utilities
	{
		public static long TotalSeconds(DateTime time) { return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
	}

	public class FacebookGameObject : MonoBehaviour { }

	public static class ComponentFactory
	{
		public enum IfNotExist { AddNew, ReturnNull }
		public static T GetComponent<T>(IfNotExist ifNotExist) where T : MonoBehaviour
		{
			GameObject go = GameObject.Find("UnityFacebookSDKPlugin");
			T c = go.GetComponents<T>().Length > 0 ? go.GetComponents<T>()[0] : null;
			if (c == null && ifNotExist == IfNotExist.AddNew) c = go.AddComponent<T>();
			return c;
		}
	}

	public static class FB
	{
		/// <summary>The signed-in user of the stand-in, a setting of the host; empty means the login is cancelled.</summary>
		public static string user = "";
		static bool loggedIn;

		public abstract class CompiledFacebookLoader : MonoBehaviour
		{
			protected abstract FacebookGameObject FBGameObject { get; }
		}

		public static bool IsLoggedIn { get { return loggedIn; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			loggedIn = false;
			Debug.Log("FB.Init");
			onInitComplete?.Invoke();
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<IResult> callback)
		{
			LoginResult r = new LoginResult();
			if (string.IsNullOrEmpty(user)) { r.RawResult = "{\"cancelled\":true}"; loggedIn = false; }
			else
			{
				string token = "token" + user;
				r.RawResult = MiniJSON.Json.Serialize(new Dictionary<string, object> { { LoginResult.UserIdKey, user }, { LoginResult.AccessTokenKey, token }, { LoginResult.PermissionsKey, string.Join(",", permissions) } });
				loggedIn = true;
			}
			Debug.Log("FB login " + r.RawResult);
			callback?.Invoke(r);
		}
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback) { LogIn(permissions, callback); }
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback) { LogIn(permissions, callback); }

		static void Echo(string what, Dictionary<string, object> request, FacebookDelegate<IResult> callback)
		{
			LoginResult r = new LoginResult { RawResult = MiniJSON.Json.Serialize(request) };
			Debug.Log("FB." + what + " " + r.RawResult);
			callback?.Invoke(r);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IResult> callback)
		{
			Echo("FeedShare", new Dictionary<string, object> { { "to", toId }, { "link", link?.ToString() }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription }, { "picture", picture?.ToString() } }, callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback, WWWForm formData)
		{
			// formData is ignored here, where the SDK sends it with the request.
			Echo("API", new Dictionary<string, object> { { "query", query }, { "method", method.ToString() } }, callback);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IResult> callback)
		{
			// Only message and filters are echoed here; the SDK also sends the recipients,
			// exclusions, maximum, data and title, which this stub drops.
			Echo("AppRequest", new Dictionary<string, object> { { "message", message }, { "filters", filters == null ? null : new List<object>(filters) } }, callback);
		}
	}
}

namespace Facebook.Unity.Canvas
{
	public class CanvasFacebook { }

	public class CanvasFacebookGameObject : FacebookGameObject
	{
		public CanvasFacebook Facebook { get; set; }
	}
}
