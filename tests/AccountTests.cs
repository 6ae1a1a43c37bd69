/*
 * Drives the game's account screens through the test host. Each Run string is a newline-separated
 * script of commands such as click, type, wait, scene, offline, fb and version. Each test then
 * checks the text from Screen() or Run, whether a named element is Shown, and the GameManager
 * static fields that hold the logged-in account.
 */
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
	[Fact]
	public void EmailLogInNeedsBothFieldsAndTheRightPassword()
	{
		SignUp("ann");
		Run("click btnLogout\nwait 3");
		// LogIn's returned text is joined to Screen() before the check, so the notice counts if it
		// appears in either.
		Assert.Contains("\"Enter Username or Email\"", LogIn("", "secret1") + Screen());
		Run("wait 3");
		Assert.Contains("\"Enter Password\"", LogIn("ann@example.com", "") + Screen());
		// A form rejected for an empty field shows no LoginLoader.
		Assert.DoesNotContain("LoginLoader", Screen());
		Run("wait 3");
		LogIn("ann", "wrong1");
		Assert.Contains("\"Wrong email or password\"", Screen());
		Run("wait 3");
		LogIn("ann", "secret1");
		Assert.Contains("scene GamePlay", Screen());
		Assert.Equal("ann", GameManager.FbUserName);
		// Offline, the login at start and the form's each let their loader go.
		Run("offline\nscene Home\nwait 0.1");
		Assert.DoesNotContain("Loader", Screen());
		LogIn("ann", "secret1");
		Assert.DoesNotContain("Loader", Screen());
	}

	[Fact]
	public void FacebookLogInSendsTheDevicesAccountOrIsCancelled()
	{
		// No fb command has set a device account yet, so the Facebook button reports a cancelled
		// login in the Run output and leaves no loader on screen.
		Assert.Contains("User cancelled login", Run("click btnFacebook"));
		Assert.DoesNotContain("Loader", Screen());
		Run("fb 1001 Bob Stone bob@example.com\nclick btnFacebook\nwait 0.1");
		Assert.Contains("scene GamePlay", Screen());
		Assert.Equal("Bob Stone", GameManager.FbUserName);
		Assert.Equal("1001", GameManager.FacebookId);
		// The second device account is given no email, so after this login EmailId is empty.
		Run("click btnLogout\nfb 1004 Ida Moss\nclick btnFacebook\nwait 0.1");
		Assert.Contains("scene GamePlay", Screen());
		Assert.Equal("", GameManager.EmailId);
	}

	[Fact]
	public void AStartLogsInAgainUnlessAnUpdateIsOut()
	{
		SignUp("cid");
		Run("scene Home\nwait 0.1");
		Assert.Contains("scene GamePlay", Screen());
		Run("click btnLogout\nfb 1002 Dee Fox dee@example.com\nclick btnFacebook\nwait 0.1\nscene Home\nwait 0.1");
		Assert.Contains("scene GamePlay", Screen());
		Assert.Equal(1, GameManager.IsTypeFB);
		// After version 2, a start stays on Home with the update popup shown instead of logging in
		// again.
		Run("version 2\nscene Home\nwait 0.5");
		Assert.Contains("UpdatePopUp \"A new version is out\" (shown)", Screen());
		Assert.Contains("scene Home", Screen());
		Assert.Contains("Open URL market://details?id=com.example.ringspin", Run("click btnUpdate"));
	}

	[Fact]
	public void SignupSceneOpensOnTheTabAsked()
	{
		Run("click btnSignup");
		Assert.DoesNotContain("LoginContainer", Screen());
		Run("click tabLogin");
		Assert.DoesNotContain("SignupContainer", Screen());
		Run("scene Home\nclick btnLogin");
		Assert.Contains("LoginContainer", Screen());
		Assert.DoesNotContain("SignupContainer", Screen());
	}

	[Fact]
	public void SignUpNeedsEachFieldAndAFreeEmailThenLogsIn()
	{
		Run("click btnSignup\ntype txtUsername eve\ntype txtSignupPassword secret1\nclick btnRegister");
		Assert.Contains("\"Enter Email\"", Screen());
		Run("type txtSignupEmail eve@example.com\nclick btnRegister\nwait 0.1");
		Assert.Contains("scene GamePlay", Screen());
		Assert.Equal("eve", GameManager.FbUserName);
		Run("click btnLogout");
		// A second SignUp with the same argument is turned away with the already-registered
		// notice.
		SignUp("eve");
		Assert.Contains("\"This email is already registered\"", Screen());
		Run("wait 3\nclick tabLogin\ntype txtEmail eve@example.com\ntype txtPassword secret1\nclick btnLogIn\nwait 0.1");
		Assert.Contains("scene GamePlay", Screen());
	}

	[Fact]
	public void ChangePasswordChecksTheFormThenSavesIt()
	{
		SignUp("fay");
		Run("wait 3\nclick btnChangePassword");
		Assert.True(Shown("ChangePassForm"));
		// notices[i] is the notice expected for row i of typed, whose two columns go into the new
		// and confirm password fields; for example, row 2, abcdef and abcdeg, expects the mismatch
		// notice.
		string[] notices = { "Please Enter Paasword", "Please Enter Confirm Paasword", "Both Password Dosen't Matched", "Required atleast 6 charecter" };
		string[,] typed = { { "", "" }, { "abcdef", "" }, { "abcdef", "abcdeg" }, { "abc", "abc" } };
		for (int i = 0; i < notices.Length; i++)
		{
			Run("type txtNewPassword " + typed[i, 0] + "\ntype txtConfirmPassword " + typed[i, 1] + "\nclick btnSubmitPassword");
			Assert.Contains("\"" + notices[i] + "\"", Screen());
			Run("wait 3");
		}
		Run("type txtNewPassword newpass1\ntype txtConfirmPassword newpass1\nclick btnSubmitPassword\nwait 0.1");
		Assert.False(Shown("ChangePassForm"));
		Run("click btnLogout\nwait 3");
		LogIn("fay", "newpass1");
		Assert.Contains("scene GamePlay", Screen());
		// Going offline just before the submit must still leave no PasswordLoader on screen.
		Run("wait 3\nclick btnChangePassword\ntype txtNewPassword newpass2\ntype txtConfirmPassword newpass2\noffline\nclick btnSubmitPassword\nwait 0.1");
		Assert.DoesNotContain("PasswordLoader", Screen());
	}

	[Fact]
	public void AFacebookUserWithNoPasswordGetsTheFormByItself()
	{
		Run("fb 1003 Gus Hale gus@example.com\nclick btnFacebook\nwait 0.1");
		// ChangePassForm and blackTransparent are shown right after this login, with no click on
		// btnChangePassword.
		Assert.True(Shown("ChangePassForm"));
		Assert.True(Shown("blackTransparent"));
	}

	[Fact]
	public void LogOutGoesHomeAndStaysLoggedOut()
	{
		SignUp("hal");
		// Reloading Home a second after logging out must not log back in.
		Run("click btnLogout\nscene Home\nwait 1");
		Assert.Contains("scene Home", Screen());
		Assert.Equal(0, GameManager.IsLogin);
	}
}
