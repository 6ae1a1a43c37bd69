using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the README does and drives it with the host's commands.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	protected readonly Host host;

	protected GameTest()
	{
		Console.SetOut(output);
		host = new Host();
		// The flags that the game changes, as at launch: the tests start it again in one process.
		GameManager.isCheck = GameManager.isGamePaused = GameManager.isLoginTab = GameManager.isRated = false;
	}

	public void Dispose()
	{
		host.Dispose();
		Console.SetOut(console);
	}

	/// <summary>Runs the commands, one a line, and returns all that was printed meanwhile.</summary>
	protected string Run(string commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in commands.Split('\n'))
			if (line.Trim() != "") host.Do(line.Trim());
		return output.ToString();
	}

	protected string Screen() { return Run("show"); }

	protected static bool Shown(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null && go.GetComponent<UITweener>().shown;
	}

	protected static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	/// <summary>Signs up a new account by email; it ends in GamePlay.</summary>
	protected string SignUp(string name, string password = "secret1")
	{
		return Run("click btnSignup\ntype txtUsername " + name + "\ntype txtSignupEmail " + name + "@example.com\n" +
			"type txtSignupPassword " + password + "\nclick btnRegister\nwait 2.1");
	}

	protected string LogIn(string email, string password)
	{
		return Run("click btnLogin\ntype txtEmail " + email + "\ntype txtPassword " + password + "\nclick btnLogIn\nwait 0.1");
	}
}
