/*
 * Shows scrolling credits text built from the FishProCredits JSON resource and positions a scroll
 * camera whenever the screen is enabled. Start reads and decodes the resource once. Escape or a
 * Credits_close click returns to the settings screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Credits : MonoBehaviour
{
	private Text nameText;
	private Vector3 pos;
	private float startY;
	private float limitY = 958.07f;

	private void Awake()
	{
		nameText = transform.FindChild("StoreItemsScrollRect/credits").GetComponent<Text>();
	}

	private void Start()
	{
		pos = nameText.transform.position;
		startY = pos.y;
		DownloadCreditsData();
	}

	private void OnEnable()
	{
		SetScrollCameraValues();
	}

	private void DownloadCreditsData()
	{
		TextAsset textAsset = Resources.Load<TextAsset>("FishProCredits");
		Debug.Log("Text file contents : " + textAsset.text);
		DecodeCredits(textAsset.text);
	}

	/// <summary>
	/// Expects credits.entries, each with a heading and a names list. A heading of A#B becomes A
	/// and B on two lines, followed by a blank line, one name per line, and three line breaks
	/// before the next entry.
	/// </summary>
	private void DecodeCredits(string text)
	{
		string creditsText = string.Empty;
		JSONObject json = new JSONObject(text, false);
		JSONObject credits = json.GetField("credits");
		List<JSONObject> entries = credits.GetField("entries").list;
		foreach (JSONObject entry in entries)
		{
			string heading = entry.GetField("heading").str;
			if (heading.Contains("#"))
			{
				heading = heading.Replace('#', '\n');
			}
			List<JSONObject> names = entry.GetField("names").list;
			string namesText = string.Empty;
			foreach (JSONObject nameEntry in names)
			{
				namesText = namesText + nameEntry.str + "\n";
			}
			creditsText = creditsText + heading + "\n\n" + namesText + "\n\n\n";
		}
		nameText.text = creditsText;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CloseScreen();
		}
		// clickedButton is a shared static, and clearing it first keeps the close from repeating
		// on the next frame.
		if (GameManager.clickedButton == "Credits_close")
		{
			GameManager.clickedButton = string.Empty;
			CloseScreen();
		}
	}

	private void CloseScreen()
	{
		ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.SETTINGS, false);
	}

	private void SetScrollCameraValues()
	{
		// Uses the third entry of Camera.allCameras, so at least three cameras must be active.
		Vector3 position = Camera.allCameras[2].transform.position;
		position.y = 280.802f;
		Camera.allCameras[2].rect = new Rect(0f, 0.07f, 1f, 0.69f);
		Camera.allCameras[2].transform.position = position;
		Camera.allCameras[2].orthographicSize = 76.13564f;
	}
}
