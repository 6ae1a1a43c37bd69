/*
 * Handles the main screen's buttons: it switches between the daily and monthly spin panels, loads
 * other scenes, plays tween popups and opens store pages. Start publishes this component through
 * the static instance field and asks AdmobManager to show ads. The spin and payment handlers skip
 * their main action while GameManager.isGamePaused is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GeneralFunctions : MonoBehaviour {

	/// <summary>
	/// Set in Start rather than Awake, so code reading it from another Awake in the same scene load
	/// does not yet see this object.
	/// </summary>
	public static GeneralFunctions instance;
    public GameObject dailySpinPanel;
    public GameObject monthalySpinPanel;
	public GameObject instructionContainer;
	public GameObject rateUsContainer;
	// Use this for initialization
	void Start () 
	{
		instance = this;
		AdmobManager.instance.showAds();
	}

    /// <summary>
    /// Acts only while the daily panel is hidden, so tapping an open panel does not restart it. It
    /// hides the monthly panel and calls the child SpinWheel's Start directly to reinitialise the
    /// wheel.
    /// </summary>
    public void onDailySpinSelect()
    {
        if (!dailySpinPanel.activeInHierarchy && !GameManager.isGamePaused)
        {
            dailySpinPanel.SetActive(true);
            monthalySpinPanel.SetActive(false);
			FlurryScript.intance.LogEvent("DailySpin_Button_Click");
            dailySpinPanel.GetComponentInChildren<SpinWheel>().Start();
        }
    }

    /// <summary>
    /// Mirrors onDailySpinSelect, but refreshes the monthly wheel through FireMonthlyWebService.
    /// </summary>
    public void onMonthalySpinSelect()
    {
        if (!monthalySpinPanel.activeInHierarchy && !GameManager.isGamePaused)
        {
            dailySpinPanel.SetActive(false);
            monthalySpinPanel.SetActive(true);
			FlurryScript.intance.LogEvent("MonthlySpin_Button_Click");
            monthalySpinPanel.GetComponentInChildren<SpinWheelMonthly>().FireMonthlyWebService();
		}
    }

	/// <summary>
	/// Clears both stored login flags before logging out of Facebook and loading Home.
	/// </summary>
	public void LogOut()
	{
		GameManager.IsLogin = 0;
		GameManager.IsTypeFB = 0;
		FlurryScript.intance.LogEvent("Logout_Button_Click");
		FbManager.FbLogout ();
		SceneManager.LoadScene ("Home");
	}

	public void ChangePassword()
	{
		GameObject.Find ("blackTransparent").GetComponent<TweenAlpha> ().PlayForward ();
		GameObject.Find ("ChangePassForm").GetComponent<TweenScale> ().PlayForward ();
	}

	public void LoadSignupScene()
	{
		// Both handlers load the same signup scene; isLoginTab is static, so the value set here is
		// still readable after the scene changes.
		GameManager.isLoginTab = false;
		SceneManager.LoadScene ("signup");
	}
	public void LoadLoginScene() 
	{ 
		GameManager.isLoginTab = true;
		SceneManager.LoadScene("signup");
	}

	public void LoadGameScene()
	{
		SceneManager.LoadScene ("GamePlay");
	}

	public void LoadPaymentScene()
	{
		if(!GameManager.isGamePaused)
			SceneManager.LoadScene ("Payment");
		// The event is logged even when the pause flag blocks the scene load.
		FlurryScript.intance.LogEvent("Payment_Button_Click");
	}

	public void showAds()
	{
		print ("ad show");
		AdManager.instance.showRewardAds ();
	}

	public void OnInfoBtnClick()
	{
		instructionContainer.GetComponent<TweenPosition> ().PlayForward ();
	}
	public void OnBackBtnClick()
	{
		instructionContainer.GetComponent<TweenPosition> ().PlayReverse ();
	}

	public void UpdateApp()
	{
		Application.OpenURL ("market://details?id=" + Application.identifier);
	}
	public void showRateUsPopup()
	{
		rateUsContainer.GetComponent<TweenAlpha>().PlayForward();
		rateUsContainer.GetComponentInChildren<TweenPosition>().PlayForward();
	}

	public void btnRate()
	{
		GameManager.isRated = true;
		Application.OpenURL ("market://details?id=com.example.ringspin");
	}
}
