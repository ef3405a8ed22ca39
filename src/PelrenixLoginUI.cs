/*
 * Draws an email field and a masked password field with immediate-mode GUI, and handles the close
 * button by returning to the home screen.
 */
using UnityEngine;

public class PelrenixLoginUI : MonoBehaviour
{
	private Rect emailTFRect;
	private Rect passwordTFRect;
	private GUIStyle fontStyle;
	private string email = "Enter email";
	private string password = string.Empty;

	private void Start()
	{
		// Both rects are converted once here, and OnGUI reuses the same screen rectangles on every
		// call.
		emailTFRect = GameManager.GetInstance().ConvertToScreenCoords(new Rect(150f, 439f, 475f, 90f));
		passwordTFRect = GameManager.GetInstance().ConvertToScreenCoords(new Rect(150f, 592f, 475f, 90f));
		fontStyle = new GUIStyle();
		fontStyle.alignment = TextAnchor.MiddleLeft;
		// Font size steps with screen width: widths up to 480 pixels use 16, up to 768 use 26, and
		// wider screens use 32.
		if (Screen.width <= 480)
		{
			fontStyle.font = (Font)Resources.Load("Fonts/berlin_16");
			fontStyle.fontSize = 16;
		}
		else if (Screen.width <= 768)
		{
			fontStyle.font = (Font)Resources.Load("Fonts/berlin_26");
			fontStyle.fontSize = 26;
		}
		else if (Screen.width > 768)
		{
			fontStyle.font = (Font)Resources.Load("Fonts/berlin_32");
			fontStyle.fontSize = 32;
		}
		else
		{
			fontStyle.font = (Font)Resources.Load("Fonts/berlin_26");
			fontStyle.fontSize = 26;
		}
	}

	private void Update()
	{
		switch (GameManager.clickedButton)
		{
		case "pelrenix_close":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
			break;
		case "pelrenix_login":
			GameManager.clickedButton = string.Empty;
			break;
		case "pelrenix_signup":
			GameManager.clickedButton = string.Empty;
			break;
		}
	}

	private void OnGUI()
	{
		email = GUI.TextField(emailTFRect, email, fontStyle);
		// Masks each character with '$' and accepts at most 10 characters. The email field starts
		// with its prompt text as its actual value.
		password = GUI.PasswordField(passwordTFRect, password, '$', 10, fontStyle);
	}
}
