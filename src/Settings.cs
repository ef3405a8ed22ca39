/*
 * Shows the player's casting, music, auto-reel and sound-effect preferences as two-state buttons
 * and lets the player flip them. Each button has "On" and "Off" children; Start hides one of them
 * based on the stored status string. Every button in the panel is wired by name to OnClick, which
 * reads the visible child to decide the current state. It then swaps the children, writes the new
 * status string and saves immediately. Closing returns to the in-game screen during play or pause,
 * and to the home scape otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Settings : MonoBehaviour
{
	private Transform casting;
	private Transform music;
	private Transform reel;
	private Transform sfx;

	void Start ()
	{
		casting = transform.FindChild ("Panel/ButtonLayout/CastingBtn");
		music = transform.FindChild ("Panel/ButtonLayout/MusicBtn");
		reel = transform.FindChild ("Panel/ButtonLayout/AutoReelBtn");
		sfx = transform.FindChild ("Panel/ButtonLayout/SFXBtn");

		// Only "FLICK" shows the Off child; any other stored value, including "BUTTON", shows On.
		if (UserDetails.GetInstance().castingStatus == "FLICK")
			casting.FindChild ("On").gameObject.SetActive (false);
		else
			casting.FindChild ("Off").gameObject.SetActive (false);
		
		if (UserDetails.GetInstance().musicStaus == "OFF")
			music.FindChild ("On").gameObject.SetActive (false);
		else
			music.FindChild ("Off").gameObject.SetActive (false);

		if (UserDetails.GetInstance().reelingStatus == "OFF")
			reel.FindChild ("On").gameObject.SetActive (false);
		else
			reel.FindChild ("Off").gameObject.SetActive (false);

		if (UserDetails.GetInstance().sfxStaus == "OFF")
			sfx.FindChild ("On").gameObject.SetActive (false);
		else
			sfx.FindChild ("Off").gameObject.SetActive (false);

		// Passing true includes inactive buttons, and each lambda captures its own button so the
		// right name reaches OnClick.
		Button[] buttons = GetComponentsInChildren<Button> (true);
		foreach (Button button in buttons) {
			Button clickedButton = button;
			button.onClick.AddListener (() => {
				OnClick (clickedButton.name);
			});
		}
	}

	public void OnClick (string buttonName)
	{
		SoundHandler._instance.PlayButtonSfx ();
		switch (buttonName) {
		case "CloseBtn":
				// GameManager.clickedButton is cleared before this panel is closed, and also
				// before the credits screen is opened.
				GameManager.clickedButton=String.Empty;
				CloseScreen ();
				break;

		case "Credits":
				GameManager.clickedButton=String.Empty;
				ScreenManager.GetInstance ().SetUIScreen (ScreenManager.UIScreens.CREDITS, false);
				break;

		case "CastingBtn":
				Transform casting_On = casting.FindChild ("On");
				Transform casting_off = casting.FindChild ("Off");
				// The state is read from which child is active rather than from UserDetails, so
				// the children must start in agreement with the stored value, as Start arranges.
				if (casting_On.gameObject.activeInHierarchy) {
						casting_On.gameObject.SetActive (false);
						casting_off.gameObject.SetActive (true);
						UserDetails.GetInstance().castingStatus="FLICK";
				} else {
						casting_On.gameObject.SetActive (true);
						casting_off.gameObject.SetActive (false);
						UserDetails.GetInstance().castingStatus="BUTTON";
				}
				UserDetails.GetInstance().SaveLocalData();
				break;

		case "MusicBtn":
				Transform music_On = music.FindChild ("On");
				Transform music_off = music.FindChild ("Off");
				if (music_On.gameObject.activeInHierarchy) {
					music_On.gameObject.SetActive (false);
					music_off.gameObject.SetActive (true);
						UserDetails.GetInstance().musicStaus="OFF";
						// Music muting goes through SoundManager, while the SFX branch below uses
						// SoundHandler.
						SoundManager._instance.IsMuteEnabled(true);
				} else {
					music_On.gameObject.SetActive (true);
					music_off.gameObject.SetActive (false);
						UserDetails.GetInstance().musicStaus="ON";
						SoundManager._instance.IsMuteEnabled(false);
				}
				UserDetails.GetInstance().SaveLocalData();
				break;

		case "AutoReelBtn":
				Transform reel_On = reel.FindChild ("On");
				Transform reel_off = reel.FindChild ("Off");
				if (reel_On.gameObject.activeInHierarchy) {
						reel_On.gameObject.SetActive (false);
						reel_off.gameObject.SetActive (true);
						UserDetails.GetInstance().reelingStatus="OFF";
				} else {
						reel_On.gameObject.SetActive (true);
						reel_off.gameObject.SetActive (false);
						UserDetails.GetInstance().reelingStatus="ON";
				}
				UserDetails.GetInstance().SaveLocalData();
				break;

		case "SFXBtn":
				Transform sfx_On = sfx.FindChild ("On");
				Transform sfx_off = sfx.FindChild ("Off");
				if (sfx_On.gameObject.activeInHierarchy) {
						sfx_On.gameObject.SetActive (false);
						sfx_off.gameObject.SetActive (true);
						UserDetails.GetInstance().sfxStaus="OFF";
                        SoundHandler._instance.IsMuteEnabled(true);
				} else {
						sfx_On.gameObject.SetActive (true);
						sfx_off.gameObject.SetActive (false);
						UserDetails.GetInstance().sfxStaus="ON";
                        SoundHandler._instance.IsMuteEnabled(false);
				}
				UserDetails.GetInstance().SaveLocalData();
				break;
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			CloseScreen ();
	}

	private void CloseScreen ()
	{
		// The in-game UI is restored for both IN_GAME and PAUSED states; any other state goes to
		// the home scape.
		if (GameManager.GetInstance().GetGameState() == GameManager.GameState.IN_GAME || GameManager.GetInstance().GetGameState() == GameManager.GameState.PAUSED)
			ScreenManager.GetInstance ().SetUIScreen (ScreenManager.UIScreens.IN_GAME, false);
		else
			ScreenManager.GetInstance ().SetUIScreen (ScreenManager.UIScreens.HOME_SCAPE, false);
	}
}
