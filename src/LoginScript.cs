/*
 * Checks that the username/email and password are filled in, then posts them with the device token
 * to the login endpoint. The server's message is shown as a popup whether or not the login
 * succeeds. On success, the reply's user id, balance, spin count, reward amounts and series string
 * are copied into GameManager along with the credentials, and the GamePlay scene loads.
 */
using UnityEngine;
using System.Collections;

public class LoginScript : MonoBehaviour
{
    public UIInput iEmail;
    public UIInput iPassword;
    public GameObject Loader;
    
    /// <summary>
    /// On Log-In ...
    /// </summary>
    public void onLogIn()
    {
        // Required Email-id
        if (iEmail.value.Equals(string.Empty))
        {
			GameManager.AddPopupMessage("Enter Username or Email");
        }
        // Required password
        else if (iPassword.value.Equals(string.Empty))
        {
			GameManager.AddPopupMessage("Enter Password");
        }

        // This check is separate from the chain above, so the request starts only when both fields
        // are non-empty. With both empty, only the username message appears.
        if (!iEmail.value.Equals(string.Empty) && !iPassword.value.Equals(string.Empty))
        {
            Loader.SetActive(true);
            StartCoroutine(logIn());
        }
    }

	IEnumerator logIn()
	{
		WWWForm logInForm = new WWWForm();
		logInForm.AddField("email", iEmail.value);
        logInForm.AddField("password", iPassword.value);
        logInForm.AddField("deviceToken", GameManager.DeviceToken);
        WWW request = new WWW(GameManager.loginURL, logInForm);
		yield return request;

		JSONObject json = new JSONObject(request.text);
		// A reply with no success field can't be used, so the loader is hidden and the coroutine
		// stops without a popup.
		if (json.GetField("success") == null)
		{
			Loader.SetActive(false);
			yield break;
		}

		bool result = json.GetField("success").b;
		string message = string.Empty;

		// Emailid pr string avi rahi che.. so genral message le ce.
		try{
			message = json.GetField("message").str;
		}catch (System.Exception){
			message = json.GetField("msg").str;
		}
		
		GameManager.AddPopupMessage(message);
		if(result)
		{
			GameManager.EmailId  = iEmail.value;

			//there is no error returned from the server because the operation was completed fine 
			GameManager.ResultPatten = json.GetField ("series").str;
			GameManager.FbUserName = json.GetField("username").str;
			
			// userId, balance and totalSpin may come back as numbers or strings. If reading the
			// number throws, the string form is parsed as an int instead.
			try{
				GameManager.UserId = (int)json.GetField("userId").n;
			}
			catch(System.Exception){
				GameManager.UserId = int.Parse(json.GetField("userId").str);
			}
			
			try{
				GameManager.TotalBalance = json.GetField("balance").n;
			}
			catch(System.Exception){
				GameManager.TotalBalance = int.Parse(json.GetField("balance").str);
			}
			
			try{
				GameManager.NoOfSpin = (int)json.GetField("totalSpin").n;
			}
			catch(System.Exception){
				GameManager.NoOfSpin = int.Parse(json.GetField("totalSpin").str);
			}

			GameManager.DailyReward = json.GetField("perspinreward").n;
			GameManager.MonthlyReward = json.GetField("monthly").n;
			GameManager.IsLogin = 1;
			// The password is kept because SpinWheel.logIn posts GameManager.Password to log in
			// again on the GamePlay scene.
			GameManager.Password = iPassword.value;
            Loader.SetActive(false);
		   
			UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
		}
		else
		{
            Loader.SetActive(false);
        }
	}

}
