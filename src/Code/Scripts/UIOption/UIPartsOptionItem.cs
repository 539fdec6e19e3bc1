/*
 * Shows one machine-part upgrade row and sends presses on its button to MapRoot purchases.
 * UpdateContent sets the texts, icon, tip image and button state from OptionData. If the row is in
 * video state and its _indexID matches the map's current event part, it schedules VedioToUpgrade
 * after 0.4 seconds. VedioToUpgrade then reschedules itself every second under the key
 * "VedioToUpgrade", switching between a free-video look and a greyed look depending on whether a
 * video ad is ready. A press either shows a rewarded ad and upgrades for free, or upgrades at once
 * and restarts the inherited hold counter.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UIPartsOptionItem : UIOptionItem
{
	private MapRoot _mapRoot;
    protected override void Awake()
	{
		base.Awake();
		// Cached once in Awake; every purchase and every video-state check below reads partIndex
		// from this MapRoot.
		_mapRoot=GameController._instance._mapRoot;
	}

	public override void UpdateContent(OptionData item)
	{
		_CurrentItem=item;
		_LebelScend.text =item._mlebelData.ToString()+item._munitStr;
		if (item.isMAX)
		{
			_LebelBtnText.text = "MAX";
		}
		else
		{
			_LebelBtnText.text = GameDataUtils.getUnitOnePointString(item._mlebelBtntext);
		}
		_lebel.text = GameDataUtils._languageInfor.Upgrades[item._mlebel];

		indexID=item._indexID;

		_icon.sprite = item._msprite;
		_icon.SetNativeSize();

		// Resets the sprite and colours that VedioToUpgrade may have changed earlier, so a reused
		// row starts from the normal look.
		ImageBtn.sprite = buttonNormal;
		_LebelBtnText.color = buttonTextColor;
		_TipsImage.color = buttonTextColor;

		if (item.IsUpgrades)
		{
			_btn.interactable = true;
			_TipsImage.sprite = lvup;
		}
		else if (item.isLock)
		{
			_btn.interactable = false;
			_TipsImage.sprite = iconLock;
		}
		else
		{
			_btn.interactable = true;
			_TipsImage.sprite = iconUnlock;
		}

		// This block runs after the lock and upgrade branch, so it decides the button's final
		// interactable state.
		if (item.isNeedGery)
		{
			_btn.interactable = false;
			ImageGrey.OnTextGrey(_LebelBtnText);
			ImageGrey.OnImageGrey(ImageBtn);
			ImageGrey.OnImageGrey(_TipsImage);
		}
		else 
		{
			_btn.interactable = true;
			// The current materials go to ImageGrey before they are cleared. A null material
			// returns the text and images to default UI rendering.
			ImageGrey.SetMaterial(_LebelBtnText.material);
			ImageGrey.SetMaterial(ImageBtn.material);
			_LebelBtnText.material = null;
			ImageBtn.material = null;
			_TipsImage.material = null;
		}


		// The video look is only wanted for the part the current map event points at. Any other
		// content cancels the repeating refresh registered under "VedioToUpgrade".
		if (item.isVedioState == true && item._indexID == _mapRoot.cEventObj.partIndex)
        {
			GameController._instance.mLogicScheduler.Schedule(delegate()
			{
                VedioToUpgrade();
			}, 0.4f, "WaitForOneSecond");
        }
        else
        {
			GameController._instance.mLogicScheduler.UnSchedule("VedioToUpgrade");
		}

	}

	protected override void ItemAddEventTrigger()
	{
		// Clears the button's existing triggers first, so only PartsItemPointDown, OnItemPointUp
		// and OnItemPointExit react to it.
		GameController._instance.RemoveEventTrigger(_btn.GetComponent<EventTrigger>());
		GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerDown, PartsItemPointDown);
		GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerUp, OnItemPointUp);
		GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerExit, OnItemPointExit);
	}

	/// <summary>
	/// Left empty because pointer-down is handled by PartsItemPointDown instead.
	/// </summary>
	protected override void OnItemPointDown(BaseEventData data)
	{
	}

	public override void OnBtnClick()
	{
		base.OnBtnClick();
	}

	protected override void UpgradesEvent()
	{
		_mapRoot.BuyOrUpgrateItemParts(_CurrentItem._indexID);
	}

	protected void PartsItemPointDown(BaseEventData data)
	{
		// 新规则。
		if (!_btn.interactable)
		{
			return;
		}
		// 如果是vedio
		if (_CurrentItem.isVedioState == true && _CurrentItem._indexID == _mapRoot.cEventObj.partIndex)
		{
			SDKSupervisorDemo.GADesignEvent("MachineFreeUp_Click");
			SDKSupervisorDemo._ins.ShowADS(2, 13, () =>
			{
				SDKSupervisorDemo.GADesignEvent("MachineFreeUp_Ads", new string[] {"2"});
				_mapRoot.BuyOrUpgrateItemParts(_CurrentItem._indexID, true);
			});
		}
        else 
		{
            btnAnim.Play();
            ImageBtn.sprite = buttonClick;

            isup = false;
            _mapRoot.BuyOrUpgrateItemParts(_CurrentItem._indexID);
			// Resets Count before the inherited TimeCounter starts after the first upgrade on
			// press.
			Count = 0f;
            TimeCounter();
        }
	}

	private void VedioToUpgrade()
    {
		// Once the item leaves video state or the event points at another part, this returns
		// before rescheduling, which ends the one-second loop.
		if (_CurrentItem.isVedioState == false || _CurrentItem._indexID != _mapRoot.cEventObj.partIndex)
        {
			return;
        }
		// With a video ad ready the button stays enabled and shows "Free" in the orange colour.
		// Without one it is disabled and greyed until a later tick finds an ad.
		if (SDKSupervisorDemo._ins.HasVideoADS)
		{
			_btn.interactable = true;
			_LebelBtnText.material = null;
			ImageBtn.material = null;
			// 显示视频图片
			_TipsImage.sprite = vedioImage;
			_TipsImage.material = null;
			// 显示Free
			_LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Free");
			ImageBtn.sprite = buttonClick;

			// 修改按钮颜色
			_LebelBtnText.color = HexColor.HexToColor("DB7A28FF");
			_TipsImage.color = HexColor.HexToColor("DB7A28FF");
		}
		else 
		{
			_btn.interactable = false;
			// 把文字灰掉了
			ImageGrey.OnTextGrey(_LebelBtnText);
			// 切换图片状态啊。。
			_TipsImage.sprite = lvup;
			// 把按钮灰掉
			ImageGrey.OnImageGrey(ImageBtn);
			ImageGrey.OnImageGrey(_TipsImage);
		}


		// Runs again one second later under the same key that UpdateContent unschedules.
		GameController._instance.mLogicScheduler.Schedule(VedioToUpgrade, 1f, "VedioToUpgrade");
	}
}
