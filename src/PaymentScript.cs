/*
 * Drives the payment screen. Start shows the loader, waits three seconds, then posts userId to the
 * payment-info endpoint. It fills the balance, both payout id fields and the history grid from the
 * JSON reply, or loads GamePlay if the request fails or success is false. The two edit buttons
 * toggle their fields between locked and editable, and saving a changed value posts both ids
 * together. OnWithdraw checks for a payout id and a positive balance before posting; the withdraw
 * reply refills the same fields and grid, and results show in a dialog that slides in for three
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PaymentScript : MonoBehaviour 
{
	public UILabel balanceLbl;
	public UIInput paypalID;
	public UISprite editBtn;
	public UIInput payzaID;
	public UISprite payzaEditBtn;
	public GameObject Loader;
	public GameObject historyPrefab;
	public GameObject messageDialog;
	public GameObject historyGrid;

	IEnumerator Start()
	{
		Loader.SetActive (true);
		yield return new WaitForSeconds (3);
		//get payment info
		WWWForm form = new WWWForm ();
		form.AddField ("userId", GameManager.UserId);
		WWW request = new WWW (GameManager.paymentInfoURL, form);
		yield return request;
		print (request.text);
		JSONObject json = new JSONObject (request.text);

		if (request.error == null && json.GetField("success").b)
		{
			GameManager.TotalBalance = json.GetField("balance").n;
			balanceLbl.text = "$ "+GameManager.TotalBalance.ToString("0.00");
			GameManager.payPalID = json.GetField("paypalId").str;
			paypalID.value = GameManager.payPalID;
			GameManager.payzaID = json.GetField("payzaId").str;
			payzaID.value = GameManager.payzaID;
			//history
			for(int i=historyGrid.transform.childCount - 1;i >= 0;i--)
			{
				// Old rows are removed from the last index down before the reply's rows are added,
				// so fetching again does not duplicate history.
				Destroy(historyGrid.transform.GetChild(i).gameObject);
			}

			foreach(JSONObject transaction in json.GetField("history").list)
			{
				GameObject obj = Instantiate(historyPrefab);
				obj.transform.parent = historyGrid.transform;
				obj.transform.localScale = Vector3.one;
				// Each row prefab needs at least three UILabels, in hierarchy order: date, details
				// and amount. The amount gets two decimals, so 5 shows as $ 5.00.
				obj.GetComponentsInChildren<UILabel>()[0].text = transaction.GetField("date").str;
				obj.GetComponentsInChildren<UILabel>()[1].text = transaction.GetField("details").str;
				obj.GetComponentsInChildren<UILabel>()[2].text = "$ " + transaction.GetField("amount").n.ToString("0.00");
			}

			historyGrid.GetComponent<UIGrid>().Reposition();	
		}else
		{
			SceneManager.LoadScene("GamePlay");
		}

		Loader.SetActive (false);
	}

	/// <summary>
	/// State is held in the button sprite name and the field's collider: edit with the collider off
	/// means locked, and editSave with the collider on means editing. If the Payza field is
	/// mid-edit, it is locked first without a request. A tap on a locked field unlocks and focuses
	/// it. A tap while editing locks it again, and starts editPaypalWS only if the text differs
	/// from GameManager.payPalID.
	/// </summary>
	public void OnEditPaypal()
	{

		if (editBtn.spriteName.Equals ("edit") && payzaEditBtn.spriteName.Equals("editSave")) {
			payzaEditBtn.spriteName = "edit";
			payzaEditBtn.GetComponent<UIButton> ().normalSprite = "edit";
			payzaEditBtn.GetComponent<UIButton> ().disabledSprite = "edit";
			payzaEditBtn.GetComponent<UIButton> ().hoverSprite = "edit";
			payzaEditBtn.GetComponent<UIButton> ().pressedSprite = "edit";
			payzaID.GetComponent<Collider> ().enabled = false;
			payzaID.GetComponent<UISprite> ().enabled = false;
		}
		if (!paypalID.GetComponent<Collider> ().enabled) {
			paypalID.GetComponent<Collider> ().enabled = true;
			editBtn.spriteName = "editSave";
			editBtn.GetComponent<UIButton> ().normalSprite = "editSave";
			editBtn.GetComponent<UIButton> ().disabledSprite = "editSave";
			editBtn.GetComponent<UIButton> ().hoverSprite = "editSave";
			editBtn.GetComponent<UIButton> ().pressedSprite = "editSave";
			paypalID.GetComponent<UISprite> ().enabled = true;
			paypalID.isSelected = true;
		}
		else
		{
			if (!paypalID.value.Equals (GameManager.payPalID)) {
				StartCoroutine (editPaypalWS ());
			}
			paypalID.GetComponent<Collider> ().enabled = false;
			editBtn.spriteName = "edit";
			paypalID.GetComponent<UISprite> ().enabled = false;
			editBtn.GetComponent<UIButton> ().normalSprite = "edit";
			editBtn.GetComponent<UIButton> ().disabledSprite = "edit";
			editBtn.GetComponent<UIButton> ().hoverSprite = "edit";
			editBtn.GetComponent<UIButton> ().pressedSprite = "edit";
		}
	}

	/// <summary>
	/// Mirror of OnEditPaypal for the Payza field; it uses the same editPaypalWS, which sends the
	/// current text of both fields.
	/// </summary>
	public void OnEditPayza()
	{

		if (payzaEditBtn.spriteName.Equals ("edit") && editBtn.spriteName.Equals("editSave")) {
			editBtn.spriteName = "edit";
			editBtn.GetComponent<UIButton> ().normalSprite = "edit";
			editBtn.GetComponent<UIButton> ().disabledSprite = "edit";
			editBtn.GetComponent<UIButton> ().hoverSprite = "edit";
			editBtn.GetComponent<UIButton> ().pressedSprite = "edit";
			paypalID.GetComponent<Collider> ().enabled = false;
			paypalID.GetComponent<UISprite> ().enabled = false;
		}

		if (!payzaID.GetComponent<Collider> ().enabled) {
			payzaID.GetComponent<Collider> ().enabled = true;
			payzaEditBtn.spriteName = "editSave";
			payzaEditBtn.GetComponent<UIButton> ().normalSprite = "editSave";
			payzaEditBtn.GetComponent<UIButton> ().disabledSprite = "editSave";
			payzaEditBtn.GetComponent<UIButton> ().hoverSprite = "editSave";
			payzaEditBtn.GetComponent<UIButton> ().pressedSprite = "editSave";
			payzaID.GetComponent<UISprite> ().enabled = true;
			payzaID.isSelected = true;
		}
		else
		{
			if (!payzaID.value.Equals (GameManager.payzaID)) {
				StartCoroutine (editPaypalWS ());
			}
			payzaID.GetComponent<Collider> ().enabled = false;
			payzaEditBtn.spriteName = "edit";
			payzaID.GetComponent<UISprite> ().enabled = false;
			payzaEditBtn.GetComponent<UIButton> ().normalSprite = "edit";
			payzaEditBtn.GetComponent<UIButton> ().disabledSprite = "edit";
			payzaEditBtn.GetComponent<UIButton> ().hoverSprite = "edit";
			payzaEditBtn.GetComponent<UIButton> ().pressedSprite = "edit";
		}
	}

	/// <summary>
	/// Both ids go to GameManager only after the server reports success, and the reply's message
	/// field is then shown. A server-side failure shows the msg field instead, and a transport
	/// error shows nothing.
	/// </summary>
	IEnumerator editPaypalWS()
	{
		Loader.SetActive (true);
		WWWForm form = new WWWForm ();
		form.AddField ("userId", GameManager.UserId);
		form.AddField ("paypalId", paypalID.value);
		form.AddField ("payzaId", payzaID.value);
		WWW request = new WWW (GameManager.updatePaypalIdURL, form);
		yield return request;
		print (request.text);
		JSONObject json = new JSONObject (request.text);


		if (request.error == null && json.GetField("success").b)
		{
			GameManager.payPalID = paypalID.value;
			GameManager.payzaID = payzaID.value;
			StartCoroutine(showMessage(json.GetField("message").str));
		}else if (request.error == null && !json.GetField("success").b)
		{
			StartCoroutine(showMessage(json.GetField("msg").str));
		}

		Loader.SetActive (false);
	}

	public void OnWithdraw()
	{
		// Blocks the request when both ids are empty or the cached balance is zero or below; a
		// balance of 0.01 with either id set goes through.
		if (GameManager.payPalID.Equals (string.Empty) && GameManager.payzaID.Equals(string.Empty)) {
			StartCoroutine (showMessage ("Please set Your Paypal id or Payza First."));
		} else if (GameManager.TotalBalance <= 0F) {
			StartCoroutine (showMessage ("You have not enough balance."));
		} else {
			StartCoroutine (withdrawWS ());
		}
	}

	IEnumerator withdrawWS()
	{
		Loader.SetActive (true);
		WWWForm form = new WWWForm ();
		form.AddField ("userId", GameManager.UserId);
		WWW request = new WWW (GameManager.withdrawURL, form);
		yield return request;
		print (request.text);
		JSONObject json = new JSONObject (request.text);

		// The message dialog appears whenever the request itself succeeds, including when success
		// is false.
		if (request.error == null)
		{
			if(json.GetField("success").b)
			{
				GameManager.TotalBalance = json.GetField("balance").n;
				balanceLbl.text = "$ "+GameManager.TotalBalance.ToString("0.00");
				GameManager.payPalID = json.GetField("paypalId").str;
				paypalID.value = GameManager.payPalID;
				GameManager.payzaID = json.GetField("payzaId").str;
				payzaID.value = GameManager.payzaID;

				for(int i=historyGrid.transform.childCount - 1;i >= 0;i--)
				{
					Destroy(historyGrid.transform.GetChild(i).gameObject);
				}

				foreach(JSONObject transaction in json.GetField("history").list)
				{
					GameObject obj = Instantiate(historyPrefab);
					obj.transform.parent = historyGrid.transform;
					obj.transform.localScale = Vector3.one;
					obj.GetComponentsInChildren<UILabel>()[0].text = transaction.GetField("date").str;
					obj.GetComponentsInChildren<UILabel>()[1].text = transaction.GetField("details").str;
					obj.GetComponentsInChildren<UILabel>()[2].text = "$ " + transaction.GetField("amount").n.ToString("0.00");
				}
				// Each pause spans at least a frame, so the destroyed rows are gone before the
				// grid repositions and the scroll view is reset.
				yield return new WaitForSeconds (0.3F);
				historyGrid.GetComponent<UIGrid>().Reposition();
				yield return new WaitForSeconds (0.3F);
				historyGrid.GetComponentInParent<UIScrollView> ().ResetPosition();
			}
			StartCoroutine(showMessage(json.GetField("message").str));
		}

		Loader.SetActive (false);
	}


	/// <summary>
	/// Writes the text to the dialog's first child label, then plays the slide forward and, three
	/// seconds later, in reverse.
	/// </summary>
	IEnumerator showMessage(string msg)
	{
		messageDialog.GetComponentInChildren<UILabel>().text = msg;
		messageDialog.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(3);
		messageDialog.GetComponent<TweenPosition>().PlayReverse();
	}
}
