// Stand-in for the Facebook SDK, a sign-in service: a login signs in the account that the host set
// as the device's (none: the login is cancelled), and "/me" answers with that account (with no email
// field where it gives none, as when the email permission is declined). Each
// answer comes at the next frame, as the service's answers come later.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult { string RawResult { get; } }
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }

	class Result : ILoginResult, IGraphResult
	{
		public string RawResult { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;
		public string UserId;
		public IEnumerable<string> Permissions;
	}

	public static class FB
	{
		/// <summary>The device's account (id, first name, last name, email if it gives one), as the host set it.</summary>
		public static string[] deviceAccount;
		public static bool IsInitialized;
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			AccessToken.CurrentAccessToken = deviceAccount == null ? null : new AccessToken { UserId = deviceAccount[0], Permissions = permissions };
			string reply = IsLoggedIn ? "{}" : "{\"cancelled\":true}";
			UnityEngine.Engine.Later(0, () => callback(new Result { RawResult = reply }));
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Dictionary<string, string> me = new Dictionary<string, string>();
			if (IsLoggedIn && query.StartsWith("/me"))
			{
				me["id"] = deviceAccount[0];
				me["first_name"] = deviceAccount[1];
				me["last_name"] = deviceAccount[2];
				if (deviceAccount.Length > 3) me["email"] = deviceAccount[3];
			}
			UnityEngine.Engine.Later(0, () => callback(new Result { RawResult = JsonSerializer.Serialize(me) }));
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>An object becomes a dictionary, an array a list, a number a double.</summary>
		public static object Deserialize(string json) { return Read(JsonDocument.Parse(json).RootElement); }

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
