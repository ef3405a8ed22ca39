/*
 * Detects a mouse press and release on this object's own collider by raycasting inside OnGUI. The
 * ray comes from the main camera, or from the camera at renderingCamIndex when that index is above
 * zero. A press on the object shows the down-state texture through the sibling TextureComponent3D.
 * A release still over the object writes the button name and hit transform into GameManager's
 * static fields and plays a click sound. Radio buttons toggle between the down-state and original
 * textures on release, and normal buttons go back to the original texture unless
 * stopHighlightTexture or freezeOnDownState is set.
 */
using UnityEngine;
using System;

/// <summary>
///	ButtonComponent3D.cs
///	Clickable 3D button that swaps its texture on press and reports the clicked button
/// </summary>

[RequireComponent (typeof(TextureComponent3D))]
public class ButtonComponent3D : MonoBehaviour 
{

	TextureComponent3D	_textureComponent;
	Transform			myTransform;
	public string 		_downStateTexture;

	//Texture to shoe when button cannot be pressed
	public Texture2D	disable_texture;

	public Texture2D	texture;
	public int		renderingCamIndex;
	//Not recommended but this doesnt display Highlight state on press
	public bool stopHighlightTexture = false;
	public bool freezeOnDownState = false;
	public bool isOnState;
	public bool ignoreInput;
	public static bool getInputs = true;

	private enum State
	{
		IDLE,
		ONMOUSEOVER,
		ONMOUSEEXIT,
		ONMOUSEDOWN
	}

	public enum ButtonType
	{
		NORMAL,
		RADIO,
		DISABLED
	}

	public string buttonName;
	public ButtonType btnType;
	
	bool isRadioBtnOn=false;
	State currentState;
	private ButtonType curButtonType;

	void Awake () 
	{
		_textureComponent = gameObject.GetComponent<TextureComponent3D> ();
	}

	void Start () 
	{
		// A non-empty path replaces the inspector-assigned down-state texture with the resource
		// loaded from that path.
		if(_downStateTexture != string.Empty)
		{
			texture = (Texture2D)Resources.Load(_downStateTexture);
		}
		
		// isOnState shows the down-state texture from the first frame, before any click.
		if(isOnState)
		{
			_textureComponent.ChangeTemporaryTexture (texture);
		}

	} 
	
	void Update () 
	{

	}
	
	public bool IsRadioBtnOn()
	{
		return isRadioBtnOn;
	}

	public void SetDownStateTexture()
	{
		// With no down-state texture loaded, the current texture is left as it is.
		if(texture && _textureComponent != null)
		{
			_textureComponent.ChangeTemporaryTexture (texture);
		}
	}

	public void SetDownStateTexture(string path)
	{
		if(path != string.Empty)
		{
			texture = (Texture2D)Resources.Load(path);
		}
	}
	public void SetDownStateTexture(Texture2D tex)
	{
		texture = tex;
	}

	/// <summary>
	/// The click is handed over through static GameManager fields, so each click overwrites the
	/// previous one.
	/// </summary>
	public void ButtonClicked(string _name, Transform clickedTransform)
	{
		GameManager.clickedButton = _name;
		GameManager.clickedBtnTransform = clickedTransform;
	}
	/// <summary>
	/// Besides hiding the highlight, stopHighlightTexture also stops OnGUI from reporting the click
	/// on release.
	/// </summary>
	public void StopDisplayingDownStateTexture(bool isneedtoStopDisplay)
	{
		stopHighlightTexture = isneedtoStopDisplay;
	}

	void OnGUI() {

		//Force to return buttons from IG when promocodepanel is visible
		if (Server.instance.isPromoCodePanelVisible)
		{
			return;
		}

		// Objects with a Renderer take no input while that renderer is not visible to any camera.
		if(GetComponent<Renderer>() != null)
		{
			if(!GetComponent<Renderer>().isVisible)
			{
				return;
			}
		}

		if (Event.current.type == EventType.MouseDown && !ignoreInput)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// Zero or below keeps Camera.main; a positive index picks from Camera.allCameras, e.g.
			// 1 selects the second entry.
			if(renderingCamIndex > 0)
			{
				ray = Camera.allCameras[renderingCamIndex].ScreenPointToRay(Input.mousePosition);
			}
			RaycastHit hitInfo;
			Physics.Raycast (ray, out hitInfo, 1000);
			
			// On a miss hitInfo.transform stays null, so this check also covers rays that hit
			// nothing.
			if (hitInfo.transform != null && hitInfo.transform.gameObject.Equals(gameObject))
			{
				if(currentState != State.ONMOUSEDOWN)
				{
					if(!stopHighlightTexture && texture != null)
					{
						// Radio buttons keep their texture on press; it changes only when the
						// release toggles them.
						if(btnType != ButtonType.RADIO)
							_textureComponent.ChangeTemporaryTexture (texture);
					}
					
					currentState = State.ONMOUSEDOWN;
				}
			}
		}
		
		// A release counts only after a press on this object has set ONMOUSEDOWN.
		if (currentState == State.ONMOUSEDOWN && (Event.current.type == EventType.MouseUp) && !ignoreInput)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if(renderingCamIndex > 0)
			{
				ray = Camera.allCameras[renderingCamIndex].ScreenPointToRay(Input.mousePosition);
			}
			RaycastHit hitInfo;
			Physics.Raycast (ray, out hitInfo, 1000);
			if (hitInfo.transform != null && hitInfo.transform.gameObject.Equals(gameObject) && !stopHighlightTexture)
			{
				if (currentState == State.ONMOUSEDOWN)
				{
					ButtonClicked(buttonName, hitInfo.transform);
					SoundHandler._instance.Play("Sounds/SFX/button_1", false, 0.9f, false);
					if(btnType == ButtonType.RADIO)
					{
						if(isRadioBtnOn)
						{
							_textureComponent.LoadOriginalTexture ();
						}
						else
						{
							_textureComponent.ChangeTemporaryTexture (texture);
						}
						isRadioBtnOn = !isRadioBtnOn;
					}
				}
			}else
			{
				// Releasing away from the object, or with stopHighlightTexture set, restores the
				// original texture and reports no click.
				_textureComponent.LoadOriginalTexture ();
			}
			
			// Leaving ONMOUSEDOWN means another press on the object is needed before the next
			// release counts.
			currentState = State.ONMOUSEEXIT;
			if(!stopHighlightTexture && !freezeOnDownState)
			{
				// Radio buttons skip this, so they keep the texture their toggle chose.
				if(btnType == ButtonType.NORMAL)
					_textureComponent.LoadOriginalTexture ();
			}
		}
		
	}

	/// <summary>
	/// DISABLED turns off the BoxCollider so raycasts miss the button, and NORMAL turns it back on.
	/// RADIO only records the type. OnGUI reads btnType, not this recorded value.
	/// </summary>
	public void SetButtonState(ButtonType type, bool changeTex = true)
	{

		//type = 0 , Normal : type = 1 -> Radio 

		if(type == ButtonType.DISABLED)
		{
			if(changeTex)
				_textureComponent.SetMainTexture(disable_texture);
			
			transform.GetComponent<BoxCollider>().enabled = false;
		}
		else if (type == ButtonType.NORMAL)
		{
			if(changeTex)
				_textureComponent.SetMainTexture(_textureComponent.texture);
			
			transform.GetComponent<BoxCollider>().enabled = true;
		}

		curButtonType = type;

	}

	public ButtonType GetButtonState()
	{
		return curButtonType;
	}

	/// <summary>
	/// Sets the radio state without reporting a click, so the next click toggles from this value.
	/// </summary>
	public void EnableRadioBtn(bool flag)
	{
		if(flag)
		{
			_textureComponent.ChangeTemporaryTexture (texture);
		}
		else
		{
			_textureComponent.LoadOriginalTexture ();
		}
		isRadioBtnOn = flag;
	}

}
