/*
 * Drives a two-color prize wheel whose outcome comes from a server-supplied series, not from
 * chance. On start it refreshes the spin count, through the Facebook register call or a re-login
 * with stored credentials, and AllowForSpin or NotAllowForSpin sets the controls. spinWheel reads
 * the picked color and this spin's series entry, picks the stopping angle, and starts
 * SpinTheWheel. SpinTheWheel animates the wheel, then awaits SetResultStatus, which reports the
 * result, copies the server's new totals into GameManager and refreshes again. GameManager.isCheck
 * gates spinning: spinWheel clears it, and only AllowForSpin sets it back.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinWheel : MonoBehaviour
{
    /// <summary>
    /// Holds the first SpinWheel that runs Start; later instances leave it unchanged.
    /// </summary>
    public static SpinWheel instance;
    public List<int> prize;
    public List<AnimationCurve> animationCurves; //curve for spinning
    public GameObject messageDialog; //result window
    public GameObject lblAmountWin;
    public GameObject lblmsg;
    public UILabel balanceLabel;
    public UILabel spinLeftLabel;
    public UILabel tapToSpinLabel;
    public GameObject blueButton;
    public GameObject yallowButton;
    public GameObject pickColorDialog;
    public GameObject loader;
    public GameObject userInfoMessages;
    public GameObject amountWinMessages;
    public GameObject btnGetMoreSpin;
    public GameObject m_Loader;

    public UILabel amountToWinLabel;

    [SerializeField]
    private PickColorButtonEventManager pickColorButtonEventManager;

    /// <summary>
    /// True from the start of SpinTheWheel until the result has been handled; spinWheel won't start
    /// another spin while it is set.
    /// </summary>
    private bool isSpinning; //check for clicking maltiple time. 
    private int angleOfItem; //the final location(angle) of the item
    private int randomTime; //How many seconds should it spin
    private int itemNumber; //The item to win
    private bool isClicked;
    /// <summary>
    /// 'W' or 'L', taken from the series entry for this spin.
    /// </summary>
    private char result;
    private string[] resultPattenList;
    private double totalBalance;
    private float winningPrice;
    private float maxAngle;

    // Use this for initialization
    public void Start()
    {
        isSpinning = false;

        //set instance
        if (instance == null)
        {
            instance = this;
        }

        // An IsTypeFB of 1 refreshes through the register endpoint with Facebook data; any other
        // value logs in again with the stored email and password.
        if (GameManager.IsTypeFB == 1)
        {
            StartCoroutine(checkSpin());
        }
        else
        {
            StartCoroutine(logIn());
        }

        // The color-choice dialog appears only on a Start where IsFirst is 0, and closes itself
        // after two seconds.
        if (GameManager.IsFirst == 0)
        {
            pickColorDialog.GetComponent<TweenScale>().PlayForward();
            StartCoroutine(TweenScaleReverse());
        }

        GameManager.IsFirst = 1;
        balanceLabel.text = "$ " + GameManager.TotalBalance.ToString("0.00");
        userInfoMessages.SetActive(true);
    }

    #region OnRelease
    public void spinWheel()
    {
        //Spin the wheel only when the player clicked and the wheel has completely stopped

        if (GameManager.isCheck)
        {
            // '\0' means no color has been chosen yet, so the choice dialog is flashed and the
            // spin waits for a pick.
            if (pickColorButtonEventManager.GetPickColor() == '\0')
            {
                pickColorDialog.GetComponent<TweenScale>().PlayForward();
                StartCoroutine(TweenScaleReverse());
                return;
            }

            // 15 is the daily cap on NoOfSpin, checked here and again in SetResultStatus and
            // NotAllowForSpin.
            if (isSpinning == false && pickColorButtonEventManager.GetPickColor() != '\0' && GameManager.NoOfSpin < 15)
            {
                // Clearing isCheck and the colliders blocks taps and color changes until
                // AllowForSpin runs after the server refresh. The wheel's own collider comes back
                // at the end of SpinTheWheel.
                GameManager.isCheck = false;
                char pickedColor = pickColorButtonEventManager.GetPickColor();

                gameObject.GetComponent<BoxCollider>().enabled = false;
                blueButton.GetComponent<BoxCollider>().enabled = false;
                yallowButton.GetComponent<BoxCollider>().enabled = false;

                UILabel messageLabel = lblmsg.GetComponent<UILabel>();
                // The series is comma-separated and indexed by the number of spins already used.
                // For "W,L,W" with NoOfSpin 1, the entry is "L", so result is 'L'.
                resultPattenList = GameManager.ResultPatten.Split(',');
                string res = resultPattenList[GameManager.NoOfSpin];
                result = res[0];
                randomTime = Random.Range(8, 11);
                itemNumber = Random.Range(0, (prize.Count - 1));

                // A win stops the wheel on the picked color's side and a loss on the other: blue
                // wins at -15 and loses at 15, yellow the reverse. If the entry starts with
                // neither W nor L, the values from the previous spin stay.
                if (pickedColor == 'b' && result == 'W')
                {
                    angleOfItem = -15;
                    winningPrice = GameManager.DailyReward;
                    messageLabel.text = "You Won";
                }
                else if (pickedColor == 'y' && result == 'W')
                {
                    angleOfItem = 15;
                    winningPrice = GameManager.DailyReward;
                    messageLabel.text = "You Won";
                }
                else if (pickedColor == 'b' && result == 'L')
                {
                    angleOfItem = 15;
                    winningPrice = 0;
                    messageLabel.text = "You didn't  win this time";
                }
                else if (pickedColor == 'y' && result == 'L')
                {
                    angleOfItem = -15;
                    winningPrice = 0;
                    messageLabel.text = "You didn't  win this time";
                }

                // Whole turns plus the offset. With randomTime 9 and angleOfItem -15, maxAngle is
                // 3225, and the spin below lasts 0.9 × 9 = 8.1 s.
                maxAngle = 360 * randomTime + angleOfItem;

                isClicked = false;
                amountToWinLabel.text = "$ " + GameManager.DailyReward.ToString("0.00");
                userInfoMessages.SetActive(false);
                amountWinMessages.SetActive(true);
                StartCoroutine(SpinTheWheel(0.9f * randomTime, maxAngle)); //start the coroutine SpinTheWheel
            }
        }
        else
        {
            if (!GameManager.isCheck && GameManager.NoOfSpin < 15)
            {
                GameObject.Find("showAdsPopup").GetComponent<TweenScale>().PlayForward();
                StartCoroutine(PlayReverseShowAddPopup());
            }
        }
    }
    #endregion

    #region Spining
    /*
    SpinTheWheel Coroutine
    Time - the total time the spinning takes
    maxAngle - the total angle that the wheel spins
    */
    IEnumerator SpinTheWheel(float time, float maxAngle)
    {
        float timer = 0.0f; //timer to count the seconds
        float startAngle = transform.eulerAngles.z;

        isSpinning = true; //is Spin Now
        GameManager.isGamePaused = true;

        // Spinning by maxAngle minus the start angle makes the final rotation -(the passed
        // maxAngle) whatever the start, so where the wheel stops depends only on angleOfItem.
        maxAngle = maxAngle - startAngle;

        /*
			We will use the animationCurves parameter to make the wheel spin faster and then slowly
			down to a stop
		*/
        int animationCurveNumber = Random.Range(0, animationCurves.Count);

        while (timer < time)
        {
            //Calculate the angle
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            // The curve, evaluated at the elapsed fraction, shapes the speed; the angle is applied
            // as negative z.
            transform.eulerAngles = new Vector3(0.0f, 0.0f, -(angle + startAngle));
            timer += Time.deltaTime;

            yield return 0;
        }

        // Sets the exact final angle, because the loop ends on a frame whose timer fraction may
        // stop short of 1.
        transform.eulerAngles = new Vector3(0.0f, 0.0f, -(maxAngle + startAngle));
        // Awaiting the result keeps isSpinning true and the game paused until the result dialog
        // has closed.
        yield return StartCoroutine(SetResultStatus());

        isSpinning = false; // ok,it is not spinning now
        GameManager.isGamePaused = false;
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    /*
    Show Result
	*/
    IEnumerator SetResultStatus()
    {
        isClicked = false;
        // The dialog shows the winningPrice set in spinWheel before the server replies.
        lblAmountWin.GetComponent<UILabel>().text = "$ " + winningPrice.ToString("0.00");
        TweenPosition tweeenPos = messageDialog.GetComponent<TweenPosition>();
        tweeenPos.PlayForward();
        float startTime = Time.time;

        WWWForm form = new WWWForm();
        // Any result other than 'W' is reported as "Loose".
        string res = (result != 'W') ? "Loose" : "Win";
        form.AddField("userId", GameManager.UserId);
        form.AddField("status", res);
        WWW request = new WWW(GameManager.dailySpinURL, form);
        yield return request;
        JSONObject json = new JSONObject(request.text);

        // Any exception while reading the reply, such as from a missing field, lands in the catch,
        // which only logs it. The steps after the catch still restore the UI.
        try
        {
            if (json.GetField("success").b)
            {
                GameManager.NoOfSpin = (int)json.GetField("totalSpin").n;
                GameManager.TotalBalance = json.GetField("balance").n;
                GameManager.ResultPatten = json.GetField("series").str;
                GameManager.DailyReward = json.GetField("perspinreward").n;
                GameManager.MonthlyReward = json.GetField("monthly").n;

                balanceLabel.text = "$ " + GameManager.TotalBalance.ToString("0.00");
                // RemainingSpin isn't part of this reply; the checkSpin or logIn started below
                // fetches it and rewrites this label.
                spinLeftLabel.text = GameManager.RemainingSpin + " Left";

                // These coroutines are started, not awaited, so the dialog closes without waiting
                // for them.
                if (GameManager.IsTypeFB == 1)
                {
                    StartCoroutine(checkSpin());
                }
                else
                {
                    StartCoroutine(logIn());
                }
            }
            else if (!json.GetField("success").b)       // no Error needs to display here
            {
                // On a failed reply, only the 15-spin cap gets handled; any other failure changes
                // nothing here.
                if (GameManager.NoOfSpin >= 15)
                {
                    NotAllowForSpin();
                    tapToSpinLabel.text = "You have exceeded your spin for today";
                    blueButton.GetComponent<BoxCollider>().enabled = false;
                    yallowButton.GetComponent<BoxCollider>().enabled = false;
                    spinLeftLabel.text = "0 Left";
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("null ave che " + e.Message);
        }

        amountWinMessages.SetActive(false);
        userInfoMessages.SetActive(true);
        // The rotation resets to zero, so the next spin starts from 0.
        transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        // Keeps the dialog up at least two seconds after it opened; if the request took longer, it
        // closes at once.
        yield return new WaitUntil(() => Time.time - startTime > 2);
        tweeenPos.PlayReverse();
        checkRatePopup();
    }


    /// <summary>
    /// Does nothing once rated. Otherwise the shared counter increments and the rate-us popup shows
    /// when it reaches a multiple of 5, such as 5, 10 or 15.
    /// </summary>
    private void checkRatePopup()
    {
        if(GameManager.isRated)
        {
            return;
        }

        GameManager.counter++;
        if(GameManager.counter%5==0)
        {
            GeneralFunctions.instance.showRateUsPopup();
        }
    }


    IEnumerator TweenScaleReverse()
    {
        yield return new WaitForSeconds(2f);
        // Shortens the tween to 0.1 s before reversing so the dialog closes quickly; the shorter
        // duration stays set for later plays.
        pickColorDialog.GetComponent<TweenScale>().duration = 0.1f;
        pickColorDialog.GetComponent<TweenScale>().PlayReverse();
    }
    #endregion

    /// <summary>
    /// Blocks spinning and shows the get-more-spins button. At the 15-spin cap it also writes the
    /// exceeded message and zero spins left.
    /// </summary>
    public void NotAllowForSpin()
    {
        GameManager.isCheck = false;
        blueButton.GetComponent<BoxCollider>().enabled = false;
        yallowButton.GetComponent<BoxCollider>().enabled = false;
        btnGetMoreSpin.GetComponent<TweenScale>().PlayForward();
        if (GameManager.NoOfSpin >= 15)
        {
            tapToSpinLabel.text = "You have exceeded your spin for today";
            GameManager.isCheck = false;
            blueButton.GetComponent<BoxCollider>().enabled = false;
            yallowButton.GetComponent<BoxCollider>().enabled = false;
            spinLeftLabel.text = "0 Left";
        }
    }

    /// <summary>
    /// Reopens spinning: sets isCheck, enables the wheel and both color buttons, and resets and
    /// disables the get-more-spins tween.
    /// </summary>
    public void AllowForSpin()
    {
        GameManager.isCheck = true;
        gameObject.GetComponent<BoxCollider>().enabled = true;
        blueButton.GetComponent<BoxCollider>().enabled = true;
        yallowButton.GetComponent<BoxCollider>().enabled = true;
        btnGetMoreSpin.GetComponent<TweenScale>().ResetToBeginning();
        btnGetMoreSpin.GetComponent<TweenScale>().enabled = false;
    }
    /// <summary>
    /// Sends the Facebook identity and device token to the register endpoint and reads spin and
    /// totalSpin from the reply.
    /// </summary>
    IEnumerator checkSpin()
    {
        m_Loader.GetComponent<TweenScale>().PlayForward();
        WWWForm form = new WWWForm();
        form.AddField("username", GameManager.FbUserName);
        form.AddField("email", GameManager.EmailId);
        form.AddField("facebookId", GameManager.FacebookId);
        form.AddField("deviceToken", GameManager.DeviceToken);
        WWW request = new WWW(GameManager.userRegisterURL, form);
        yield return request;

        JSONObject json = new JSONObject(request.text);
        // The reply is used only when the request has no error; on error the loader is simply
        // hidden.
        if (request.error == null)
        {
            m_Loader.GetComponent<TweenScale>().ResetToBeginning();
            GameManager.RemainingSpin = (int)json.GetField("spin").n;
            GameManager.NoOfSpin= (int)json.GetField("totalSpin").n;
            spinLeftLabel.text = GameManager.RemainingSpin + " Left";
            if (GameManager.RemainingSpin > 0)
            {
                AllowForSpin();
            }
            else
            {
                NotAllowForSpin();
            }

            // An empty password in the reply opens the change-password form and overlay, which
            // ChangePassword closes after a successful update.
            if(json.GetField("password").str.Equals(string.Empty))
            {
                GameObject.Find("blackTransparent").GetComponent<TweenAlpha>().PlayForward();
                GameObject.Find("ChangePassForm").GetComponent<TweenScale>().PlayForward();
            }
        }
        else
        {
            m_Loader.GetComponent<TweenScale>().ResetToBeginning();
        }
    }

    /// <summary>
    /// Logs in again with the email and password saved in GameManager, and on success applies the
    /// spin counts the same way checkSpin does.
    /// </summary>
    IEnumerator logIn()
    {
        WWWForm logInForm = new WWWForm();
        logInForm.AddField("email", GameManager.EmailId);
        logInForm.AddField("password", GameManager.Password);
        logInForm.AddField("deviceToken", GameManager.DeviceToken);

        WWW request = new WWW(GameManager.loginURL, logInForm);
        yield return request;

        JSONObject json = new JSONObject(request.text);
        bool result = json.GetField("success").b;
        string message = string.Empty;

        // Emailid pr string avi rahi che.. so genral message le ce.
        try{
            message = json.GetField("message").str;
        }catch (System.Exception){
            message = json.GetField("msg").str;
        }


        // Both an error-free request and a true success field are needed before the reply is
        // applied.
        if (request.error == null && result)
        {
            m_Loader.GetComponent<TweenScale>().ResetToBeginning();
            GameManager.RemainingSpin = (int)json.GetField("spin").n;
            GameManager.NoOfSpin= (int)json.GetField("totalSpin").n;
            spinLeftLabel.text = GameManager.RemainingSpin + " Left";
            if (GameManager.RemainingSpin > 0)
            {
                AllowForSpin();
            }
            else
            {
                NotAllowForSpin();
            }

            if(json.GetField("password").str.Equals(string.Empty))
            {
                GameObject.Find("blackTransparent").GetComponent<TweenAlpha>().PlayForward();
                GameObject.Find("ChangePassForm").GetComponent<TweenScale>().PlayForward();
            }
        }
        else if (request.text.Equals(string.Empty))
        {
            m_Loader.GetComponent<TweenScale>().ResetToBeginning();
        }
        
        
    }

    /// <summary>
    /// Keeps the ads popup up for two seconds, then reverses its tween.
    /// </summary>
    IEnumerator PlayReverseShowAddPopup()
    {
        yield return new WaitForSeconds(2f);
        GameObject.Find("showAdsPopup").GetComponent<TweenScale>().PlayReverse();
    }
}
