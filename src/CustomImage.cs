/*
 * Draws a Texture2D through Unity's immediate-mode GUI into a screen-space rectangle whose
 * position and size come from a 768x1024 reference layout. An Init overload sets the texture,
 * `_drawArea`, `originalRect` and `initialRectAccToRes`. Setters then move, resize, tint, rotate
 * or clip the image by changing fields and flags. `DrawGUI`, called during an OnGUI pass, reads
 * that state on Repaint events. Coordinates passed without the screen-coordinates flag are scaled
 * per axis by the screen size over the reference size.
 */
using System;
using UnityEngine;

public class CustomImage
{
	public Texture2D _actualTexture;
	public Texture2D _prevTexture;

	Color _color;

	public Rect _drawArea;
	/// <summary>
	/// Reference size for every conversion `Screen.width * (value / ORIGINAL_WIDTH)`. For example,
	/// x = 384 on a 1536-pixel-wide screen becomes 1536 * 0.5 = 768. Being float, it also makes int
	/// texture sizes divide as floats.
	/// </summary>
	float ORIGINAL_WIDTH = 768;
	float ORIGINAL_HEIGHT = 1024;

	float _angle = 0;

	public int id ;

	/// <summary>
	/// Pivot handed to `RotateAroundPivot`. It is set by `SetRotate`, or recomputed from
	/// `_drawArea` each frame when `_rotateAroundCenter` is true.
	/// </summary>
	Vector2 _rotationPoint;
	/// <summary>
	/// Only `SetPosition` checks this; `SetSize` and `SetDrawRect` still change the rectangle when
	/// it is false.
	/// </summary>
	public  bool _isMovable = true;
	bool _isVisible = true;
	bool _isColored = false;
	bool _isClipped = false;
	bool _rotateAroundCenter = false;


	public Rect _clipAreaRect;
	public Rect originalRect; //this stores rect acc to 768*1024 resolution
	public Rect initialRectAccToRes; //This store initial(this cannot be altered once assigned ) rect acc to res

	/// <summary>
	/// Written by `DrawGUI(Rect)` and read by `ClipImage` only when its `isTexCoordsEntered` is
	/// true.
	/// </summary>
	Rect texCord;

	public CustomImage ()
	{
	
	}

    public void Init(string path,bool isAccordingToAspectRatio = false)
    {
        _actualTexture = (Texture2D)Resources.Load(path);

		_angle = 0;
		_drawArea.x = 0;
		_drawArea.y = 0;

		// A failed load is logged and leaves the size at zero.
		if (!_actualTexture) {
			Debug.Log ("Failed to load texture");
		}
		else if (isAccordingToAspectRatio)
		{
			// Aspect mode scales both sides by one factor, keeping the texture's pixel
			// proportions. On a 1920x1080 screen the factor is 1080/1024, about 1.055, so a
			// 200x100 texture becomes about 211x105.
			var  mult = CalculateCommonMultiplier();
			_drawArea.width = _actualTexture.width * mult;
			_drawArea.height = _actualTexture.height * mult;
		} 
		else
		{
			// Per-axis stretch: a 384-wide texture on a 1536-wide screen gets width 1536 * (384 /
			// 768) = 768. Height scales independently, so proportions change when the screen shape
			// differs from 768x1024.
			_drawArea.width = Screen.width * (_actualTexture.width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (_actualTexture.height / ORIGINAL_HEIGHT);
		}
		


		originalRect = _drawArea;
		initialRectAccToRes = _drawArea;
    }

	public void Init(Texture2D texture, bool isAccordingToAspectRatio = false)
	{
		_actualTexture = texture;

		_angle = 0;
		_drawArea.x = 0;
		_drawArea.y = 0;

		if (!_actualTexture) {
			Debug.Log ("Failed to load texture");
		}
		else if (isAccordingToAspectRatio)
		{
			var  mult = CalculateCommonMultiplier();
			_drawArea.width = _actualTexture.width * mult;
			_drawArea.height = _actualTexture.height * mult;
		} 
		else
		{
			_drawArea.width = Screen.width * (_actualTexture.width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (_actualTexture.height / ORIGINAL_HEIGHT);
		}



		originalRect = _drawArea;
		initialRectAccToRes = _drawArea;
	}

    public void Init(Rect rectangle,string path,bool isAccordingToAspectRatio = false)
    {
        // `originalRect` keeps the rectangle in reference units, while `_drawArea` receives the
        // screen-space version. In aspect mode only width and height use the common factor; x and
        // y are still scaled per axis.
        originalRect = rectangle;

        _drawArea.x = Screen.width * (rectangle.x / ORIGINAL_WIDTH);
        _drawArea.y = Screen.height * (rectangle.y / ORIGINAL_HEIGHT);

		if (isAccordingToAspectRatio)
		{
			var  mult = CalculateCommonMultiplier();
			_drawArea.width = rectangle.width * mult;
			_drawArea.height = rectangle.height * mult;
		} 
		else
		{
			_drawArea.width = Screen.width * (rectangle.width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (rectangle.height / ORIGINAL_HEIGHT);
		}



        // The size here comes from `rectangle`, not the texture, so a failed load still leaves a
        // usable `_drawArea`.
        _actualTexture = (Texture2D)Resources.Load(path);
		_angle = 0;

		if (!_actualTexture) {
			Debug.Log ("Failed to load texture");
		}
		initialRectAccToRes = _drawArea;
    }

    public void Init(float x, float y,string path,bool isAccordingToAspectRatio = false)
    {
        _actualTexture = (Texture2D)Resources.Load(path);

        _drawArea.x = Screen.width * (x / ORIGINAL_WIDTH);
        _drawArea.y = Screen.height * (y / ORIGINAL_HEIGHT);

		if (_actualTexture == null) {
			Debug.Log ("Failed to load texture");
		}
		else if (isAccordingToAspectRatio)
		{
			var  mult = CalculateCommonMultiplier();
			_drawArea.width = _actualTexture.width * mult;
			_drawArea.height = _actualTexture.height * mult;
		} 
		else
		{
			_drawArea.width = Screen.width * (_actualTexture.width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (_actualTexture.height / ORIGINAL_HEIGHT);
		}



		_angle = 0;

		// This `originalRect` holds reference-space x and y but screen-space width and height.
		originalRect = new Rect (x, y, _drawArea.width, _drawArea.height);
		initialRectAccToRes = _drawArea;
    }

	public void Init(Texture2D texture,Rect rectangle,bool isAccordingToAspectRatio = false)
	{
		originalRect = rectangle;

		_drawArea.x = Screen.width * (rectangle.x / ORIGINAL_WIDTH);
		_drawArea.y = Screen.height * (rectangle.y / ORIGINAL_HEIGHT);

		if (isAccordingToAspectRatio)
		{
			var  mult = CalculateCommonMultiplier();
			_drawArea.width = rectangle.width*mult;
			_drawArea.height = rectangle.height*mult;
		} 
		else
		{
			_drawArea.width = Screen.width * (rectangle.width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (rectangle.height / ORIGINAL_HEIGHT);
		}



		_actualTexture = texture;
		_angle = 0;


		if (_actualTexture == null) {
			Debug.Log ("Failed to load texture:");
		}
		initialRectAccToRes = _drawArea;
	}
		
	/// <summary>
	/// `name` is used only in the failure log message.
	/// </summary>
	public void Init(Texture2D texture,Rect rectangle, string name,bool isAccordingToAspectRatio = false)
	{
		originalRect = rectangle;

		_drawArea.x = Screen.width * (rectangle.x / ORIGINAL_WIDTH);
		_drawArea.y = Screen.height * (rectangle.y / ORIGINAL_HEIGHT);

		if (isAccordingToAspectRatio)
		{
			var  mult = CalculateCommonMultiplier();
			_drawArea.width = rectangle.width*mult;
			_drawArea.height = rectangle.height*mult;
		} 
		else
		{
			_drawArea.width = Screen.width * (rectangle.width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (rectangle.height / ORIGINAL_HEIGHT);
		}




		_actualTexture = texture;
		_angle = 0;


		if (_actualTexture == null) {
			Debug.Log ("Failed to load texture:" + name);
		}
		initialRectAccToRes = _drawArea;
	}

	public void DrawGUI()
	{
		// OnGUI also runs for layout and input events. Those pass through without touching
		// `GUI.matrix` or `GUI.color`.
		if (Event.current.type.Equals (EventType.Repaint) && _isVisible) {
			// The matrix is saved so the rotation added by `RotateAroundPivot` is undone at the
			// end. Without this, it would carry into GUI drawing after this image.
			Matrix4x4 matrix = GUI.matrix;
			// A centre pivot is recomputed each frame from the current draw area, so it follows
			// SetPosition and SetSize; otherwise the pivot is the one SetRotate gave.
			if (_rotateAroundCenter) {
				_rotationPoint.x = _drawArea.x + _drawArea.width / 2;
				_rotationPoint.y = _drawArea.y + _drawArea.height / 2;
			}
			GUIUtility.RotateAroundPivot (_angle, _rotationPoint);
			try{

				if (_isColored) {

					GUI.color = _color;

				}
				if (_isClipped) {
					ClipImage (_clipAreaRect);
				} else if (_actualTexture != null) {
					GUI.DrawTexture (_drawArea, _actualTexture);
					// Only this unclipped path records `_prevTexture`; clipped draws leave it
					// unchanged.
					_prevTexture = _actualTexture;
				}
			}catch (Exception i){
				Debug.LogError(i.StackTrace);
			}

			// The colour is reset to white rather than to the value `GUI.color` held before the
			// tint.
			GUI.color = Color.white;
			GUI.matrix = matrix;
		}

	}

	/// <summary>
	/// `texCords` is in 0–1 texture space. This overload applies no rotation.
	/// </summary>
	public void DrawGUI(Rect texCords)
	{
		texCord = texCords;
		if (Event.current.type.Equals (EventType.Repaint) && _isVisible) {

			if (_isColored) {
				GUI.color = _color;
			}
			if (_isClipped) {
				ClipImage (_clipAreaRect, true);

			} else if (_actualTexture != null) {
				GUI.DrawTextureWithTexCoords (_drawArea, _actualTexture, texCord);

			}

			GUI.color = Color.white;
		}
	}

	/// <summary>
	/// This will rotate object along given location in given angle
	/// </summary>
	/// <param name="angle"> -360 to 360 </param>
	public void SetRotate(Vector2 position, float angle, bool isAccordingScreenCoords = false)
	{
		if (!isAccordingScreenCoords) {
			position.x = Screen.width * (position.x / ORIGINAL_WIDTH);
			position.y = Screen.height * (position.y / ORIGINAL_HEIGHT);
		}

		// Only exactly 360 becomes 0; values such as -360 or 720 are stored unchanged.
		if (angle == 360) {
			angle = 0;
		}

		_angle = angle;
		_rotationPoint = position;
	}

	public float GetRotationAngle()
	{
		return _angle;
	}

	//this will set object to rotate around its own center i.e its rectangle center
	public void SetRotationAngle(float angle)
	{
		// Nothing in this class clears this flag. After this call, a pivot later given to
		// `SetRotate` is replaced by the rectangle centre at draw time.
		_rotateAroundCenter = true;

		if (angle == 360) {
			angle = 0;
		}

		_angle = angle;
	}



	public bool Contains(float mouseX, float mouseY)
	{
		// The test uses the unrotated `_drawArea`, so a rotated image is hit-tested at its
		// unrotated position.
		if (_drawArea.Contains (new Vector2 (mouseX, mouseY))) {
			return true;
		}

		return false;
	}

	public void SetClipArea(Rect clipArea, bool isAccordingScreenCoords = false)
	{
		// The flag stays set until `RemoveClipArea`. The clip rectangle is stored in screen space.
		_isClipped = true;

		if (!isAccordingScreenCoords) {
			_clipAreaRect.x = Screen.width * (clipArea.x / ORIGINAL_WIDTH);
			_clipAreaRect.y = Screen.height * (clipArea.y / ORIGINAL_HEIGHT);

			_clipAreaRect.width = Screen.width * (clipArea.width / ORIGINAL_WIDTH);
			_clipAreaRect.height = Screen.height * (clipArea.height / ORIGINAL_HEIGHT);
		} else {
			_clipAreaRect = clipArea;
		}


	}

	/// <summary>
	/// Intersects `_drawArea` with the clip rectangle, draws only the overlap, and maps it to
	/// texture coordinates. Example: draw x 0–200, clip x 50–150 gives screen x 50–150, width
	/// fraction 0.5, `tcX` 0.25, so texture x 0.25–0.75 is shown.
	/// </summary>
	private void ClipImage(Rect clipAreaRect,bool isTexCoordsEntered = false)
	{
		//first check if the area has any img in it
		if (_drawArea.x + _drawArea.width > clipAreaRect.x && _drawArea.y + _drawArea.height > clipAreaRect.y
			&& _drawArea.x < clipAreaRect.x + clipAreaRect.width && _drawArea.y < clipAreaRect.y + clipAreaRect.height)
		{
			float newX = _drawArea.x;
			float newY = _drawArea.y;
			float newEndX = _drawArea.x + _drawArea.width;
			float newEndY = _drawArea.y + _drawArea.height;

			//need to clip the img from its x and y coordinates
			float newWidth, newHeight;
			float tcX=0, tcY=0; 

			if (newX < clipAreaRect.x)
			{
				newX = clipAreaRect.x;
			}

			if (newY < clipAreaRect.y)
			{
				newY = clipAreaRect.y;
			}

			if (newEndX > clipAreaRect.x + clipAreaRect.width)
			{
				newEndX = clipAreaRect.x + clipAreaRect.width;
			}

			if (newEndY > clipAreaRect.y + clipAreaRect.height)
			{
				newEndY = clipAreaRect.y + clipAreaRect.height;
			}

			//now convert those values to texture coords
			newWidth = (newEndX - newX)/ _drawArea.width;
			newHeight = (newEndY - newY) / _drawArea.height;

			//now calculate the tex coordinates
			tcX = 0;
			tcY = 0;
			if (_drawArea.x < clipAreaRect.x)
				tcX = (clipAreaRect.x - _drawArea.x)/_drawArea.width;

			// GUI y grows downward but texture y grows upward. Cutting the bottom of the image
			// therefore moves `tcY` up. Example: draw y 0–100, clip y 0–60 gives `newHeight` 0.6
			// and `tcY` 0.4, showing texture y 0.4–1.0, the top 60%.
			if ((_drawArea.y + _drawArea.height) > (clipAreaRect.y + clipAreaRect.height)) {
				tcY = 1 - newHeight;
			}

			if (isTexCoordsEntered)
			{
				// Combines the clip result with the stored texture coordinates by taking the
				// larger origin and the smaller size of each pair.
				if (texCord.x > tcX)
					tcX = texCord.x;
				if (texCord.y > tcY)
					tcY = texCord.y;
				if (texCord.width < newWidth)
					newWidth = texCord.width;
				if (texCord.height < newHeight)
					newHeight = texCord.height;
			}


			GUI.DrawTextureWithTexCoords(new Rect(newX, newY, newEndX - newX, newEndY - newY), _actualTexture, new Rect(tcX, tcY, newWidth, newHeight));
		}


	}

	public void RemoveClipArea()
	{
		_isClipped = false;
	}

	public Texture2D GetTexture()
	{
		return _actualTexture;
	}

	public void SetAlpha(float alphaValue)
	{
		// The tint starts from whatever `GUI.color` is at call time. Any red, green and blue set
		// earlier by `SetColor` is replaced by it.
		_color = GUI.color;
		_color.a = alphaValue;
		_isColored = true;
	}

	public float GetAlpha()
	{
		return _color.a;
	}

	public float GetAngle()
	{
		return _angle;
	}

	public void SetVisible(bool isVisible)
	{
		_isVisible = isVisible;
	}

	public bool IsVisible()
	{
		return _isVisible;
	}

	public void SetColor(float r,float g,float b,float a)
	{
		// Copying `GUI.color` and then overwriting all four channels leaves `_color` equal to the
		// arguments.
		_color = GUI.color;
		_color.r = r;
		_color.g = g;
		_color.b = b;
		_color.a = a;
		_isColored = true;
	}

	public void SetColor(Color colour)
	{
		_color = GUI.color;
		_color.r = colour.r;
		_color.g = colour.g;
		_color.b = colour.b;
		_color.a = colour.a;
		_isColored = true;
	}

	public void RemoveColor()
	{
		// `_color` is kept, so `GetAlpha` still returns the last alpha set.
		_isColored = false;
	}

	public void SetTexture(string path)
	{
		// `_drawArea` is not recomputed, so the new texture is stretched into the old rectangle.
		_actualTexture = (Texture2D)Resources.Load (path);
	}

	public void SetSize(float width,float height, bool isAccordingScreenCoords = false)
	{
		if (!isAccordingScreenCoords) {
			_drawArea.width = Screen.width * (width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (height / ORIGINAL_HEIGHT);
		} else {
			_drawArea.width = width;
			_drawArea.height = height;
		}

	}

	public void SetPosition(float x,float y, bool isAccordingScreenCoords = false)
	{
		if (_isMovable) {
			if (!isAccordingScreenCoords) {
				_drawArea.x = Screen.width * (x / ORIGINAL_WIDTH);
				_drawArea.y = Screen.height * (y / ORIGINAL_HEIGHT);
			} else {
				_drawArea.x = x;
				_drawArea.y = y;
			}

		}
	}

	public void SetDrawRect(Rect drawArea, bool isAccordingScreenCoords = false)
	{
		if (!isAccordingScreenCoords) {
			_drawArea.x = Screen.width * (drawArea.x / ORIGINAL_WIDTH);
			_drawArea.y = Screen.height * (drawArea.y / ORIGINAL_HEIGHT);
			_drawArea.width = Screen.width * (drawArea.width / ORIGINAL_WIDTH);
			_drawArea.height = Screen.height * (drawArea.height / ORIGINAL_HEIGHT);
		} else {
			_drawArea = drawArea;
		}
	}

	public Rect GetDrawRect()
	{
		return _drawArea;
	}

	public Vector2 GetPos()
	{
		return new  Vector2(_drawArea.x,_drawArea.y);
	}

	/// <summary>
	/// Returns the smaller of the two axis scales, so the whole 768x1024 reference fits on screen.
	/// A wider screen is limited by height, a narrower one by width. Example: 1080x1920 has aspect
	/// 0.5625 &lt; 0.75, giving 1080/768 = 1.40625.
	/// </summary>
	float CalculateCommonMultiplier ()
	{
		int width = Screen.width; //Current Resolution width
		int height = Screen.height; //current res height
		float aspectRatio = (float)(ORIGINAL_WIDTH)/(float)(ORIGINAL_HEIGHT);//original img res
		float currentAspectRatio = ((float)width)/((float)height);//current resolution aspect ratio;
		float commonMult = 1;
		if(currentAspectRatio > aspectRatio)
		{
			commonMult = ((float)height)/ORIGINAL_HEIGHT;

			return commonMult;
		}
		if(currentAspectRatio < aspectRatio)
		{
			commonMult =((float)width)/ORIGINAL_WIDTH;
			return commonMult;
		}

		// With equal aspect ratios both axis scales are the same, so either one serves.
		// `ORIGINAL_WIDTH` being float keeps this division in floating point.
		commonMult = width / ORIGINAL_WIDTH;
		return commonMult;
	}
}
