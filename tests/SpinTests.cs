/*
 * Checks the daily and monthly wheels against the fixed series in GameManager.ResultPatten. Each
 * test signs up, picks a colour, taps the wheel and reads the wheel's z angle once the result
 * appears. Spin polls in 0.02 steps and then waits 3 more before returning, so consecutive spins
 * in one test start after the previous result.
 */
using UnityEngine;
using Xunit;

public class SpinTests : GameTest
{
	/// <summary>Picks the colour, taps the wheel and returns the angle where the wheel stops.</summary>
	float Spin(string colour)
	{
		Run("click btn" + colour + "\nclick Wheel");
		// Polls at most 1000 times, about 20 seconds of waits, so a wheel that never stops ends
		// the loop instead of hanging the test.
		for (int i = 0; i < 1000 && !Shown("SpinResult"); i++) Run("wait 0.02");
		float angle = GameObject.Find("Wheel").transform.eulerAngles.z;
		Run("wait 3");
		return angle;
	}

	[Fact]
	public void DailySpinStopsWhereTheSeriesSaysForTheColour()
	{
		SignUp("max");
		// Tapping the wheel before a colour is chosen opens the colour dialog instead of spinning.
		Run("click Wheel");
		Assert.True(Shown("PickColorDialog"));
		Run("wait 2.1");
		Assert.Equal("1 Left", Text("SpinsLeft"));
		// The first entry of the series decides this spin, and the colour is chosen so that a win
		// with yellow and a loss with blue both stop at 345 degrees.
		bool win = GameManager.ResultPatten[0] == 'W';
		string colour = win ? "Yellow" : "Blue";
		Assert.Equal(345f, Spin(colour), 1);
		Assert.Equal(win ? "You Won" : "You didn't  win this time", Text("SpinResultMessage"));
		Assert.Equal(win ? "$ 0.25" : "$ 0.00", Text("Balance"));
		Assert.Equal("0 Left", Text("SpinsLeft"));
		Assert.True(Shown("btnGetMoreSpin"));
	}

	[Fact]
	public void AWatchedAdGivesASpinUntilTheDaysFifteenAndRateUsShowsEachFifth()
	{
		SignUp("ned");
		Run("wait 2.1");
		// From the second spin on, each click on btnGetMoreSpin adds the single spin that the
		// day's first one used up.
		for (int spin = 1; spin <= 15; spin++)
		{
			if (spin > 1)
			{
				Assert.Equal("0 Left", Text("SpinsLeft"));
				Run("click btnGetMoreSpin\nwait 0.1");
				Assert.Equal("1 Left", Text("SpinsLeft"));
			}
			// Entry spin - 1 of the comma-separated series decides each spin: with blue, a win
			// stops at 15 degrees and a loss at 345.
			bool win = GameManager.ResultPatten.Split(',')[spin - 1] == "W";
			Assert.Equal(win ? 15f : 345f, Spin("Blue"), 1);
			Assert.Equal(spin >= 5, Shown("RateUs"));
		}
		// After fifteen spins the ad grants none, and the wheel does not turn from 0.
		Assert.Equal("You have exceeded your spin for today", Text("TapToSpin"));
		Run("click btnGetMoreSpin\nwait 0.1\nclick Wheel\nwait 1");
		Assert.Equal("0 Left", Text("SpinsLeft"));
		Assert.Equal(0f, GameObject.Find("Wheel").transform.eulerAngles.z);
		Assert.Contains("Open URL market://details?id=com.example.ringspin", Run("click btnRate"));
	}

	[Fact]
	public void MonthlySpinTurnsOnceOntoTheRewardsSlot()
	{
		SignUp("ola");
		Run("click btnMonthly\nwait 0.1\nclick MonthlyWheel");
		for (int i = 0; i < 1000 && !Shown("MonthlyResult"); i++) Run("wait 0.02");
		// The monthly wheel stops at 75 degrees, and both the result and the balance show $2.00.
		Assert.Equal(75f, GameObject.Find("MonthlyWheel").transform.eulerAngles.z, 1);
		Assert.Equal("$ 2.00", Text("MonthlyAmountWon"));
		Assert.Equal("$ 2.00", Text("Balance"));
		Run("wait 4");
		Assert.StartsWith("Your next monthly spin is on ", Text("MonthlyMessage"));
		// A second tap in the same period leaves the wheel at 0 and shows no result.
		Run("click MonthlyWheel\nwait 1");
		Assert.False(Shown("MonthlyResult"));
		Assert.Equal(0f, GameObject.Find("MonthlyWheel").transform.eulerAngles.z);
		// Opening the monthly screen while offline must not leave its loader on screen.
		Run("click btnDaily\noffline\nclick btnMonthly\nwait 0.1");
		Assert.DoesNotContain("MonthlyLoader", Screen());
	}

	[Fact]
	public void TheWheelKeepsWorkingAfterAPasswordChange()
	{
		SignUp("pia");
		Run("wait 3\nclick btnChangePassword\ntype txtNewPassword newpass1\ntype txtConfirmPassword newpass1\nclick btnSubmitPassword\nwait 0.1");
		Spin("Blue");
		Assert.Equal("0 Left", Text("SpinsLeft"));
		Assert.True(Shown("btnGetMoreSpin"));
		// A stored password that the server refuses, as after a change on another device.
		GameManager.Password = "secret1";
		// Reloading GamePlay with the refused password must print no exception.
		Assert.DoesNotContain("Exception", Run("scene GamePlay\nwait 0.1"));
	}
}
