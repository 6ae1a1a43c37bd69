/*
 * Checks the three sign-up fields in order and reports the first empty one as a popup. When all
 * are filled, it shows the loader, posts them with the device token to the sign-up URL, and reads
 * the JSON reply. On success it switches to the login tab and submits the same email and password
 * through that tab's LoginScript.
 */
using UnityEngine;
using System.Collections;

public class SignupScript : MonoBehaviour
{
    public UIInput iUsername;
    public UIInput iEmail;
    public UIInput iPassword;
    public GameObject Loader;
    public TabViewScript tabView;

    /// <summary>
    /// On Sign-Up ...
    /// </summary>
    public void onSignUp()
    {
        // Only an exactly empty value is refused, so a value of spaces passes.
        if (iUsername.value.Equals(string.Empty))
        {
			GameManager.AddPopupMessage("Enter Username");
        }
        else if (iEmail.value.Equals(string.Empty))
        {
			GameManager.AddPopupMessage("Enter Email");
        }
        else if (iPassword.value.Equals(string.Empty))
        {
			GameManager.AddPopupMessage("Enter Password");
        }
        else
        {
            Loader.SetActive(true);
            StartCoroutine(signUp());
        }
    }

	IEnumerator signUp()
	{
		WWWForm signUpForm = new WWWForm();
		signUpForm.AddField("username", iUsername.value);
		signUpForm.AddField("email", iEmail.value);
		signUpForm.AddField("password", iPassword.value);
		signUpForm.AddField("deviceToken", GameManager.DeviceToken);
		WWW request = new WWW(GameManager.signupURL, signUpForm);
		yield return request;

		JSONObject json = new JSONObject(request.text);
		// Hidden before the branch, so the loader goes away on success and on failure alike.
		Loader.SetActive(false);
		if (json.GetField("success").b)
		{
			// The new account logs in through the login form, which reads the account's reply.
			tabView.onLoginClick();
			// Found through tabView, so tabView must be set and its LoginContainer must carry a
			// LoginScript.
			LoginScript login = tabView.LoginContainer.GetComponent<LoginScript>();
			login.iEmail.value = iEmail.value;
			login.iPassword.value = iPassword.value;
			login.onLogIn();
		}
		else
		{
			GameManager.AddPopupMessage(json.GetField("message").str);
		}
	}
}
