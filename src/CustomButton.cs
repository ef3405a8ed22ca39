/*
 * Draws an immediate-mode GUI button whose rect is given in a 768 by 1024 layout and scaled to the
 * current screen, and calls one registered callback when it is clicked. Init scales the rect and
 * stores it as the layout rect. For the slide model, Init then moves the button to an off-screen
 * source chosen by the slide mode. updateButton runs each frame: it grows a zooming button around
 * its centre and snaps it back every half second, and eases a sliding button toward its
 * destination. DrawButton has to run from OnGUI to draw the button and report clicks.
 */
using UnityEngine;


public delegate void CallbackMethod();
/// <summary>
///	CustomButton.cs
///	On-screen GUI button scaled from the 768 x 1024 layout, with optional slide and zoom animation
/// </summary>

public class CustomButton
{
	public enum ButtonStates
	{
		CLICK
	}
	
	public const float ORIGINAL_WIDTH = 768f;
	public const float ORIGINAL_HEIGHT = 1024f;

	private CallbackMethod callBack;
	public int	touchIndex = -1;
	private Matrix4x4	textureMatrix;
	/// <summary>
	/// Current screen-space rect, moved by zoom and slide; _initialButtonRect keeps the scaled
	/// layout rect to return to.
	/// </summary>
	public Rect _buttonRect;
	private Rect 		_initialButtonRect;
	private string 		_label;
	/// <summary>
	/// _initialBtnStyle is a separate copy, so hiding the hover background in _btnStyle can later
	/// be undone from it.
	/// </summary>
	private GUIStyle 	_btnStyle, _initialBtnStyle;
	bool				_isVisible = true;
	
	private ButtonType 	_btnModel;

	private Vector2 		_source;
	private Vector2 		_destination;
	private SlideMode		_slidemode;
	
	public Rect 		_storeRect;

	private float 		_angle;
	private Vector2 	_rotationPoint;
	private bool 		_rotateAroundCenter;
	
	private bool		 							isActive = false;
	/// <summary>
	/// Seconds since the zoom last snapped back to the layout rect.
	/// </summary>
	private float total_time;
	private bool zoomIn = true;

	public enum ButtonType
	{
		FIXED_MODEL,
		SLIDE_MODEL
	}

	public enum SlideMode
	{
		//SlideIn
		SLIDE_IN_FROM_LEFT,
		SLIDE_IN_FROM_RIGHT,
		SLIDE_IN_FROM_TOP,
		SLIDE_IN_FROM_BOTTOM,
		
		//SlideOut
		SLIDE_OUT_TO_LEFT,
		SLIDE_OUT_TO_RIGHT,
		SLIDE_OUT_TO_TOP,
		SLIDE_OUT_TO_BOTTOM
	
	}



	/// <summary>
	/// 	x, y, width, height for 768 x 1024 resolution aka iPad screen resolution
	///  	accordingly calculates for all resolutions
	///  	if isAccordingToAspectRatio, width and height keep the aspect ratio
	/// </summary>

	public void Init(Rect buttonRect, string label, GUIStyle style, bool isAccordingToAspectRatio = false, ButtonType modeltype = ButtonType.FIXED_MODEL, SlideMode sm = SlideMode.SLIDE_IN_FROM_LEFT)
	{
		// Each axis is scaled on its own, e.g. x 384 on a 1536-wide screen gives 1536 * (384 /
		// 768) = 768.
		_buttonRect.x = Screen.width * (buttonRect.x / ORIGINAL_WIDTH);
		_buttonRect.y = Screen.height * (buttonRect.y / ORIGINAL_HEIGHT);
		
		// One factor scales both sides so the shape is kept, e.g. on 1080 by 1920 the factor is
		// 1080 / 768 = 1.40625, and a 100 by 100 rect becomes about 140.6 by 140.6.
		if(isAccordingToAspectRatio)
		{
			float commonMultiplier = CalculateCommonMultiplier();
			_buttonRect.width = buttonRect.width * commonMultiplier;
			_buttonRect.height = buttonRect.height * commonMultiplier;
		}
		else
		{
			_buttonRect.width  = Screen.width * (buttonRect.width / ORIGINAL_WIDTH);
			_buttonRect.height = Screen.height * (buttonRect.height / ORIGINAL_HEIGHT);
		}
		
		_label = label;
		_btnStyle = style;
		// The copy keeps later hover changes to _btnStyle out of the saved style.
		_initialBtnStyle = new GUIStyle (_btnStyle);
		_btnModel = modeltype;
		_slidemode = sm;
		//store the original button rect, the button's place on the layout
		_initialButtonRect	=	_buttonRect;
		if(modeltype == ButtonType.SLIDE_MODEL)
		{
			// Slide setup moves the rect to the slide source, after the layout rect is stored.
			setslideparams();
		}
	}

	/// <summary>
	/// This overload sets no style, so DrawButton draws nothing until UpdateButtonStyle supplies
	/// one.
	/// </summary>
	public void Init(Rect buttonRect, string label, ButtonType modeltype = ButtonType.FIXED_MODEL, SlideMode sm = SlideMode.SLIDE_IN_FROM_LEFT)
	{
		_buttonRect.x = Screen.width * (buttonRect.x / ORIGINAL_WIDTH);
		_buttonRect.y = Screen.height * (buttonRect.y / ORIGINAL_HEIGHT);
		
		_buttonRect.width  = Screen.width * (buttonRect.width / ORIGINAL_WIDTH);
		_buttonRect.height = Screen.height * (buttonRect.height / ORIGINAL_HEIGHT);
		
		_label = label;
		_btnStyle = null;
		_btnModel = modeltype;
		_slidemode = sm;
		//store the original button rect
		_initialButtonRect	=	_buttonRect;
		if(modeltype == ButtonType.SLIDE_MODEL)
		{
			setslideparams();
		}
	}


	/// <summary>
	/// Slide points are recomputed from the current rect, so a slide-out set after a finished
	/// slide-in starts where the button now sits.
	/// </summary>
	public void setSlideMode(SlideMode sm)
	{
		_slidemode = sm;
		setslideparams();
	}

	public SlideMode getslidestate()
	{
		return _slidemode;
	}

	public void UpdateButtonStyle(GUIStyle newStyle)
	{
		_btnStyle = newStyle;
		_initialBtnStyle = new GUIStyle (_btnStyle);
	}

	public void updateButton()
	{
		if (isActive)
		{
			total_time += Time.deltaTime;
			// Growth per frame is deltaTime times the layout size, so in the 0.5 seconds before
			// the snap-back the button grows by about half its size on each axis.
			float val_width = Time.deltaTime * _initialButtonRect.width;
			float val_height = Time.deltaTime * _initialButtonRect.height;
			if (zoomIn)
			{
				// Shifting by half the growth keeps the button's centre in place while it grows.
				_buttonRect.x -= val_width/2;
				_buttonRect.y -= val_height/2;
				_buttonRect.width = _buttonRect.width + val_width;
				_buttonRect.height = _buttonRect.height + val_height;
				if (total_time >= 0.5f)
				{
					total_time = 0.0f;
					_buttonRect = _initialButtonRect;
				}
			}
		}
		switch (_btnModel) 
		{
			case ButtonType.FIXED_MODEL:
				break;
		
			case ButtonType.SLIDE_MODEL:
				Vector2 pos = getposition ();
				// Movement stops once the button is within 1 pixel of the destination.
				if ((_destination - pos).sqrMagnitude > 1f)
				{			
					Vector2 direction = _destination - pos;
					// Each frame covers a deltaTime fraction of the remaining gap, so the slide
					// slows near the end, e.g. a 300 pixel gap at 60 frames per second moves 5
					// pixels.
					pos += direction * Time.deltaTime;
					setposition(pos);
				}
				break;
		}
	}

	public void setposition(Vector2 pos){
		_buttonRect.x = pos.x;
		_buttonRect.y = pos.y;
	}

	public Vector2 getposition(){
		Vector2 pos = new Vector2(_buttonRect.x, _buttonRect.y);
		return pos;
	}

	public Rect GetDrawArea()
	{
		return _buttonRect;
	}

	/// <summary>
	/// _initialButtonRect is not updated here, so a zoom snap-back or IsNeedToZoomInOut(false)
	/// returns to the rect from Init.
	/// </summary>
	public void SetDrawRect(Rect drawArea, bool isAccordingScreenCoords = false)
	{
		if(!isAccordingScreenCoords)
		{
			_buttonRect.x = Screen.width * (drawArea.x / ORIGINAL_WIDTH);
			_buttonRect.y = Screen.height * (drawArea.y / ORIGINAL_HEIGHT);
			_buttonRect.width  = Screen.width * (drawArea.width / ORIGINAL_WIDTH);
			_buttonRect.height = Screen.height * (drawArea.height / ORIGINAL_HEIGHT);
		}
		else
		{
			_buttonRect = drawArea;
		}
	}

	/// <summary>
	/// The current position becomes the destination for slide-in modes and the source for slide-out
	/// modes. The off-screen point lies just past an edge: Screen.width or Screen.height for the
	/// right and bottom edges, minus the width or height for the left and top edges, so the whole
	/// button is hidden there. The rect then jumps to the source.
	/// </summary>
	private void setslideparams()
	{
		switch (_slidemode) 
		{
			case SlideMode.SLIDE_IN_FROM_BOTTOM:
				_destination  = new Vector2 (_buttonRect.x, _buttonRect.y);
				_source = new Vector2 (_buttonRect.x, Screen.height);
				break;
			
			case SlideMode.SLIDE_IN_FROM_TOP:
				_destination  = new Vector2 (_buttonRect.x, _buttonRect.y);
				_source = new Vector2 (_buttonRect.x,  -_buttonRect.height);
				break;

			case SlideMode.SLIDE_IN_FROM_RIGHT:
				_destination  = new Vector2 (_buttonRect.x,  _buttonRect.y);
				_source = new Vector2 (Screen.width, _buttonRect.y);
				break;

			case SlideMode.SLIDE_IN_FROM_LEFT:
				_destination  = new Vector2 (_buttonRect.x, _buttonRect.y);
				_source = new Vector2 (-_buttonRect.width, _buttonRect.y);
				break;

			case SlideMode.SLIDE_OUT_TO_BOTTOM:
				_source  = new Vector2 (_buttonRect.x, _buttonRect.y);
				_destination = new Vector2 (_buttonRect.x, Screen.height);
				break;

			case SlideMode.SLIDE_OUT_TO_LEFT:
				_source  = new Vector2 (_buttonRect.x, _buttonRect.y);
				_destination = new Vector2 (-_buttonRect.width, _buttonRect.y);
				break;

			case SlideMode.SLIDE_OUT_TO_TOP:
				_source  = new Vector2 (_buttonRect.x, _buttonRect.y);
				_destination = new Vector2 (_buttonRect.x, -_buttonRect.height);
				break;

			case SlideMode.SLIDE_OUT_TO_RIGHT:
				_source  = new Vector2 (_buttonRect.x, _buttonRect.y);
				_destination = new Vector2 (Screen.width, _buttonRect.y);
				break;
		}

		_buttonRect.x = _source.x;
		_buttonRect.y = _source.y;
	}

	/// <summary>
	/// GUI.Button only draws and reports clicks during OnGUI, and a hidden or style-less button
	/// does neither.
	/// </summary>
	public	void		DrawButton()
	{
		if(_isVisible && _btnStyle != null)
		{
			if(GUI.Button(_buttonRect, _label, _btnStyle))
			{
				if(callBack != null)
				{
					callBack();
				}
			}
		}
	}

	public void SetRotationAngle(float angle)
	{
		_angle = angle;
		_rotateAroundCenter = true;
	}
	
	public void IsHoverTextureVisible(bool isVisible)
	{
		// Showing takes a fresh copy of the saved style, so hiding never writes into the saved one;
		// with no style yet there is nothing to show or hide.
		if(isVisible && _initialBtnStyle != null)
		{
			_btnStyle = new GUIStyle (_initialBtnStyle);
		}
		else if(!isVisible && _btnStyle != null)
		{
			// The hover background becomes the normal one, so the mouse-over look disappears until
			// a true call restores the saved style.
			_btnStyle.hover.background = _btnStyle.normal.background;
		}
	}
	
	public void SetLabel(string label)
	{
		_label = label;
	}
	
	/// <summary>
	/// The state argument is not read, and each call replaces the previous callback.
	/// </summary>
	public void AddEventListener(ButtonStates state, CallbackMethod methodName)
	{
		callBack = methodName;
	}

	public void IsNeedToZoomInOut(bool isactive)
	{
		isActive = isactive;
		if (isActive == false)
		{
			// Turning zoom off puts back the stored rect, the button's place on the layout.
			_buttonRect = _initialButtonRect;
		}
	}

	public bool IsZomminInNOut()
	{
		return isActive;
	}
	
	public void SetVisible(bool isVisible)
	{
		_isVisible = isVisible;
	}

	
	/// <summary>
	/// Compares the screen with the 3:4 layout ratio. A wider screen scales by height and a
	/// narrower or equal one by width, so the scaled size never exceeds the layout's share of the
	/// screen. For example, 1536 by 1024 has a ratio of 1.5 and gets 1024 / 1024 = 1.
	/// </summary>
	private float CalculateCommonMultiplier()
	{
		int width = Screen.width;
		int height = Screen.height;
		float smallRatio = 3f/4f;
		float currentRatio = (float)width / (float)height;
		float commonMultiplier = 1;
		if(currentRatio > smallRatio)
		{
			commonMultiplier = height / ORIGINAL_HEIGHT ;
			return commonMultiplier;
		}
		else if(currentRatio < smallRatio)
		{
			commonMultiplier = width / ORIGINAL_WIDTH ;
			return commonMultiplier;
		}
		// At exactly 3:4, width / 768 and height / 1024 are equal, so either factor would give the
		// same result.
		commonMultiplier = width / ORIGINAL_WIDTH ;
		return commonMultiplier;
	}
}
