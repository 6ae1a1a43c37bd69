/*
 * Switches the login screen between its login and signup panels and colors the two tab buttons so
 * the chosen one stands out. Start opens the tab named by GameManager.isLoginTab. Each click
 * handler makes one panel active, hides the other, and swaps the active and inactive colors
 * between the buttons.
 */
using UnityEngine;

public class TabViewScript : MonoBehaviour
{

    public GameObject LoginContainer;
    public GameObject SignupContainer;
    public GameObject btnSignUp;
    public GameObject btnLogin;
    public Color activeColor;
    public Color deActivecolor;
    void Start()
    {
        if (GameManager.isLoginTab)
        {
            onLoginClick();
        }
        else
        {
            onSignupClick();
        }
    }

    public void onLoginClick()
    {
        SignupContainer.SetActive(false);
        LoginContainer.SetActive(true);

        // Setting the pressed, hover and default colors along with the sprite color keeps each tab
        // the same color in the button's normal, hover and pressed states.
        btnSignUp.GetComponent<UIButton>().pressed = deActivecolor;
        btnSignUp.GetComponent<UIButton>().hover = deActivecolor;
        btnSignUp.GetComponent<UISprite>().color = deActivecolor;
        btnSignUp.GetComponent<UIButton>().defaultColor = deActivecolor;
        // Label text stays white on both tabs, so only the background color marks the active one.
        btnSignUp.GetComponentInChildren<UILabel>().color = Color.white;

        btnLogin.GetComponent<UISprite>().color = activeColor;
        btnLogin.GetComponent<UIButton>().pressed = activeColor;
        btnLogin.GetComponent<UIButton>().hover = activeColor;
        btnLogin.GetComponent<UIButton>().defaultColor = activeColor;
        btnLogin.GetComponentInChildren<UILabel>().color = Color.white;
    }

    public void onSignupClick()
    {
        SignupContainer.SetActive(true);
        LoginContainer.SetActive(false);
        // The same color settings as onLoginClick, with the two buttons' roles swapped.
        btnSignUp.GetComponent<UIButton>().pressed = activeColor;
        btnSignUp.GetComponent<UIButton>().hover = activeColor;
        btnSignUp.GetComponent<UIButton>().defaultColor = activeColor;
        btnSignUp.GetComponent<UISprite>().color = activeColor;
        btnSignUp.GetComponentInChildren<UILabel>().color = Color.white;

        btnLogin.GetComponent<UISprite>().color = deActivecolor;
        btnLogin.GetComponent<UIButton>().pressed = deActivecolor;
        btnLogin.GetComponent<UIButton>().hover = deActivecolor;
        btnLogin.GetComponent<UIButton>().defaultColor = deActivecolor;
        btnLogin.GetComponentInChildren<UILabel>().color = Color.white;
    }
}
