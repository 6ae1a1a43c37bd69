/*
 * Records which of two colours the player picked. Each button shows its own tick mark, hides the
 * other, sets GameManager.isCheck and stores b or y.
 */
using UnityEngine;

public class PickColorButtonEventManager : MonoBehaviour 
{
	public GameObject buttonBlue;
	public GameObject buttonYellow;
	public GameObject blueTickmark;
	public GameObject yallowTickmark;
    private char pickColor;

	
	public void OnBlueButtonClick()
	{
		blueTickmark.SetActive(true);
		yallowTickmark.SetActive(false);
		GameManager.isCheck = true;
		pickColor = 'b';
	}

	public void OnYallowButtonClick()
	{
		yallowTickmark.SetActive(true);
		blueTickmark.SetActive(false);
		GameManager.isCheck = true;
		pickColor = 'y';
	}

    /// <summary>
    /// Returns the null character until either button has been clicked.
    /// </summary>
    public char GetPickColor()
    {
        return pickColor;
    }

}
