/*
 * Holds app-wide state in static members: plain fields for the current session, and properties
 * that read and write PlayerPrefs directly, so their values persist between launches. Every
 * endpoint string is built once by appending a script name to baseURL, which is itself read from
 * PlayerPrefs with a fallback. Sound and ads are stored as inverted ints, so a stored 0 or a
 * missing key means on. PaymentScript, GeneralFunctions and NotificationManager read and assign
 * these members instead of calling PlayerPrefs themselves.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using Firebase.Messaging;

public class GameManager : MonoBehaviour 
{

	public static int levelNo = 1;

	/// <summary>
	/// Plain static fields that are not saved to PlayerPrefs: they keep their values across scene
	/// loads but reset when the app restarts.
	/// </summary>
	public static int score = 0;
	public static bool isGameOver = false;
	public static bool isGameStart = false;
	public static bool isGamePaused = false;

	public static bool isMusicObjectCreated = false;
	public static bool isGameCenterObjectCreated = false;
	public static bool isFBObjectCreated = false;
	public static bool isCheck = false;
	public static bool isRated = false;

	public static  bool isLoginTab = false;

	//public file names
	public static string baseURL = PlayerPrefs.GetString("baseURL", "https://spinrewards.example/app/Api/");
	/// <summary>
	/// Static initializers run in declaration order, so baseURL is already set here; changing
	/// baseURL later does not rebuild these strings.
	/// </summary>
	public static string userRegisterURL = baseURL + "userregister.php";
	public static string dailySpinURL = baseURL + "spin.php";
	public static string monthlyRewardURL = baseURL + "getmonthlyreward.php";
	public static string paymentInfoURL = baseURL + "payment.php";
	public static string updatePaypalIdURL = baseURL + "updatepaypalid.php";
	public static string withdrawURL = baseURL + "withdraw.php";
	public static string addSpinURL = baseURL + "addspin.php";
	public static string signupURL = baseURL + "userregister1.php";
	public static string loginURL = baseURL + "login.php";
	public static string forgetPassURL = baseURL + "ForgotPassword.php";
	public static string changePassURL = baseURL + "ChangePassword.php";



	public static bool needPopupMessage = false;

	/// <summary>
	/// Writes isFirstRun as 1 only when the key is missing or 0, so repeated calls change nothing.
	/// </summary>
	public static void initFirstRun()
	{
		if(PlayerPrefs.GetInt("isFirstRun") == 0)
		{
			PlayerPrefs.SetInt("isFirstRun",1);
		}
	}

	public static int counter
	{
		get
		{
			return PlayerPrefs.GetInt("counter");
		}
		set
		{
			PlayerPrefs.SetInt("counter",value);
		}

	}

	public static int getHighScore()
	{
		return PlayerPrefs.GetInt("TopScore");
	}

	/// <summary>
	/// Saves score as TopScore only when it is strictly greater. For example, 120 against 100
	/// stores 120 and returns true, while 100 against 100 returns false. A second call with the
	/// same score returns false because TopScore now equals it.
	/// </summary>
	public static bool isHighScore()
	{
		if(score>PlayerPrefs.GetInt("TopScore"))
		{
			PlayerPrefs.SetInt("TopScore",score);
			return true;
		}

		return false;
	}

	/// <summary>
	/// A stored 0, or an unset key, means sound is on; setSoundOn writes 0 for true and 1 for
	/// false.
	/// </summary>
	public static bool isSoundOn()
	{
		if(PlayerPrefs.GetInt("isSoundOn") == 0)
		{
			return true;
		}else
		{
			return false;
		}
	}

	public static void setSoundOn(bool value)
	{
		if(value == true)
		{
			PlayerPrefs.SetInt("isSoundOn",0);
		}else
		{
			PlayerPrefs.SetInt("isSoundOn",1);
		}
	}

	//remove Ads
	public static void removeAds()
	{
		// Stores 1 under ShowAds, which isAdsOn reads as ads off; nothing in this class writes 0
		// back.
		PlayerPrefs.SetInt("ShowAds",1);
	}

	public static bool isAdsOn()
	{
		if(PlayerPrefs.GetInt("ShowAds") == 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}


	/// <summary>
	/// Does nothing while needPopupMessage is true. Otherwise each call loads the PopUpMessage
	/// prefab from Resources and makes a new copy, so back-to-back calls produce separate popups.
	/// </summary>
	public static void AddPopupMessage(string msg)
	{
		if(needPopupMessage)
			return;
		
		GameObject popUpMessage = Instantiate(Resources.Load<GameObject>("prefabs/ui/PopUpMessage"));//Resources/prefabs/ui/
		popUpMessage.GetComponent<PopUpMessage>().SetText(msg);
	}


	/// <summary>
	/// PaymentScript overwrites this with the balance from each successful server reply.
	/// </summary>
	public static float TotalBalance
	{
		get
		{
			return PlayerPrefs.GetFloat("totalBalance");
		}
		set
		{
			PlayerPrefs.SetFloat("totalBalance",value);
		}
	}

	public static int NoOfSpin
	{
		get
		{
			return PlayerPrefs.GetInt("noOfSpin");
		}
		set
		{
			PlayerPrefs.SetInt("noOfSpin",value);
		}
	}

	public static int RemainingSpin
	{
		get
		{
			return PlayerPrefs.GetInt("remainingSpin");
		}
		set
		{
			PlayerPrefs.SetInt("remainingSpin",value);
		}
	}
	/// <summary>
	/// An empty default marks the id as unset, which PaymentScript.OnWithdraw checks together with
	/// payzaID.
	/// </summary>
	public static string payPalID
	{
		get
		{
			return PlayerPrefs.GetString("payPalID",string.Empty);
		}
		set
		{
			PlayerPrefs.SetString("payPalID",value);
		}
	}
	public static string payzaID
	{
		get
		{
			return PlayerPrefs.GetString("payzaID",string.Empty);
		}
		set
		{
			PlayerPrefs.SetString("payzaID",value);
		}
	}
	public static string ResultPatten
	{
		get
		{
			return PlayerPrefs.GetString("resultPatten");
		}
		set
		{
			PlayerPrefs.SetString("resultPatten", value);
		}
	}
	public static float DailyReward
	{
		get
		{
			return PlayerPrefs.GetFloat("dailyReward",0);
		}
		set
		{
			PlayerPrefs.SetFloat("dailyReward",value);
		}
	}
	public static float MonthlyReward
	{
		get
		{
			return PlayerPrefs.GetFloat("monthlyReward",0);
		}
		set
		{
			PlayerPrefs.SetFloat("monthlyReward",value);
		}
	}

	/// <summary>
	/// Falls back to 1 when nothing is stored, so requests sent before an id is saved carry userId
	/// 1.
	/// </summary>
	public static int UserId
	{
		get
		{
			return  PlayerPrefs.GetInt("userId",1);
		}
		set
		{
			PlayerPrefs.SetInt("userId", value);
		}
	}
	public static string FbUserName
	{
		get
		{
			return PlayerPrefs.GetString("fbUserName");
		}
		set
		{
			PlayerPrefs.SetString("fbUserName", value);   
		}
	}
	public static string EmailId
	{
		get
		{
			return PlayerPrefs.GetString("emailId");
		}
		set
		{
			PlayerPrefs.SetString("emailId", value);   
		}
	}

	/// <summary>
	/// NotificationManager stores each received messaging token here; until then the getter returns
	/// the literal Token.
	/// </summary>
	public static string DeviceToken
	{
		get
		{
			return PlayerPrefs.GetString("deviceToken", "Token");
		}
		set
		{
			PlayerPrefs.SetString("deviceToken", value);   
		}
	}
	public static string FacebookId
	{
		get
		{
			return PlayerPrefs.GetString("facebookId");
		}
		set
		{
			PlayerPrefs.SetString("facebookId", value);
		}
	}
	public static int IsLogin
	{
		get
		{
			return PlayerPrefs.GetInt("isLogin");
		}
		set
		{
			PlayerPrefs.SetInt("isLogin", value);
		}
	}
	public static int IsTypeFB
	{
		get
		{
			return PlayerPrefs.GetInt("IsTypeFB");
		}
		set
		{
			PlayerPrefs.SetInt("IsTypeFB", value);
		}
	}
	public static int IsFirst
	{
		get
		{
			return PlayerPrefs.GetInt("isFirst",0);
		}
		set
		{
			PlayerPrefs.SetInt("isFirst", value);
		}
	}
	public static string Password
	{
		get
		{
			return PlayerPrefs.GetString("Password");
		}
		set
		{
			PlayerPrefs.SetString("Password", value);   
		}
	}
}
