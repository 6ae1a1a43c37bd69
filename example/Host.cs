// The host: the engine's part that no registry serves. It starts the server stand-in, builds each
// scene as its scene file would (names, fields, buttons wired to their handlers) and runs the frame
// loop; a user drives the game with typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Facebook.Unity;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Host : IDisposable
{
	// One port for the process: GameManager makes its URLs once, from the setting.
	static int port;
	/// <summary>
	/// Field initializers run before the constructor body. On the first host, port is still 0, so
	/// GameServer takes a free port; the constructor then stores it, and each later host asks for
	/// that same port.
	/// </summary>
	public readonly GameServer server = new GameServer(port);
	/// <summary>
	/// The name that Build last received, printed by show.
	/// </summary>
	string scene;

	public Host()
	{
		Engine.Reset();
		// Clears the device account and any login, so a new host starts signed out with no account
		// until an fb command sets one.
		FB.deviceAccount = null;
		FB.IsInitialized = false;
		FB.LogOut();
		// Drops handlers that an earlier host's scripts subscribed, so tokens and pushes reach
		// only this game.
		FirebaseMessaging.TokenReceived = null;
		FirebaseMessaging.MessageReceived = null;
		port = server.port;
		// Set before any scene loads, so scripts that read baseURL find this server.
		PlayerPrefs.SetString("baseURL", server.url);
		BuildKept();
		// Assigned before LoadScene, so Home is built by Build like every later scene.
		SceneManager.sceneLoaded = Build;
		SceneManager.LoadScene("Home");
		// One frame before the first command, so Home's scripts have started when the user acts.
		Engine.Frame();
	}

	public void Dispose() { server.Dispose(); }

	public static void Main()
	{
		// The using block closes the server's listener when input ends or quit is typed.
		using (Host host = new Host())
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				// Each command is echoed, so the output reads as a transcript.
				Console.WriteLine("> " + line);
				if (line.Trim() == "quit") break;
				host.Do(line);
			}
		}
	}

	/// <summary>Runs one command; all but wait and show are followed by one frame.</summary>
	public void Do(string line)
	{
		// Splits off the command word and keeps the rest whole: "type txtEmail a b" gives "type"
		// and "txtEmail a b", which is split once more into the field name and "a b".
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "type":
				string[] target = rest.Split(' ', 2);
				GameObject field = Reachable(target[0]);
				// A refused name, or an object without a UIInput, returns before the frame.
				if (field == null || field.GetComponent<UIInput>() == null) return;
				// "type txtEmail" with no text empties the field.
				field.GetComponent<UIInput>().value = target.Length > 1 ? target[1] : "";
				break;
			case "click":
				GameObject button = Reachable(rest);
				if (button == null) return;
				// SendMessage calls OnClick on each component of the object that has one; a
				// UIButton then runs the handler wired to it.
				button.SendMessage("OnClick");
				break;
			// Parsed with the invariant culture, so "wait 1.5" uses a dot whatever the machine's
			// locale; it returns, so no extra frame follows.
			case "wait": Engine.RunFor(float.Parse(rest, CultureInfo.InvariantCulture)); return;
			case "show": Show(); return;
			// Each word becomes one entry of the account: "fb 7 Ann Lee" gives id 7, first name
			// Ann, last name Lee and no email. "fb" alone clears the account, and a login is then
			// cancelled.
			case "fb": FB.deviceAccount = rest == "" ? null : rest.Split(' '); break;
			// With no handler subscribed, nothing happens, but a frame still runs.
			case "token": FirebaseMessaging.TokenReceived?.Invoke(null, new TokenReceivedEventArgs { Token = rest }); break;
			case "push":
				FirebaseMessaging.MessageReceived?.Invoke(null, new MessageReceivedEventArgs {
					Message = new FirebaseMessage { From = "host", Notification = new FirebaseNotification { Body = rest } } });
				break;
			// int.Parse throws on text that is not a whole number.
			case "version": RemoteSettings.values["VersionCode"] = int.Parse(rest); break;
			case "scene": SceneManager.LoadScene(rest); break;
			// Closes the listener, so later requests to its URL fail while the game keeps running.
			case "offline": server.Dispose(); break;
			default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		Engine.Frame();
	}

	/// <summary>The object of that name if a user can reach it: shown, and not behind a disabled collider.</summary>
	static GameObject Reachable(string name)
	{
		GameObject go = GameObject.Find(name);
		Collider collider = go == null ? null : go.GetComponent<Collider>();
		// Refused when no object has that name, when the object or any ancestor is hidden, or when
		// its own collider is disabled. Ancestors' colliders are not checked, and an object with
		// no collider passes.
		if (go == null || !Shown(go) || (collider != null && !collider.enabled))
		{
			Console.WriteLine(name + " is not there to use");
			return null;
		}
		return go;
	}

	/// <summary>
	/// Walks up the parents: an object counts as shown only if it and every ancestor are not
	/// hidden.
	/// </summary>
	static bool Shown(GameObject go) { return !Hidden(go) && (go.transform.parent == null || Shown(go.transform.parent.gameObject)); }

	/// <summary>Inactive, or hidden by its tween.</summary>
	static bool Hidden(GameObject go)
	{
		UITweener tween = go.GetComponent<UITweener>();
		// Uses activeSelf and leaves ancestors to Shown. An object with a tween counts as hidden
		// until its shown flag is set, so every panel built by Tween starts hidden.
		return !go.activeSelf || (tween != null && !tween.shown);
	}

	void Show()
	{
		Console.WriteLine("scene " + scene);
		// Roots start at depth 1, so they are indented by two spaces.
		foreach (GameObject root in Engine.Roots()) Show(root, 1);
	}

	static void Show(GameObject go, int depth)
	{
		// A hidden object's whole subtree is skipped, even children that are active themselves.
		if (Hidden(go)) return;
		// Two spaces per level: depth 3 gives six spaces before the name.
		StringBuilder line = new StringBuilder(new string(' ', 2 * depth) + go.name);
		if (go.GetComponent<UILabel>() != null) line.Append(" \"" + go.GetComponent<UILabel>().text + "\"");
		if (go.GetComponent<UnityEngine.UI.Text>() != null) line.Append(" \"" + go.GetComponent<UnityEngine.UI.Text>().text + "\"");
		if (go.GetComponent<UIInput>() != null) line.Append(" [" + go.GetComponent<UIInput>().value + "]");
		if (go.GetComponent<UISprite>() != null && go.GetComponent<UISprite>().spriteName != "") line.Append(" <" + go.GetComponent<UISprite>().spriteName + ">");
		// Any tween that gets this far is shown, because hidden ones returned above.
		if (go.GetComponent<UITweener>() != null) line.Append(" (shown)");
		// The z angle is rounded to a whole number, so 187.6 prints as "angle 188".
		if (go.GetComponent<SpinWheel>() != null || go.GetComponent<SpinWheelMonthly>() != null)
			line.Append(" angle " + go.transform.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture));
		Console.WriteLine(line);
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
	}

	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The parent is set first; with active false, the object starts inactive under it.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel label = Obj(name, parent, active).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UIInput Input(string name, GameObject parent) { return Obj(name, parent).AddComponent<UIInput>(); }

	static GameObject Button(string name, GameObject parent, string text, Action onClick)
	{
		GameObject go = Label(name, parent, text).gameObject;
		go.AddComponent<UIButton>().onClick = onClick;
		// The collider is what Reachable checks, so disabling it makes the button refuse clicks.
		go.AddComponent<BoxCollider>();
		return go;
	}

	static T Tween<T>(string name, GameObject parent, string text = null) where T : UITweener, new()
	{
		// With text, the tween sits on a label; with null, on a plain object. In both cases the
		// tween's shown flag starts false.
		GameObject go = text == null ? Obj(name, parent) : Label(name, parent, text).gameObject;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// An inactive label, hidden until a script activates it.
	/// </summary>
	static GameObject Loader(string name, GameObject parent) { return Label(name, parent, "Loading...", false).gameObject; }

	/// <summary>Sets a serialized private field, as a scene file does.</summary>
	static void Set(object target, string field, object value)
	{
		// Finds only non-public instance fields declared on the object's runtime type. An unknown
		// name makes GetField return null, and SetValue then throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	void BuildKept()
	{
		// Built once per host, before the first scene, and never rebuilt by Build.
		GameObject notifications = Obj("NotificationManager", null);
		GameObject banner = Tween<TweenPosition>("BgNotifcation", notifications).gameObject;
		Label("NotificationTitle", banner, "Notification");
		Label("NotificationBody", banner);
		// Added after the banner and its labels exist, so they are there when the component is
		// added.
		notifications.AddComponent<NotificationManager>();
		Obj("AdmobManager", null).AddComponent<AdmobManager>();
		Obj("FlurryScript", null).AddComponent<FlurryScript>();
		Obj("AdManager", null).AddComponent<AdManager>();
		// Registered under its resource path. Each use runs the builder, which sets the popup's
		// private bg and textMessage fields through Set.
		Resources.loaded["prefabs/ui/PopUpMessage"] = Engine.Prefab(() =>
		{
			GameObject popup = Obj("PopUpMessage", null);
			PopUpMessage message = popup.AddComponent<PopUpMessage>();
			GameObject bg = Obj("bg", popup);
			Set(message, "bg", bg.AddComponent<RectTransform>());
			Set(message, "textMessage", Obj("Text", bg).AddComponent<UnityEngine.UI.Text>());
			return popup;
		});
	}

	void Build(string name)
	{
		// Recorded before building, so show prints the right scene even if the build logs an
		// error.
		scene = name;
		switch (name)
		{
			case "Home": Home(); break;
			case "signup": Signup(); break;
			case "GamePlay": GamePlay(); break;
			case "Payment": Payment(); break;
			case "Inventory": Inventory(); break;
			// An unknown name logs an error and builds nothing, leaving the scene empty.
			default: Debug.LogError("There is no scene " + name); break;
		}
	}

	void Home()
	{
		GameObject root = Obj("Home", null);
		GeneralFunctions functions = root.AddComponent<GeneralFunctions>();
		FbManager fb = root.AddComponent<FbManager>();
		fb.versionCode = 1;
		fb.fbUserNameLabel = Label("fbUserName", root, "", false).gameObject;
		fb.Loader = Loader("Loader", root);
		Button("btnFacebook", root, "Log in with Facebook", fb.OnLogin);
		Button("btnLogin", root, "Log in", functions.LoadLoginScene);
		Button("btnSignup", root, "Sign up", functions.LoadSignupScene);
		// The update popup and its backdrop start hidden, so btnUpdate refuses clicks until the
		// popup is played forward.
		Tween<TweenAlpha>("UpdatePopUpBg", root);
		GameObject update = Tween<TweenScale>("UpdatePopUp", root, "A new version is out").gameObject;
		Button("btnUpdate", update, "Update", functions.UpdateApp);
	}

	void Signup()
	{
		GameObject root = Obj("Signup", null);
		root.AddComponent<GeneralFunctions>();
		TabViewScript tabs = root.AddComponent<TabViewScript>();
		tabs.activeColor = new Color(1, 0.8f, 0, 1);
		tabs.deActivecolor = new Color(0.5f, 0.5f, 0.5f, 1);

		tabs.LoginContainer = Obj("LoginContainer", root);
		LoginScript login = tabs.LoginContainer.AddComponent<LoginScript>();
		login.iEmail = Input("txtEmail", tabs.LoginContainer);
		login.iPassword = Input("txtPassword", tabs.LoginContainer);
		login.Loader = Loader("LoginLoader", tabs.LoginContainer);
		Button("btnLogIn", tabs.LoginContainer, "Log in", login.onLogIn);

		tabs.SignupContainer = Obj("SignupContainer", root);
		SignupScript signup = tabs.SignupContainer.AddComponent<SignupScript>();
		signup.iUsername = Input("txtUsername", tabs.SignupContainer);
		signup.iEmail = Input("txtSignupEmail", tabs.SignupContainer);
		signup.iPassword = Input("txtSignupPassword", tabs.SignupContainer);
		signup.Loader = Loader("SignupLoader", tabs.SignupContainer);
		// SignupScript uses this to switch to the login tab and to find the LoginScript after a
		// sign-up.
		signup.tabView = tabs;
		Button("btnRegister", tabs.SignupContainer, "Sign up", signup.onSignUp);

		tabs.btnSignUp = Button("tabSignup", root, "Sign up", tabs.onSignupClick);
		// The tab buttons also get a sprite; show prints its name only when it is not empty.
		tabs.btnSignUp.AddComponent<UISprite>();
		tabs.btnLogin = Button("tabLogin", root, "Log in", tabs.onLoginClick);
		tabs.btnLogin.AddComponent<UISprite>();
	}

	void GamePlay()
	{
		GameObject root = Obj("GamePlay", null);
		GeneralFunctions functions = root.AddComponent<GeneralFunctions>();
		// One balance label, shared by the daily and monthly wheels.
		UILabel balance = Label("Balance", root);
		// One curve, shared by both wheels: it passes 0.7 at 40% of the time, so a spin covers 70%
		// of its way early and then slows.
		List<AnimationCurve> curves = new List<AnimationCurve> { new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.4f, 0.7f), new Keyframe(1, 1)) };

		GameObject daily = functions.dailySpinPanel = Obj("DailySpinPanel", root);
		GameObject wheelObject = Obj("Wheel", daily);
		wheelObject.AddComponent<BoxCollider>();
		SpinWheel wheel = wheelObject.AddComponent<SpinWheel>();
		// The wheel is its own button, so "click Wheel" runs spinWheel.
		wheelObject.AddComponent<UIButton>().onClick = wheel.spinWheel;
		// Twelve prize entries, the numbers 0 to 11.
		wheel.prize = Enumerable.Range(0, 12).ToList();
		wheel.animationCurves = curves;
		wheel.balanceLabel = balance;
		wheel.userInfoMessages = Obj("UserInfo", daily);
		wheel.tapToSpinLabel = Label("TapToSpin", wheel.userInfoMessages, "Pick a colour, then tap the wheel");
		wheel.spinLeftLabel = Label("SpinsLeft", wheel.userInfoMessages);
		// Starts inactive, so the amount to win is hidden until a script activates it.
		wheel.amountWinMessages = Obj("AmountWin", daily, false);
		wheel.amountToWinLabel = Label("AmountToWin", wheel.amountWinMessages);
		wheel.messageDialog = Tween<TweenPosition>("SpinResult", daily).gameObject;
		wheel.lblmsg = Label("SpinResultMessage", wheel.messageDialog).gameObject;
		wheel.lblAmountWin = Label("SpinAmountWon", wheel.messageDialog).gameObject;
		wheel.pickColorDialog = Tween<TweenScale>("PickColorDialog", daily, "Pick blue or yellow").gameObject;
		// The same loader object serves both fields.
		wheel.m_Loader = wheel.loader = Tween<TweenScale>("SpinLoader", daily, "Loading...").gameObject;
		PickColorButtonEventManager pick = Obj("PickColor", daily).AddComponent<PickColorButtonEventManager>();
		wheel.blueButton = pick.buttonBlue = Button("btnBlue", pick.gameObject, "Blue", pick.OnBlueButtonClick);
		wheel.yallowButton = pick.buttonYellow = Button("btnYellow", pick.gameObject, "Yellow", pick.OnYallowButtonClick);
		pick.blueTickmark = Label("BlueTick", pick.gameObject, "Blue picked", false).gameObject;
		pick.yallowTickmark = Label("YellowTick", pick.gameObject, "Yellow picked", false).gameObject;
		// A private field, set through reflection as a scene file would set it.
		Set(wheel, "pickColorButtonEventManager", pick);
		wheel.btnGetMoreSpin = Button("btnGetMoreSpin", daily, "Get more spins", functions.showAds);
		// The tween makes the button hidden, and so unclickable, until it is played forward.
		wheel.btnGetMoreSpin.AddComponent<TweenScale>();

		// The monthly panel starts inactive, so its whole subtree is hidden and unclickable.
		GameObject monthly = functions.monthalySpinPanel = Obj("MonthlySpinPanel", root, false);
		GameObject monthlyObject = Obj("MonthlyWheel", monthly);
		monthlyObject.AddComponent<BoxCollider>();
		SpinWheelMonthly monthlyWheel = monthlyObject.AddComponent<SpinWheelMonthly>();
		monthlyWheel.animationCurves = curves;
		monthlyWheel.balanceLabel = balance;
		monthlyWheel.topMessageLebel = Label("MonthlyMessage", monthly);
		monthlyWheel.messageDialog = Tween<TweenPosition>("MonthlyResult", monthly).gameObject;
		monthlyWheel.lblmsg = Label("MonthlyResultMessage", monthlyWheel.messageDialog).gameObject;
		monthlyWheel.lblAmountWin = Label("MonthlyAmountWon", monthlyWheel.messageDialog).gameObject;
		monthlyWheel.loader = Loader("MonthlyLoader", monthly);

		Button("btnDaily", root, "Daily spin", functions.onDailySpinSelect);
		Button("btnMonthly", root, "Monthly spin", functions.onMonthalySpinSelect);
		Button("btnInfo", root, "How to play", functions.OnInfoBtnClick);
		Button("btnPayment", root, "Payment", functions.LoadPaymentScene);
		Button("btnChangePassword", root, "Change password", functions.ChangePassword);
		Button("btnLogout", root, "Log out", functions.LogOut);
		functions.instructionContainer = Tween<TweenPosition>("Instructions", root, "Pick a colour and tap the wheel; watch an ad for each further spin").gameObject;
		Button("btnInstructionsBack", functions.instructionContainer, "Back", functions.OnBackBtnClick);
		functions.rateUsContainer = Tween<TweenAlpha>("RateUs", root).gameObject;
		GameObject rate = Tween<TweenPosition>("RateUsPopup", functions.rateUsContainer, "Enjoying the game? Rate us").gameObject;
		Button("btnRate", rate, "Rate", functions.btnRate);
		// The ads popup and the black backdrop are kept in no field here.
		Tween<TweenScale>("showAdsPopup", root, "No spin left: get more spins");

		Tween<TweenAlpha>("blackTransparent", root);
		// The form sits on a hidden TweenScale, so its fields and the Save button refuse use until
		// it is shown.
		ChangePassword password = Tween<TweenScale>("ChangePassForm", root).gameObject.AddComponent<ChangePassword>();
		password.m_Password = Input("txtNewPassword", password.gameObject).gameObject;
		password.m_CPassword = Input("txtConfirmPassword", password.gameObject).gameObject;
		password.Loader = Loader("PasswordLoader", password.gameObject);
		Button("btnSubmitPassword", password.gameObject, "Save", password.onPassChange);
	}

	void Payment()
	{
		GameObject root = Obj("Payment", null);
		GeneralFunctions functions = root.AddComponent<GeneralFunctions>();
		PaymentScript payment = root.AddComponent<PaymentScript>();
		payment.balanceLbl = Label("lblBalance", root);
		payment.paypalID = IdInput("txtPaypal", root);
		payment.editBtn = EditButton("btnEditPaypal", root, payment.OnEditPaypal);
		payment.payzaID = IdInput("txtPayza", root);
		payment.payzaEditBtn = EditButton("btnEditPayza", root, payment.OnEditPayza);
		Button("btnWithdraw", root, "Withdraw", payment.OnWithdraw);
		Button("btnBack", root, "Back", functions.LoadGameScene);
		payment.Loader = Loader("PaymentLoader", root);
		// An empty label, so show prints its text as "" until a script sets it.
		payment.messageDialog = Tween<TweenPosition>("PaymentMessage", root, "").gameObject;
		GameObject scroll = Obj("History", root);
		scroll.AddComponent<UIScrollView>();
		payment.historyGrid = Obj("HistoryGrid", scroll);
		payment.historyGrid.AddComponent<UIGrid>();
		// Each history row is a fresh object with Date, Details and Amount labels.
		payment.historyPrefab = Engine.Prefab(() =>
		{
			GameObject row = Obj("HistoryRow", null);
			Label("Date", row);
			Label("Details", row);
			Label("Amount", row);
			return row;
		});
	}

	/// <summary>
	/// The collider and sprite start disabled, so typing into this field is refused until its
	/// collider is enabled.
	/// </summary>
	static UIInput IdInput(string name, GameObject parent)
	{
		UIInput input = Input(name, parent);
		input.gameObject.AddComponent<BoxCollider>().enabled = false;
		input.gameObject.AddComponent<UISprite>().enabled = false;
		return input;
	}

	static UISprite EditButton(string name, GameObject parent, Action onClick)
	{
		UISprite sprite = Button(name, parent, "Edit", onClick).AddComponent<UISprite>();
		sprite.spriteName = "edit";
		return sprite;
	}

	void Inventory()
	{
		GameObject root = Obj("Inventory", null);
		InvDatabase database = Obj("ItemDatabase", root).AddComponent<InvDatabase>();
		string[] names = { "Sword", "Shield", "Helmet" };
		InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Head };
		GameObject character = Obj("Character", root);
		InvEquipment equipment = character.AddComponent<InvEquipment>();
		UIItemStorage storage = Obj("Storage", root).AddComponent<UIItemStorage>();
		for (int i = 0; i < names.Length; i++)
		{
			// A new local each pass, so each prefab lambda keeps its own name. The loop's i is
			// shared by all passes and is used only outside the lambda.
			string model = names[i] + "Model";
			// id16 equals the index, so database.items[1] is the Shield and items[2] is the
			// Helmet.
			database.items.Add(new InvBaseItem { id16 = i, name = names[i], slot = slots[i], attachment = Engine.Prefab(() => Obj(model, null)) });
			// The points sit under Character because InvEquipment.Replace searches its own
			// children for the point matching the slot, and those points are named WeaponPoint,
			// ShieldPoint and HeadPoint.
			Obj(slots[i] + "Point", character).AddComponent<InvAttachmentPoint>().slot = slots[i];
			UIEquipmentSlot equipmentSlot = Obj(slots[i] + "Slot", root).AddComponent<UIEquipmentSlot>();
			equipmentSlot.equipment = equipment;
			equipmentSlot.slot = slots[i];
			equipmentSlot.label = equipmentSlot.gameObject.AddComponent<UILabel>();
			// Three storage slots, named StorageSlot0 to StorageSlot2, under Storage.
			UIStorageSlot storageSlot = Obj("StorageSlot" + i, storage.gameObject).AddComponent<UIStorageSlot>();
			storageSlot.storage = storage;
			storageSlot.slot = i;
			storageSlot.label = storageSlot.gameObject.AddComponent<UILabel>();
		}
		// Storage holds the Shield at index 0 and the Helmet at index 1; UIItemStorage.GetItem
		// gives null for index 2, which is past the list's end.
		storage.items.Add(new InvGameItem(1, database.items[1]));
		storage.items.Add(new InvGameItem(2, database.items[2]));
		// Item 9 is in no database: it is skipped.
		character.AddComponent<EquipItems>().itemIDs = new[] { 0, 9 };
		// A plain label with no UIButton or collider. Reachable lets it through while shown, and a
		// click sends OnClick straight to its components.
		Label("btnRandomItem", root, "Equip a random item").gameObject.AddComponent<EquipRandomItem>().equipment = equipment;
	}
}
