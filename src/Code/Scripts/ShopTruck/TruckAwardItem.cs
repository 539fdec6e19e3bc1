/*
 * Shows one truck award entry. Awake finds the child objects by path and registers press and
 * release handlers through GameController. InitAwardItemInfo then fills the count and the
 * localized description for an item id from the truck award data. Holding the background plays the
 * description panel's open animation and releasing it plays the close animation, while the mask
 * child is toggled separately through ChangeMaskActive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CommonWorkFlow;

public class TruckAwardItem : MonoBehaviour
{
	private EventTrigger awardETrigger;
	private Text awardText;
	private Text descriptText;
	private GameObject descriptObj;
	private GameObject maskObj;

	private Animation descriptAnim;

	private int _itemID;

	private void Awake()
	{
		awardETrigger = transform.Find("BG").GetComponent<EventTrigger>();
		awardText = transform.Find("AwardText").GetComponent<Text>();
		descriptText = transform.Find("DescriptBg/Text").GetComponent<Text>();

		descriptAnim = GetComponent<Animation>();

		descriptObj = transform.Find("DescriptBg").gameObject;
		maskObj = transform.Find("Mask").gameObject;

		// GameController._instance must already exist when this Awake runs, or registering the
		// handlers fails.
		GameController._instance.AddEventTrigger(awardETrigger, EventTriggerType.PointerDown, ButtonPointDown);
		GameController._instance.AddEventTrigger(awardETrigger, EventTriggerType.PointerUp, ButtonPointUp);
	}

	public void InitAwardItemInfo(int itemID)
	{
		_itemID = itemID;
		int count = GameDataUtils._truckAwardData.truckItems[itemID].count;
		// A zero count leaves awardText unchanged, so whatever text it already had stays visible.
		if (count != 0)
		{
			awardText.text = "X" + count;
		}
		descriptText.text = GameDataUtils.GetUnitLanguageStr("UITruck_" + itemID);
	}

	/// <summary>
	/// The itemID argument is not used; restoring only hides the mask.
	/// </summary>
	public void RestoreAwardItemInfo(int itemID)
	{
		ChangeMaskActive(false);
	}

	public void ChangeMaskActive(bool active)
	{
		maskObj.SetActive(active);
	}

	private void ButtonPointDown(BaseEventData data)
	{
		descriptAnim.Play("RewardInfOpen");
	}

	private void ButtonPointUp(BaseEventData data)
	{
		descriptAnim.Play("RewardInfClose");
	}
}
