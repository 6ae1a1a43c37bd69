/*
 * Validates a new password entered twice, then posts it with the current user id to the
 * change-password endpoint. onPassChange shows a popup for the first check that fails. When every
 * check passes it shows the loader and starts sendPassword. On a successful reply, sendPassword
 * stores the password in GameManager.Password, tweens away the form and its overlay, and runs
 * GameManager.initFirstRun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class ChangePassword : MonoBehaviour {
	
	//Input Fields
	public GameObject m_Password;
	public GameObject m_CPassword;
    public GameObject Loader;
	
	// Use this for initialization
	void Start () {
		
	}
	
    // Click on submit button
	public void onPassChange()
	{
		// Both empty checks run before the match check, so two blank fields report the missing
		// password rather than a mismatch.
		if(m_Password.GetComponent<UIInput>().value.Equals(string.Empty))
        {
			GameManager.AddPopupMessage ("Please Enter Paasword");
        }
        else if(m_CPassword.GetComponent<UIInput>().value.Equals(string.Empty))
        {
			GameManager.AddPopupMessage ("Please Enter Confirm Paasword");
        }
		else if(!m_Password.GetComponent<UIInput>().value.Equals(m_CPassword.GetComponent<UIInput>().value))
        {
			GameManager.AddPopupMessage ("Both Password Dosen't Matched");
		}
		else if(!IsValidPassword(m_Password.GetComponent<UIInput>().value))
		{
			GameManager.AddPopupMessage ("Required atleast 6 charecter");
		}
        else
        {
            Loader.SetActive(true);
            StartCoroutine(sendPassword());
        }
	}

    // Send New Password for update
	IEnumerator sendPassword()
	{
		WWWForm changePass = new WWWForm();
		changePass.AddField("UserID", GameManager.UserId);
		changePass.AddField("password", m_Password.GetComponent<UIInput>().value);

        WWW request = new WWW(GameManager.changePassURL, changePass);
		yield return request;

		JSONObject json = new JSONObject(request.text);
		// A reply without a success field only hides the loader; no popup is shown.
		if (json.GetField("success") == null)
		{
			Loader.SetActive(false);
			yield break;
		}
		bool result = json.GetField("success").b;

		string message = string.Empty;
		// The reply text comes from "message", or from "msg" when reading "message" throws.
		try{
			message = json.GetField("message").str;
		}catch (System.Exception){
			message = json.GetField("msg").str;
		}
		
		if(result)
		{
			GameManager.AddPopupMessage (message);
			GameManager.Password = m_Password.GetComponent<UIInput>().value;
			GameObject.Find("blackTransparent").GetComponent<TweenAlpha>().PlayReverse();
			GameObject.Find("ChangePassForm").GetComponent<TweenScale>().PlayReverse();
            Loader.SetActive(false);
            GameManager.initFirstRun();
		}
		else
		{
			GameManager.AddPopupMessage (message);
            Loader.SetActive(false);
        }
	}

	/// <summary>
	/// Accepts six or more characters drawn only from letters, digits, #, !, @ and -. For example,
	/// "abc12!" passes, while "abc12" (five characters) and "abc 12" (contains a space) fail. A
	/// null password returns false.
	/// </summary>
	public static bool IsValidPassword(string password)
    {
        string patternPassword = @"^([a-zA-Z0-9#!@-]{6,})$";
		return password != null && Regex.IsMatch(password, patternPassword);
    }
}
