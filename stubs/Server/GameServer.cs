// Stand-in for the game's web server: plain and in memory, on 127.0.0.1 at a free port. It answers
// the pages that GameManager's URLs name, with the fields that the scripts post and read. A user's
// day starts with one spin granted; each watched ad grants one more, up to 15 spins a day.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

public class GameServer : IDisposable
{
	class User
	{
		public int id, totalSpin, spin;
		public string username, email, password = "", facebookId = "", deviceToken, series, paypalId = "", payzaId = "", day, monthlyTaken;
		public float balance;
		public List<Dictionary<string, object>> history = new List<Dictionary<string, object>>();
	}

	public const int spinsPerDay = 15;
	public float perSpinReward = 0.25f, monthlyReward = 2f;
	public readonly int port;
	public readonly string url;
	readonly HttpListener listener = new HttpListener();
	readonly List<User> users = new List<User>();
	readonly Random random = new Random();

	/// <summary>Listens on that port, or on a free one for 0.</summary>
	public GameServer(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		this.port = port;
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		listener.BeginGetContext(OnRequest, null);
	}

	public void Dispose() { listener.Close(); }

	/// <summary>The device token that the user of that email last sent.</summary>
	public string DeviceToken(string email) { lock (users) return users.First(u => u.email == email).deviceToken; }

	void OnRequest(IAsyncResult ar)
	{
		HttpListenerContext context;
		try { context = listener.EndGetContext(ar); listener.BeginGetContext(OnRequest, null); }
		catch (Exception) { return; }
		Dictionary<string, string> form = new Dictionary<string, string>();
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
		}
		Dictionary<string, object> reply;
		lock (users) reply = Answer(context.Request.Url.Segments.Last(), form);
		if (reply == null) context.Response.StatusCode = 404;
		else
		{
			byte[] json = JsonSerializer.SerializeToUtf8Bytes(reply);
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(json, 0, json.Length);
		}
		context.Response.Close();
	}

	static Dictionary<string, object> Fail(string message, string key = "message")
	{
		return new Dictionary<string, object> { { "success", false }, { key, message } };
	}

	Dictionary<string, object> Reply(User u, string message)
	{
		return new Dictionary<string, object> {
			{ "success", true }, { "message", message }, { "userId", u.id }, { "username", u.username },
			{ "series", u.series }, { "balance", u.balance }, { "totalSpin", u.totalSpin }, { "spin", u.spin },
			{ "perspinreward", perSpinReward }, { "monthly", monthlyReward }, { "password", u.password } };
	}

	User NewUser(string username, string email, string password)
	{
		User u = new User { id = users.Count + 1, username = username, email = email, password = password };
		u.series = string.Join(",", Enumerable.Range(0, spinsPerDay).Select(i => random.Next(2) == 0 ? "W" : "L"));
		users.Add(u);
		return u;
	}

	/// <summary>The user, with the day's spins counted anew on a new day: one spin free.</summary>
	User Today(User u)
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if (u != null && u.day != today)
		{
			u.day = today;
			u.totalSpin = 0;
			u.spin = 1;
		}
		return u;
	}

	string Field(Dictionary<string, string> form, string key) { string v; return form.TryGetValue(key, out v) ? v : ""; }

	Dictionary<string, object> Payment(User u, string message)
	{
		return new Dictionary<string, object> {
			{ "success", true }, { "message", message }, { "balance", u.balance }, { "paypalId", u.paypalId },
			{ "payzaId", u.payzaId }, { "history", u.history } };
	}

	Dictionary<string, object> Answer(string page, Dictionary<string, string> form)
	{
		string email = Field(form, "email"), username = Field(form, "username");
		User u;
		switch (page)
		{
			case "login.php":
				u = users.FirstOrDefault(x => (x.email == email || x.username == email) && x.password != "" && x.password == Field(form, "password"));
				if (u == null) return Fail("Wrong email or password");
				u.deviceToken = Field(form, "deviceToken");
				return Reply(Today(u), "Welcome back " + u.username);
			case "userregister1.php":
				if (users.Any(x => x.email == email)) return Fail("This email is already registered");
				if (users.Any(x => x.username == username)) return Fail("This username is taken");
				u = NewUser(username, email, Field(form, "password"));
				u.deviceToken = Field(form, "deviceToken");
				return Reply(Today(u), "Your account is made");
			case "userregister.php":
				string facebookId = Field(form, "facebookId");
				u = users.FirstOrDefault(x => facebookId != "" && x.facebookId == facebookId) ?? users.FirstOrDefault(x => email != "" && x.email == email) ?? NewUser(username, email, "");
				u.facebookId = facebookId;
				u.deviceToken = Field(form, "deviceToken");
				return Reply(Today(u), "Welcome " + u.username);
		}
		string id = Field(form, page == "ChangePassword.php" ? "UserID" : "userId");
		u = Today(users.FirstOrDefault(x => x.id.ToString() == id));
		if (u == null) return Fail("No such user");
		switch (page)
		{
			case "ChangePassword.php":
				u.password = Field(form, "password");
				return new Dictionary<string, object> { { "success", true }, { "message", "Your password is changed" } };
			case "addspin.php":
				if (u.totalSpin + u.spin >= spinsPerDay) return Fail("No more spins today");
				u.spin++;
				return new Dictionary<string, object> { { "success", true }, { "spin", u.spin } };
			case "spin.php":
				if (u.spin <= 0) return Fail("No spin left");
				u.spin--;
				u.totalSpin++;
				if (Field(form, "status") == "Win") u.balance += perSpinReward;
				return Reply(u, "");
			case "getmonthlyreward.php":
				DateTime now = DateTime.Now;
				if (u.monthlyTaken == now.ToString("yyyy-MM"))
					return Fail("Your next monthly spin is on " + new DateTime(now.Year, now.Month, 1).AddMonths(1).ToString("yyyy-MM-dd"));
				u.monthlyTaken = now.ToString("yyyy-MM");
				u.balance += monthlyReward;
				return new Dictionary<string, object> { { "success", true }, { "balance", u.balance }, { "message", "Spin for your monthly reward" } };
			case "payment.php":
				return Payment(u, "");
			case "updatepaypalid.php":
				if (Field(form, "paypalId") == "" && Field(form, "payzaId") == "") return Fail("Enter a PayPal or Payza id", "msg");
				u.paypalId = Field(form, "paypalId");
				u.payzaId = Field(form, "payzaId");
				return Payment(u, "Your payment ids are saved");
			case "withdraw.php":
				if (u.balance <= 0) return Fail("You have not enough balance.");
				if (u.paypalId == "" && u.payzaId == "") return Fail("Please set Your Paypal id or Payza First.");
				u.history.Add(new Dictionary<string, object> {
					{ "date", DateTime.Now.ToString("yyyy-MM-dd") },
					{ "details", u.paypalId != "" ? "PayPal " + u.paypalId : "Payza " + u.payzaId }, { "amount", u.balance } });
				u.balance = 0;
				return Payment(u, "Your withdrawal is on its way");
		}
		return null;
	}
}
