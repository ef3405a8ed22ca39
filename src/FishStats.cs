/*
 * Lists personal records for every fish with a non-zero catch count as prefab rows inside a
 * scrolling container, and shows a fallback message when there are none.
 * CreateAndFillPersonalRecords builds the rows and schedules SetScrollLimit. UpdateScrollPos
 * applies touch drag deltas and clamps the list against that limit. CloseScreen destroys the rows
 * before switching to the home screen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FishStats : MonoBehaviour
{
	private List<GameObject> personalRecordsList;
	private Transform scrollList;
	private GameObject lb_personal_record;
	private float scrollTopLimitY;
	private float scrollBottomLimitY;
	private Vector3 listPos;
	private TextMesh noStatsText;

	private void Awake()
	{
		lb_personal_record = Resources.Load("Prefabs/Personal_lb") as GameObject;
		scrollList = transform.FindChild("ScrollList");
		noStatsText = transform.FindChild("NoStatsText").GetComponent<TextMesh>();
		personalRecordsList = new List<GameObject>();
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CloseScreen();
		}
	}

	private void UpdateScrollPos()
	{
		// Adds this frame's drag delta, then clamps to the range from scrollTopLimitY to
		// scrollBottomLimitY. With limits 0 and 598, a position that would reach 650 is held at
		// 598.
		listPos.y += TouchLogic.scrollDeltaWorldPos.y;
		if (listPos.y < scrollTopLimitY)
		{
			listPos.y = scrollTopLimitY;
		}
		if (listPos.y > scrollBottomLimitY)
		{
			listPos.y = scrollBottomLimitY;
		}
		scrollList.localPosition = listPos;
	}

	private void CreateAndFillPersonalRecords()
	{
		// Instantiate takes this as a world position. Setting transform.parent afterwards keeps
		// that world position, so rows stack 299 units apart from y 195 upward.
		Vector3 localPosition = new Vector3(54f, 195f, 25f);
		scrollList.localPosition = Vector3.zero;
		for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
		{
			if (XMLDetails.GetInstance().fishes[i].catchCount != 0)
			{
				GameObject gameObject = Instantiate(lb_personal_record, localPosition, Quaternion.identity) as GameObject;
				gameObject.transform.FindChild("fishCount").GetComponent<TextMesh>().text = XMLDetails.GetInstance().fishes[i].catchCount.ToString();
				gameObject.transform.FindChild("maxWeight").GetComponent<TextMesh>().text = Truncate(XMLDetails.GetInstance().fishes[i].maxWeightCaught, 2).ToString();
				gameObject.transform.FindChild("totalWeight").GetComponent<TextMesh>().text = Truncate(XMLDetails.GetInstance().fishes[i].totalWeightCaught, 2).ToString();
				gameObject.transform.FindChild("fishName").GetComponent<TextMesh>().text = XMLDetails.GetInstance().fishes[i].displayName;
				gameObject.transform.FindChild("Icon").GetComponent<TextureComponent3D>().SetMainTexture((Texture2D)Resources.Load("Textures/Fishes/" + XMLDetails.GetInstance().fishes[i].name));
				localPosition.y += 299f;
				personalRecordsList.Add(gameObject);
				gameObject.transform.parent = scrollList;
			}
		}
		if (personalRecordsList.Count == 0)
		{
			noStatsText.text = "No Stats Available";
		}
		else
		{
			noStatsText.text = string.Empty;
		}
		// The scroll bound is read half a second later from the last child's local position.
		// listPos is reset so scrolling restarts from the top.
		Invoke("SetScrollLimit", 0.5f);
		listPos = Vector3.zero;
	}

	private void SetScrollLimit()
	{
		if (scrollList.childCount > 0)
		{
			// The bottom bound lies beyond the top bound by the last row's distance from the list
			// origin.
			scrollBottomLimitY = scrollTopLimitY + Mathf.Abs(scrollList.GetChild(scrollList.childCount - 1).localPosition.y);
		}
	}

	/// <summary>
	/// Truncates toward zero at the float's decimal value, for example 2.379 with 2 digits gives
	/// 2.37 and 2.35 stays 2.35.
	/// </summary>
	public float Truncate(float value, int digits)
	{
		decimal factor = (decimal)Math.Pow(10.0, (double)digits);
		double result = (double)(Math.Truncate(factor * (decimal)value) / factor);
		return (float)result;
	}

	private void DestroyRecords()
	{
		if (personalRecordsList != null && personalRecordsList.Count > 0)
		{
			for (int i = 0; i < personalRecordsList.Count; i++)
			{
				// The bool conversion of a UnityEngine.Object is false for destroyed objects, so
				// rows that are already gone are skipped.
				if ((bool)personalRecordsList[i])
				{
					UnityEngine.Object.Destroy(personalRecordsList[i]);
				}
			}
			personalRecordsList.Clear();
		}
	}

	private void CloseScreen()
	{
		DestroyRecords();
		ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
	}

	private void SetScrollCameraValues()
	{
		Vector3 position = Camera.allCameras[2].transform.position;
		position.y = 280.802f;
		Camera.allCameras[2].rect = new Rect(0f, 0.03f, 1f, 0.73f);
		Camera.allCameras[2].transform.position = position;
		Camera.allCameras[2].orthographicSize = 76.13564f;
	}
}
