/*
 * Fills a badge screen with one row per fish from the shared XMLDetails fish list, ordered by
 * ascending unlock level, and shows each fish's badge progress and catch totals. Start builds the
 * ordering in orderedFishes, labels the rows and then calls SetFishStats. OnEnable refreshes the
 * stats on later openings, once isListReady is set. Escape and the child button both close the
 * screen through CloseCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BadgeUI : MonoBehaviour
{
	private Transform list;
	/// <summary>
	/// Set at the end of Start. It guards OnEnable, which on the first activation runs before
	/// Start, while orderedFishes is still null.
	/// </summary>
	private bool isListReady;
	/// <summary>
	/// Maps row position to fish index, so row i shows fishes[orderedFishes[i]].
	/// </summary>
	private List<int> orderedFishes;

	private void Awake()
	{
		list = transform.FindChild("StatsList/List");
	}

	private void OnEnable()
	{
		if (isListReady)
		{
			SetFishStats();
		}
	}

	private void Start()
	{
		orderedFishes = new List<int>();
		OrderFishesByLevel();
		// The list needs at least as many children as there are fishes, since GetChild(i) is
		// indexed by fish count.
		for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
		{
			string displayName = XMLDetails.GetInstance().fishes[orderedFishes[i]].displayName;
			Transform child = list.GetChild(i);
			child.name = displayName;
			child.FindChild("FishBG/FishName").GetComponent<Text>().text = displayName;
			child.FindChild("FishBG/FishImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Fishes/" + XMLDetails.GetInstance().fishes[orderedFishes[i]].name);
		}
		isListReady = true;
		SetFishStats();
		Button btn = transform.GetComponentInChildren<Button>();
		btn.onClick.AddListener(delegate
		{
			CloseCallback();
		});
	}

	/// <summary>
	/// Appends 0..n-1, so orderedFishes must be new and empty. Each pass i then swaps in any later
	/// entry with a lower unlockLevel, leaving the smallest remaining level at position i and the
	/// whole list ascending by unlockLevel.
	/// </summary>
	private void OrderFishesByLevel()
	{
		for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
		{
			orderedFishes.Add(i);
		}
		for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
		{
			for (int j = i + 1; j < XMLDetails.GetInstance().fishes.Count; j++)
			{
				if (XMLDetails.GetInstance().fishes[orderedFishes[i]].unlockLevel > XMLDetails.GetInstance().fishes[orderedFishes[j]].unlockLevel)
				{
					int value = orderedFishes[i];
					orderedFishes[i] = orderedFishes[j];
					orderedFishes[j] = value;
				}
			}
		}
	}

	/// <summary>
	/// Tiers are cumulative: silver counting starts once bronze is reached, and gold once bronze
	/// plus silver is reached. With bronze 10, silver 20, gold 30 and 25 catches, the first test
	/// passes and the second (25 &gt;= 30) fails. The bar then reads 15/20 with fill 0.75, and
	/// CurrentMedal shows the silver sprite as the next goal.
	/// </summary>
	private void SetFishStats()
	{
		int targetCount = 0;
		for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
		{
			Transform child = list.GetChild(i);
			string displayName = XMLDetails.GetInstance().fishes[orderedFishes[i]].displayName;
			child.name = displayName;
			child.FindChild("FishBG/FishName").GetComponent<Text>().text = displayName;
			child.FindChild("FishBG/FishImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Fishes/" + XMLDetails.GetInstance().fishes[orderedFishes[i]].name);
			int catchCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].catchCount;
			targetCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].bronzeBadgeCount;
			int progressCount = catchCount;
			if (catchCount >= XMLDetails.GetInstance().fishes[orderedFishes[i]].bronzeBadgeCount)
			{
				child.FindChild("FishBG/BronzeBadge").gameObject.SetActive(true);
				child.FindChild("FillElements/CurrentMedal").GetComponent<Image>().sprite = child.FindChild("FishBG/SilverBadge").GetComponent<Image>().sprite;
				targetCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].silverBadgeCount;
				progressCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].catchCount - XMLDetails.GetInstance().fishes[orderedFishes[i]].bronzeBadgeCount;
			}
			if (catchCount >= XMLDetails.GetInstance().fishes[orderedFishes[i]].bronzeBadgeCount + XMLDetails.GetInstance().fishes[orderedFishes[i]].silverBadgeCount)
			{
				child.FindChild("FishBG/SilverBadge").gameObject.SetActive(true);
				child.FindChild("FillElements/CurrentMedal").GetComponent<Image>().sprite = child.FindChild("FishBG/GoldBadge").GetComponent<Image>().sprite;
				targetCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].goldBadgeCount;
				progressCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].catchCount - (XMLDetails.GetInstance().fishes[orderedFishes[i]].bronzeBadgeCount + XMLDetails.GetInstance().fishes[orderedFishes[i]].silverBadgeCount);
			}
			// Once all three tiers are reached, the bar is pinned full at gold/gold.
			if (catchCount >= XMLDetails.GetInstance().fishes[orderedFishes[i]].bronzeBadgeCount + XMLDetails.GetInstance().fishes[orderedFishes[i]].silverBadgeCount + XMLDetails.GetInstance().fishes[orderedFishes[i]].goldBadgeCount)
			{
				child.FindChild("FishBG/GoldBadge").gameObject.SetActive(true);
				targetCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].goldBadgeCount;
				progressCount = XMLDetails.GetInstance().fishes[orderedFishes[i]].goldBadgeCount;
			}
			child.FindChild("FillElements/FillBG/Text").GetComponent<Text>().text = progressCount.ToString() + "/" + targetCount.ToString();
			child.FindChild("FillElements/FillBG/Fill").GetComponent<Image>().fillAmount = (float)progressCount / (float)targetCount;
			child.FindChild("totalWeight").GetComponent<Text>().text = Truncate(XMLDetails.GetInstance().fishes[orderedFishes[i]].totalWeightCaught, 2f).ToString();
			child.FindChild("maxWeight").GetComponent<Text>().text = Truncate(XMLDetails.GetInstance().fishes[orderedFishes[i]].maxWeightCaught, 2f).ToString();
			child.FindChild("totalFish").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[orderedFishes[i]].catchCount.ToString();
		}
	}

	/// <summary>
	/// Scales by 10^digits and casts to int, which drops the fraction toward zero: 3.456 with 2
	/// digits gives 345.6, then 345, then 3.45.
	/// </summary>
	public float Truncate(float value, float digits)
	{
		double factor = Mathf.Pow(10f, digits);
		double result = (double)(int)((double)value * factor) / factor;
		return (float)result;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CloseCallback();
		}
	}

	/// <summary>
	/// Shared by the button listener and Escape, so both paths play the click sound before closing.
	/// </summary>
	private void CloseCallback()
	{
		SoundHandler._instance.PlayButtonSfx();
		ScreenManager.GetInstance().CloseCurrentScreen();
	}
}
