/*
 * Drives the sign-up, gameplay, notice and payment screens with host commands, then checks label
 * text, tween visibility and the printed log. The waits are timed against each screen's delays, so
 * messages and notices have cleared or appeared before the next assertion.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ScreenTests : GameTest
{
	[Fact]
	public void PaymentShowsTheAccountSavesIdsAndWithdraws()
	{
		SignUp("ivy");
		// The monthly spin puts $2.00 in the balance, and the first withdrawal is refused because
		// no payment id is saved yet.
		Run("click btnMonthly\nwait 0.5\nclick btnPayment\nwait 3.5\nclick btnWithdraw");
		Assert.Equal("$ 2.00", Text("lblBalance"));
		Assert.Equal("Please set Your Paypal id or Payza First.", Text("PaymentMessage"));
		// Each edit button is clicked twice: first to open the field for typing, then to save it.
		Run("wait 3\nclick btnEditPaypal\ntype txtPaypal ivy@pay.pal\nclick btnEditPaypal\nwait 0.1");
		Assert.Equal("Your payment ids are saved", Text("PaymentMessage"));
		// Once both ids are saved, the withdrawal goes through, and the next attempt finds no
		// balance left.
		Run("wait 3\nclick btnEditPayza\ntype txtPayza P-77\nclick btnEditPayza\nwait 3.1\nclick btnWithdraw\nwait 1");
		Assert.Equal("Your withdrawal is on its way", Text("PaymentMessage"));
		Run("wait 3\nclick btnWithdraw");
		Assert.Equal("You have not enough balance.", Text("PaymentMessage"));
		// Reopening the payment screen shows a zero balance, the saved ids, and a history row that
		// records the $2.00 PayPal withdrawal with a date.
		Run("click btnBack\nclick btnPayment\nwait 3.5");
		string screen = Screen();
		Assert.Contains("lblBalance \"$ 0.00\"", screen);
		Assert.Contains("txtPaypal [ivy@pay.pal]", screen);
		Assert.Contains("txtPayza [P-77]", screen);
		Assert.Matches("HistoryRow\\(Clone\\)\\s+Date \"\\d{4}-\\d\\d-\\d\\d\"\\s+Details \"PayPal ivy@pay.pal\"\\s+Amount \"\\$ 2.00\"", screen);
		// Saving while the host is offline must not leave the loader on screen.
		Run("click btnEditPaypal\ntype txtPaypal ivy@pay.pal2\noffline\nclick btnEditPaypal\nwait 0.1");
		Assert.DoesNotContain("PaymentLoader", Screen());
	}

	[Fact]
	public void PushTokenIsSentAtLogInAndAMessageShowsForThreeSeconds()
	{
		// The token is set before sign-up so that the log-in sends it to the server.
		Run("token tok-1");
		SignUp("jon");
		Assert.Equal("tok-1", host.server.DeviceToken("jon@example.com"));
		Run("push Double spins today");
		Assert.True(Shown("BgNotifcation"));
		Assert.Equal("Double spins today", Text("NotificationBody"));
		// The notification is still shown at 2.9 seconds and hidden at 3.
		Run("wait 2.9");
		Assert.True(Shown("BgNotifcation"));
		Run("wait 0.1");
		Assert.False(Shown("BgNotifcation"));
	}

	[Fact]
	public void ANoticeShowsAloneAndGoesAfterTwoAndAHalfSeconds()
	{
		// Two failed log-ins in a row must leave exactly one PopUpMessage on screen.
		Run("click btnLogin\nclick btnLogIn\nwait 0.1\ntype txtEmail kim\nclick btnLogIn");
		string screen = Screen();
		Assert.Single(Regex.Matches(screen, "PopUpMessage"));
		Assert.Contains("Text \"Enter Username or Email\"", screen);
		// The notice is still there at 2.3 seconds and gone by 2.5.
		Run("wait 2.3");
		Assert.Contains("PopUpMessage", Screen());
		Run("wait 0.2");
		Assert.DoesNotContain("PopUpMessage", Screen());
	}

	[Fact]
	public void GamePlayMenusShowInstructionsLogEventsAndOpenPayment()
	{
		Assert.Contains("Ad: banner shown", SignUp("lee"));
		Run("click btnInfo");
		Assert.True(Shown("Instructions"));
		Run("click btnInstructionsBack");
		Assert.False(Shown("Instructions"));
		// Each menu button logs its own analytics event, and the payment button also switches
		// scenes.
		Assert.Contains("Analytics event: MonthlySpin_Button_Click", Run("click btnMonthly"));
		Assert.Contains("Analytics event: DailySpin_Button_Click", Run("click btnDaily"));
		Assert.Contains("Analytics event: Payment_Button_Click", Run("click btnPayment"));
		Assert.Contains("scene Payment", Screen());
		Run("click btnBack");
		Assert.Contains("scene GamePlay", Screen());
	}
}
