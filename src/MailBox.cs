/*
 * Lists mailbox messages in a scrolling panel and returns to the home screen when closed. Start
 * builds one row per stored message node from its "sender" and "content" attributes, then sizes
 * the list to fit its rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class MailBox : MonoBehaviour {
	private Transform scrollList;
	private GameObject mailBoxItem;

	void Awake () {
		scrollList = transform.FindChild("MailsList/List");
		mailBoxItem = Resources.Load("Prefabs/UI/MailBoxItem") as GameObject;
	}

	// Use this for initialization
	void Start () {
		Button close = transform.FindChild("CloseBtn").GetComponent<Button>();
		close.onClick.AddListener(() => OnClick(close.name));

		foreach (XmlNode node in UserDetails.GetInstance().mailBoxMessages) {
			GameObject item = (GameObject) Instantiate(mailBoxItem);
			// GetNamedItem returns null when a node lacks the attribute, so every message node
			// needs both "sender" and "content".
			item.transform.FindChild("Sender").GetComponent<Text>().text = node.Attributes.GetNamedItem("sender").Value;
			item.transform.FindChild("Message").GetComponent<Text>().text = node.Attributes.GetNamedItem("content").Value;
			item.transform.SetParent(scrollList, false);
		}
		Vector2 listDelta = scrollList.GetComponent<RectTransform>().sizeDelta;
		// Each child of the list gets 275 units of height, so 4 rows make the list 1100 units
		// tall; the width is kept as it was.
		scrollList.GetComponent<RectTransform>().sizeDelta = new Vector2(listDelta.x, scrollList.childCount * 275);
	}

	private void OnClick (string buttonName){
		switch (buttonName) {
		case "CloseBtn":
			// Clears the shared clickedButton before removing the popup and switching to the home
			// screen.
			GameManager.clickedButton = string.Empty;
			CloseScreen ();
			break;
		}
	}

	private void CloseScreen() {
		GameManager.GetInstance ().RemovePopup ();
		ScreenManager.GetInstance ().SetUIScreen (ScreenManager.UIScreens.HOME_SCAPE, false);
	}
}
