/*
 * A popup that removes itself. It sets GameManager.needPopupMessage while it exists, fades its
 * background after two seconds, and clears the flag when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpMessage : MonoBehaviour
{

    [SerializeField]
    private RectTransform bg;
    [SerializeField]
    private Text textMessage;



    private void Start()
    {
        GameManager.needPopupMessage = true;
        StartCoroutine(MakeTextDissapear());
    }


    IEnumerator MakeTextDissapear()
    {
        yield return new WaitForSeconds(2f);
        LeanTween.alpha(bg, 0, 0.5f);
        // The 0.51 s delay outlasts the 0.5 s fade, so the object is destroyed only after the fade
        // ends.
        Destroy(this.gameObject, 0.51f);
    }

    public void SetText(string msg)
    {
        textMessage.text = msg;
    }

    private void OnDestroy()
    {
        GameManager.needPopupMessage = false;
    }
}
