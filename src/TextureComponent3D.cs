/*
 * Assigns a texture to a renderer's material, optionally crops it to a pixel rectangle, and fits
 * the object's position and scale to the screen relative to a target resolution from
 * GlobalVariables. Awake sets the texture, by Resources name when _texture is non-empty, and runs
 * the screen conversion if doCalculationOnAwake is set; otherwise Start runs it after cropping.
 * Temporary textures can replace the main one, and tempTextureLoaded lets LoadOriginalTexture and
 * OnEnable put it back, while OnDisable clears the material's texture.
 */
using System;
using UnityEngine;

public class TextureComponent3D : MonoBehaviour
{
	public Texture2D texture;
	public float mainTexWidth;
	public float mainTexHeight;
	public Rect texCoords;
	private bool tempTextureLoaded;
	public string _texture = string.Empty;
	private bool isTextureChanged;
	public bool effectScaleWRTScreenCoords;
	public int renderingCamIndex;
	public bool effectPositionWRTScreenCoords;
	public bool circularAspectRatio;
	public bool doCalculationOnAwake;
	public Vector3 viewportToWorldCoords;
	public bool isViewportCoordsEntered;
	private void Awake()
	{
		if (this.doCalculationOnAwake)
		{
			this.ConvertScreenCoords();
		}
		if (this._texture != string.Empty)
		{
			this.texture = (Texture2D)Resources.Load(this._texture);
			base.GetComponent<Renderer>().material.mainTexture = this.texture;
		}
		else if (this.texture != null)
		{
			base.GetComponent<Renderer>().material.mainTexture = this.texture;
		}
	}
	private void Start()
	{
		if (this.mainTexWidth != 0f && this.mainTexHeight != 0f)
		{
			// Turns the pixel rectangle into UV fractions, e.g. (256,0,256,128) on a 1024x512
			// texture gives offset (0.25,0) and scale (0.25,0.25).
			this.texCoords.x /= this.mainTexWidth;
			this.texCoords.y /= this.mainTexHeight;
			this.texCoords.width /= this.mainTexWidth;
			this.texCoords.height /= this.mainTexHeight;
			base.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(this.texCoords.x, this.texCoords.y);
			base.GetComponent<Renderer>().material.mainTextureScale = new Vector2(this.texCoords.width, this.texCoords.height);
		}
		if (!this.doCalculationOnAwake)
		{
			this.ConvertScreenCoords();
		}
	}
	private void Update()
	{
	}
	public bool IsOnPlane(Rect planeRect, Vector2 point)
	{
		// Both rectangle and point are truncated to whole numbers. The vertical test takes
		// planeRect.y as the top edge with the rectangle extending downward, and points on any
		// edge count as outside.
		planeRect = new Rect((float)((int)planeRect.x), (float)((int)planeRect.y), (float)((int)planeRect.width), (float)((int)planeRect.height));
		point = new Vector2((float)((int)point.x), (float)((int)point.y));
		return point.x > planeRect.x && point.x < planeRect.x + planeRect.width && point.y < planeRect.y && point.y > planeRect.y - planeRect.height;
	}
	public void ChangeTemporaryTexture(string _name)
	{
		// Loads only for a non-empty name differing ignoring case, or into an empty slot.
		if (_name != string.Empty && (base.GetComponent<Renderer>().material.mainTexture == null || base.GetComponent<Renderer>().material.mainTexture.name.ToLower() != _name.ToLower()))
		{
			base.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load(_name);
			// Flags the texture as temporary so LoadOriginalTexture will restore the stored one.
			this.tempTextureLoaded = true;
		}
	}
	public void ChangeTemporaryTexture(Texture2D _name)
	{
		base.GetComponent<Renderer>().material.mainTexture = _name;
		this.tempTextureLoaded = true;
	}
	private void OnDisable()
	{
		if (this.texture)
		{
			base.GetComponent<Renderer>().material.mainTexture = null;
		}
	}
	private void OnEnable()
	{
		if (this.texture)
		{
			this.LoadOriginalTexture();
		}
	}
	public void LoadOriginalTexture()
	{
		// Restores only when a stored texture exists and the slot is empty or temporary, then
		// clears the flag.
		if (this.texture != null && (base.GetComponent<Renderer>().material.mainTexture == null || this.tempTextureLoaded))
		{
			base.GetComponent<Renderer>().material.mainTexture = this.texture;
			this.tempTextureLoaded = false;
		}
	}
	public void SetMainTexture(Texture2D texture)
	{
		this.isTextureChanged = true;
		// The stored texture is replaced too, so later restores bring back this one.
		this.texture = texture;
		base.GetComponent<Renderer>().material.mainTexture = texture;
	}
	private void SetClipRect()
	{
	}
	private void ConvertScreenCoords()
	{
		if (this.isViewportCoordsEntered)
		{
			// Viewport x and y are kept, and z becomes a distance from the rendering camera; e.g.
			// a camera at z -10 and an entered z of 0 give a distance of 10.
			Vector3 viewportCoords = this.viewportToWorldCoords;
			if (Camera.allCameras[this.renderingCamIndex].transform.position.z < 0f)
			{
				viewportCoords.z = this.viewportToWorldCoords.z - Camera.allCameras[this.renderingCamIndex].transform.position.z;
			}
			else
			{
				viewportCoords.z = Camera.allCameras[this.renderingCamIndex].transform.position.z - this.viewportToWorldCoords.z;
			}
			viewportCoords = Camera.allCameras[this.renderingCamIndex].ViewportToWorldPoint(viewportCoords);
			base.transform.position = viewportCoords;
		}
		// localPosition and localScale are read as target-resolution pixels and scaled by these
		// ratios into real screen pixels.
		float scaleX = (float)Screen.width / GlobalVariables.TARGET_WIDTH;
		float scaleY = (float)Screen.height / GlobalVariables.TARGET_HEIGHT;
		Rect modifiedRect;
		if (this.circularAspectRatio)
		{
			// One multiplier for both axes keeps the rectangle's width-to-height ratio on any
			// screen.
			float num = this.CalculateCommonMultiplier();
			modifiedRect = new Rect(base.transform.localPosition.x * scaleX, base.transform.localPosition.y * scaleY, base.transform.localScale.x * num, base.transform.localScale.y * num);
		}
		else
		{
			modifiedRect = new Rect(base.transform.localPosition.x * scaleX, base.transform.localPosition.y * scaleY, base.transform.localScale.x * scaleX, base.transform.localScale.y * scaleY);
		}
		if (this.effectScaleWRTScreenCoords)
		{
			// The GUI-style top y is flipped to screen space, and the world distance between two
			// opposite corners becomes the new scale; the local z is the depth passed to
			// ScreenToWorldPoint.
			Vector3 vector = new Vector3(modifiedRect.x, (float)Screen.height - modifiedRect.y - modifiedRect.height, base.transform.localPosition.z);
			Vector3 vector2 = new Vector3(vector.x + modifiedRect.width, vector.y + modifiedRect.height, base.transform.localPosition.z);
			vector = Camera.allCameras[this.renderingCamIndex].ScreenToWorldPoint(vector);
			vector2 = Camera.allCameras[this.renderingCamIndex].ScreenToWorldPoint(vector2);
			base.transform.localScale = new Vector3(Mathf.Abs(vector2.x - vector.x), Mathf.Abs(vector2.y - vector.y), base.transform.localScale.z);
		}
		if (this.effectPositionWRTScreenCoords)
		{
			modifiedRect.y = (float)Screen.height - modifiedRect.y - modifiedRect.height;
			// The Vector2 centre converts with z of 0, so only the resulting x and y are used and
			// the object's own z is kept.
			Vector3 vector3 = Camera.allCameras[this.renderingCamIndex].ScreenToWorldPoint(modifiedRect.center);
			base.transform.position = new Vector3(vector3.x, vector3.y, base.transform.position.z);
		}
	}
	public void SetScreenPosition(Vector2 size)
	{
		float scaleX = (float)Screen.width / GlobalVariables.TARGET_WIDTH;
		float scaleY = (float)Screen.height / GlobalVariables.TARGET_HEIGHT;
		// Works like the position branch of ConvertScreenCoords but takes the size in target
		// pixels from the caller instead of localScale.
		Rect screenRect = new Rect(base.transform.localPosition.x * scaleX, base.transform.localPosition.y * scaleY, size.x * scaleX, size.y * scaleY);
		screenRect.y = (float)Screen.height - screenRect.y - screenRect.height;
		Vector3 vector = Camera.allCameras[this.renderingCamIndex].ScreenToWorldPoint(screenRect.center);
		base.transform.position = new Vector3(vector.x, vector.y, base.transform.position.z);
	}
	private float CalculateCommonMultiplier()
	{
		int width = Screen.width;
		int height = Screen.height;
		int num = 768;
		int num2 = 1024;
		float num3 = (float)num / (float)num2;
		float num4 = (float)width / (float)height;
		float num5 = 1f;
		// Compares the screen aspect with 768/1024 (0.75). Wider screens scale by height/1024, and
		// narrower or equal ones by width/768; e.g. 1920x1080 (1.78) gives about 1.05.
		if (num4 > num3)
		{
			num5 = (float)height / (float)num2;
			return num5;
		}
		if (num4 < num3)
		{
			num5 = (float)width / (float)num;
			return num5;
		}
		num5 = (float)width / (float)num;
		return num5;
	}
}
