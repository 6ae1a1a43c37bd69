/*
 * Runs a monthly reward wheel: a click spins it for several seconds to an angle chosen from
 * GameManager.MonthlyReward, then shows the win and asks the server again. OnClick only starts a
 * spin while none is running and canMonthlySpin is true, which only the web response in
 * FireMonthlySpineWS sets. SpinTheWheel pauses the game, eases the rotation along a random curve,
 * shows the win and applies balanceAfterSpin from the last response. It then resets the wheel,
 * unpauses, re-enables the collider and fires the next request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpinWheelMonthly : MonoBehaviour {
	public List<AnimationCurve> animationCurves;
	private float angleOfItem;
	private bool isSpinning = false;
	public GameObject messageDialog;
	public GameObject lblAmountWin;
	public GameObject lblmsg;
	public UILabel balanceLabel;
	public UILabel topMessageLebel;
	private int randomTime;
    public GameObject loader;
    private float maxAngle;
    private bool canMonthlySpin = false;
    private float balanceAfterSpin;

	private IEnumerator SpinTheWheel (float time, float maxAngle)
	{
        isSpinning = true;
        GameManager.isGamePaused = true;

        float timer = 0.0f;

		float startAngle = transform.eulerAngles.z;
		// Measured from the current angle so the final pose is the absolute target wherever the
		// wheel started.
		maxAngle = maxAngle - startAngle;
		
		int animationCurveNumber = Random.Range (0,animationCurves.Count);
		while (timer < time) 
		{
			float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
			transform.eulerAngles = new Vector3(0.0f,0.0f,-(angle + startAngle));
			timer += Time.deltaTime;
			yield return 0;
		}
		// Snaps exactly to the target, since the loop can stop short of timer reaching time.
		transform.eulerAngles = new Vector3(0.0f,0.0f,-(maxAngle + startAngle));

        

        isSpinning = false;
        lblAmountWin.GetComponent<UILabel>().text = "$ " + GameManager.MonthlyReward.ToString("0.00");
        TweenPosition tweeenPos = messageDialog.GetComponent<TweenPosition>();
        tweeenPos.PlayForward();
        // Uses the balance stored by the previous server reply, not a value computed here.
        GameManager.TotalBalance = balanceAfterSpin;
        balanceLabel.text = "$ " + GameManager.TotalBalance.ToString("0.00");
        lblmsg.GetComponent<UILabel>().text = "You Won";

		yield return new WaitForSeconds(3.5f);
        transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        tweeenPos.PlayReverse();
        GameManager.isGamePaused = false;
        gameObject.GetComponent<BoxCollider>().enabled = true;
        FireMonthlyWebService();


    }


    public void FireMonthlyWebService()
    {

        StartCoroutine(FireMonthlySpineWS());

    }

    public IEnumerator FireMonthlySpineWS()
    {
        loader.SetActive(true);
        WWWForm form = new WWWForm();
        form.AddField("userId", GameManager.UserId);

        WWW request = new WWW(GameManager.monthlyRewardURL, form);

        yield return request;

        print("send data" + request.text);


        JSONObject json = new JSONObject(request.text);

        yield return new WaitForSeconds(0.01f);
       
        topMessageLebel.text = string.Empty;


        // A reply without "success" leaves spinning disabled.
        if (json.GetField("success") == null)
        {
            canMonthlySpin = false;
        }
        else if (json.GetField("success").b)
        {
            balanceAfterSpin = json.GetField("balance").n;
            canMonthlySpin = true;
            topMessageLebel.text = json.GetField("message").str.Replace("\\/","/");
        }
        else
        {

            topMessageLebel.text = json.GetField("message").str.Replace("\\/", "/");
            canMonthlySpin = false;
        }


        loader.SetActive(false);

    }

    void OnClick()
	{
		if(!isSpinning && canMonthlySpin)
		{
            gameObject.GetComponent<BoxCollider>().enabled = false;
			// The integer Range excludes 11, giving 8 to 10 full turns.
			randomTime = Random.Range(8,11);
			// Example: MonthlyReward 2 and randomTime 9 give angleOfItem -75 and maxAngle 3165,
			// spun over 8.1 seconds.
			angleOfItem = -15 - GameManager.MonthlyReward * 30;
			maxAngle = 360 * randomTime + angleOfItem;
			StartCoroutine(SpinTheWheel (0.9f * randomTime , maxAngle));
		}
	}
}
