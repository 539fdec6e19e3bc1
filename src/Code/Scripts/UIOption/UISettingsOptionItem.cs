/*
 * Shows one settings row from OptionData and handles its button. Pressing swaps the button to the
 * click sprite, and leaving restores the normal sprite. On click, the row whose _mStrID is "NOADS"
 * calls DoIapPurchase with 7. A callback state of 1 sets removeAds, calls RemoveADS and dispatches
 * "SettingsCustonScrollCtrl", which lets listeners rebuild the list so this row shows "Gained".
 */
using System;
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISettingsOptionItem : UIOptionItem
{
    protected override void Awake()
	{
		base.Awake();
	}

	public override void UpdateContent(OptionData item)
	{
		// 根据当前不同的信息去刷新文本
		_CurrentItem = item;
		_LebelBtnText.text = item._mButtonText;
		_lebel.text = item._mlebel;
		_LebelScend.text = item._mScnedLabel;
		_icon.sprite = item._msprite;
		_icon.SetNativeSize();
        // Scales the native icon size to 80%, so a 100x50 sprite ends up 80x40.
        _icon.rectTransform.sizeDelta=new Vector2(_icon.rectTransform.sizeDelta.x*0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);

        // Once removeAds is true, the no-ads row is disabled and greyed; every other row is
        // enabled with its material cleared.
        if (item._mStrID.Equals("NOADS") && GameDataUtils.removeAds)// 购买了去广告，屏蔽这个按钮。
        {
			_btn.interactable = false;
			_LebelBtnText.text = "Gained";
			ImageGrey.OnImageGrey(ImageBtn);
        }
        else
        {
			_btn.interactable = true;
            _LebelBtnText.text = item._mButtonText;
            ImageBtn.material = null;
        }
	}

	protected override void ItemAddEventTrigger()
	{
			base.ItemAddEventTrigger();
	}

	protected override void OnItemPointDown(BaseEventData data)
	{
		// 先点击按钮
		if (!_btn.interactable)
		{
			return;
		}
		ImageBtn.sprite = buttonClick;
	}

	protected override void OnItemPointUp(BaseEventData data)
	{
		base.OnItemPointUp(data);
	}

	protected override void OnItemPointExit(BaseEventData data)
    {
		ImageBtn.sprite = buttonNormal;
	}

    public override void OnBtnClick()
    {
        base.OnBtnClick();
        if (_CurrentItem._mStrID.Equals("NOADS"))
        {
			// 买去广告
			SDKSupervisorDemo._ins.DoIapPurchase(7, (state) =>
			{
				if (state.Equals(1))
				{
					GameDataUtils.removeAds = true;
					SDKSupervisorDemo._ins.RemoveADS();

					CommonFlowEventMonitor._ins.DispatchDBEvent("SettingsCustonScrollCtrl");
				}
			});
		}
    }

    /// <summary>
    /// Settings rows have no upgrade action.
    /// </summary>
    protected override void UpgradesEvent()
	{}
}
