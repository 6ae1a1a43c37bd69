/*
 * Runs the game's startup and sign-in flow and stores the session in GameManager's static fields.
 * On start it compares a remote version number with versionCode and either shows an update popup
 * or resumes a saved login. Facebook login fetches the Graph profile and posts it to the register
 * URL, while email login posts credentials to the login URL. Both successful replies fill the same
 * GameManager fields, set IsLogin to 1 and load the GamePlay scene. Loader is shown while requests
 * run and hidden when they fail.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;
using System.Collections;
using Facebook.MiniJSON;
using UnityEngine.SceneManagement;

public class FbManager : MonoBehaviour {
  public GameObject fbUserNameLabel;
	public GameObject Loader;
  public int versionCode;

  // Use this for initialization
  private void Awake() {
    // FB.IsInitialized stays true across scene loads, so a later instance only reports app
    // activation instead of initialising again.
    if (!FB.IsInitialized) {
      FB.Init(InitCallback, OnHideUnity);
    } else {
      FB.ActivateApp();
    }
  }

  private void Start() {
    // A remote VersionCode above the build's (for example 5 against 4) shows the update popup and
    // skips auto-login; otherwise a saved IsLogin of 1 resumes through the Facebook or email path
    // according to IsTypeFB.
    if (RemoteSettings.GetInt("VersionCode") > versionCode) {
      GameObject.Find("UpdatePopUpBg").GetComponent<TweenAlpha>().PlayForward();
      GameObject.Find("UpdatePopUp").GetComponent<TweenScale>().PlayForward();
    } else {
      if (GameManager.IsLogin == 1) {
        Loader.SetActive(true);
        if (GameManager.IsTypeFB == 1) {
          StartCoroutine(sendUserInfo());
        } else {
          StartCoroutine(logIn());
        }
      }
    }
  }
	
	/// <summary>
	/// Posts the stored email; an empty reply restarts the request at once, and both outcomes
	/// continue to sendUserInfo.
	/// </summary>
	private IEnumerator checkIsOldUser() {
    string url = "http://game-api.example/qriket/Api/CheckUser.php";
    WWWForm form = new WWWForm();
    form.AddField ("email", GameManager.EmailId);
    WWW request = new WWW(url,form);
    yield return request;

    if (request.text.Equals (string.Empty)) {
      StartCoroutine (checkIsOldUser ());
      yield break;
    }
    JSONObject json = new JSONObject (request.text);
    if (json.GetField ("success").b) {
      StartCoroutine(sendUserInfo());
    } else {
      print("no user found");
      StartCoroutine(sendUserInfo());     
    }
  }
  
  public static void FbLogout() {
    FB.LogOut();
  }

  private void InitCallback() {
    if (FB.IsInitialized) {
      FB.ActivateApp();
    } else {
      Debug.Log("Failed to Initialize the Facebook SDK");
    }
  }

  /// <summary>
  /// The Facebook overlay calls this with false while it hides the game, and timeScale 0 freezes
  /// time-based updates until it returns true.
  /// </summary>
  private void OnHideUnity(bool isGameShown) {
    if (!isGameShown) {
      Time.timeScale = 0;
    } else {
      Time.timeScale = 1;
    }
  }

  public void OnLogin() {
    var perms = new List<string>() {"public_profile", "email", "user_friends"};
    // AuthCallback receives the result; the loader is turned on right after the call so it covers
    // the login dialog.
    FB.LogInWithReadPermissions(perms, AuthCallback);
		Loader.SetActive(true);
		FlurryScript.intance.LogEvent ("Login_Button_Click");
  }

  private void AuthCallback(ILoginResult result) {
    if (FB.IsLoggedIn) {
      // AccessToken class will have session details
      var aToken = AccessToken.CurrentAccessToken;
      // Print current access token's User ID
      Debug.Log(aToken.UserId);
      foreach (string perm in aToken.Permissions) {}
      // The Graph request continues the chain to displayReceivedName and then sendUserInfo.
      callApiToGetName();
    } else {
      Debug.Log("User cancelled login");
			Loader.SetActive(false);
    }
  }
  
  void callApiToGetName() {
    FB.API("/me?fields=first_name,last_name,email,likes", HttpMethod.GET, displayReceivedName);
  }
  
  public void displayReceivedName(IResult result) {
    var dict = Json.Deserialize(result.RawResult) as IDictionary;
    string fName = dict["first_name"].ToString();
    string lName = dict["last_name"].ToString();
    string name = fName + " " + lName;
    GameManager.FbUserName = name;
    // The email key can be missing, for example when the email permission is declined, so an empty
    // string is stored instead.
    GameManager.EmailId = dict.Contains("email") ? dict["email"].ToString() : string.Empty;
    GameManager.FacebookId = dict["id"].ToString();
    fbUserNameLabel.SetActive(true);
    fbUserNameLabel.GetComponent<UILabel>().text = GameManager.FbUserName;
    StartCoroutine(sendUserInfo());
  }
  
  /// <summary>
  /// Reads the name, email and Facebook id set by displayReceivedName, or the saved values when
  /// Start resumes a session.
  /// </summary>
  private IEnumerator sendUserInfo() {
    WWWForm form = new WWWForm();
    form.AddField ("username", GameManager.FbUserName);
    form.AddField ("email", GameManager.EmailId);
    form.AddField ("facebookId", GameManager.FacebookId);
    form.AddField ("deviceToken", GameManager.DeviceToken);
    form.AddField("type", "FbLogin");
    WWW request = new WWW(GameManager.userRegisterURL,form);
    yield return request;
    print("send data " + request.text);
    // An empty reply is retried every 2 seconds until the server returns text.
    if (request.text.Equals (string.Empty)) {
      yield return new WaitForSeconds (2f);
      StartCoroutine (sendUserInfo ());
      yield break;
    }
    JSONObject json = new JSONObject (request.text);
    if (request.error == null && json.GetField ("success").b) {
      GameManager.ResultPatten = json.GetField ("series").str;
			// If reading userId as a number throws, it is parsed from the field's string form; the
			// two blocks below follow the same pattern.
			try {
				GameManager.UserId = (int)json.GetField ("userId").n;
			} catch (System.Exception e) {
				GameManager.UserId = int.Parse (json.GetField ("userId").str);
			}
			try {
				GameManager.TotalBalance = json.GetField ("balance").n;
			} catch (System.Exception e) {
				GameManager.TotalBalance = int.Parse(json.GetField ("balance").str);
			}
			try {
				GameManager.NoOfSpin = (int) json.GetField ("totalSpin").n;
			} catch (System.Exception e) {
				GameManager.NoOfSpin = int.Parse (json.GetField ("totalSpin").str);
			}
			// Marks the session as Facebook-based so the next Start resends profile data instead
			// of email and password.
			GameManager.IsTypeFB = 1;
			GameManager.DailyReward = json.GetField ("perspinreward").n;
			GameManager.MonthlyReward = json.GetField ("monthly").n;	
      GameManager.IsLogin = 1;
			SceneManager.LoadScene ("GamePlay");
    } else {
      Loader.SetActive(false);
    }
  }

  private IEnumerator logIn() {
    WWWForm logInForm = new WWWForm ();
    logInForm.AddField ("email", GameManager.EmailId);
    logInForm.AddField ("password", GameManager.Password);
    logInForm.AddField ("deviceToken", GameManager.DeviceToken);
    WWW request = new WWW (GameManager.loginURL, logInForm);
    yield return request;
    print (request.text);
    JSONObject json = new JSONObject (request.text);
    // A reply without a success field hides the loader and stops without showing a popup.
    if (json.GetField ("success") == null) {
      Loader.SetActive(false);
      yield break;
    }
    bool result = json.GetField ("success").b;
    string message = string.Empty;
    // The reply text may come under either "message" or "msg"; the second is read only if the
    // first throws.
    try {
      message = json.GetField ("message").str;
    } catch (System.Exception) {
      message = json.GetField ("msg").str;
    }

    // The message is queued whether login succeeded or failed.
    GameManager.AddPopupMessage (message);
    if (result) {
      GameManager.ResultPatten = json.GetField ("series").str;
      GameManager.FbUserName = json.GetField ("username").str;
			try {
				GameManager.UserId = (int)json.GetField ("userId").n;
			} catch (System.Exception e) {
				GameManager.UserId = int.Parse (json.GetField ("userId").str);
			}
			try {
				GameManager.TotalBalance = json.GetField ("balance").n;
			} catch (System.Exception e) {
				GameManager.TotalBalance = int.Parse(json.GetField ("balance").str);
			}
			try {
				GameManager.NoOfSpin = (int) json.GetField ("totalSpin").n;
			} catch (System.Exception e) {
				GameManager.NoOfSpin = int.Parse (json.GetField ("totalSpin").str);
			}
			GameManager.DailyReward = json.GetField ("perspinreward").n;
			GameManager.MonthlyReward = json.GetField ("monthly").n;
			GameManager.IsLogin = 1;
			// The loader is hidden before the scene change on this path, and the same reply fields
			// as the Facebook path fill GameManager.
			Loader.SetActive(false);
			SceneManager.LoadScene ("GamePlay");
		} else {
			Loader.SetActive(false);	
		}
	}
}
