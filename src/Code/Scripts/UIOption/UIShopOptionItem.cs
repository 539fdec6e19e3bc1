/*
 * Shows one shop row and runs its purchase or rewarded-ad flow, chosen by _mStrID. UpdateContent
 * fills the texts and icon and disables and greys one-time items already owned: the starter pack
 * through SpecitalBuy and no-ads through removeAds. For FreeGem it shows the tip image instead of
 * the button text and enables the button only when a video ad is ready. OnBtnClick sets
 * isShowStop, logs a click event and calls DoIapPurchase or ShowADS. On state 1 the purchase
 * callbacks add diamonds, dispatch "UpGentext" and play the gather animation through the shared
 * cEvent.
 */
using System;
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIShopOptionItem : UIOptionItem
{
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// One instance is reused by every ShowDiamondAnimation call on this row, so its fields are
	/// overwritten each time.
	/// </summary>
	private CEventObj cEvent = new CEventObj();
	public override void UpdateContent(OptionData item)
	{
		// 根据当前不同的信息去刷新文本
		_CurrentItem = item;

		_lebel.text = item._mlebel;
		_LebelScend.text = item._mScnedLabel;
		_icon.sprite = item._msprite;
		_icon.SetNativeSize();
		_icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);

        // Replaces the label for these two ids with localized text after the generic text from
        // item has been set.
        if (item._mStrID.Equals("NOADS"))
        {
			_lebel.text = GameDataUtils.GetUnitLanguageStr("NO ADS");
		}
		else if (item._mStrID.Equals("Once100G"))
        {
			_LebelScend.text = GameDataUtils.GetUnitLanguageStr("Starter");
        }

		// Owned checks come first. Only a row that is neither an owned starter pack nor owned
		// no-ads gets its button enabled with item._mButtonText.
		if (item._mStrID.Equals("Once100G") && GameDataUtils.SpecitalBuy == true)
        {
			_btn.interactable = false;
			_LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Gained");
			ImageGrey.OnImageGrey(ImageBtn);
		}
		else if (item._mStrID.Equals("NOADS") && GameDataUtils.removeAds == true)// 购买了去广告，屏蔽这个按钮。
        {
			_btn.interactable = false;
			_LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Gained");
			ImageGrey.OnImageGrey(ImageBtn);
        }
        else
        {
			_btn.interactable = true;
            _LebelBtnText.text = item._mButtonText;
            ImageBtn.material = null;
        }

		// Runs after the owned checks, so for FreeGem the availability of a video ad alone decides
		// whether the button is enabled.
		if (item._mStrID.Equals("FreeGem"))
        {
            if (SDKSupervisorDemo._ins.HasVideoADS)
            {
				_btn.interactable = true;
				ImageBtn.material = null;
            }
            else
            {
				_btn.interactable = false;
				ImageGrey.OnImageGrey(ImageBtn);
            }
			_TipsImage.gameObject.SetActive(true);
			_LebelBtnText.gameObject.SetActive(false);
        }
        else
        {
			_TipsImage.gameObject.SetActive(false);
			_LebelBtnText.gameObject.SetActive(true);
		}
        // Any row whose _mlebel is not "20" is deactivated; this method does not activate it
        // again.
        if(_CurrentItem._mlebel != "20")
        {
            this.gameObject.SetActive(false);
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
		// Set before the SDK call. Each purchase callback below sets it back to false whatever the
		// result.
		GameDataUtils.isShowStop = true;

        switch (_CurrentItem._mStrID)
        {
			case "NOADS":
				SDKSupervisorDemo.GADesignEvent("Noads_Click");
				// 买去广告
				SDKSupervisorDemo._ins.DoIapPurchase(7, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Noads_PaySuccess");
                        GameDataUtils.removeAds = true;
						SDKSupervisorDemo._ins.RemoveADS();

						CommonFlowEventMonitor._ins.DispatchDBEvent("SettingsCustonScrollCtrl");
					}
                    else
                    {
						SDKSupervisorDemo.GADesignEvent("Noads_PayFail");
					}
				});
				break;
			case "FreeGem":
				SDKSupervisorDemo.GADesignEvent("Shop_FreeGem_Click");
				// The ad callback adds a fixed 20 diamonds and refreshes the display through
				// "UpGentext".
				SDKSupervisorDemo._ins.ShowADS(2, 8, () =>
				{
					GameDataUtils._currentDiamond += 20;
					CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
					SDKSupervisorDemo.GADesignEvent("Shop_FreeGem_Ads", new string[] {"2"});

					ShowDiamondAnimation();
				});
				break;
			case "Once100G":
				SDKSupervisorDemo.GADesignEvent("Starter_Click");
				// 购买首次充值。。。
				SDKSupervisorDemo._ins.DoIapPurchase(0, (state =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Starter_PaySuccess");
						GameDataUtils._currentDiamond += 100;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						BigInteger fastCash=GameController._instance.CalculateIncomePerSecond()* 7200;
						GameController._instance.OpenUIGather(fastCash);

						GameDataUtils.SpecitalBuy = true;

						ShowDiamondAnimation();

						CommonFlowEventMonitor._ins.DispatchDBEvent("ShopCustonScrollCtrl");
                    }
                    else
                    {
						SDKSupervisorDemo.GADesignEvent("Starter_PayFail");
					}
				}));
				break;
			// The remaining cases differ only in the DoIapPurchase argument, the event names and
			// the diamonds added. For example, "265G" passes 2 and adds 265, and "15000G" passes
			// 11 and adds 15000.
			case "100G":
				SDKSupervisorDemo.GADesignEvent("Diamond100_Click");
				SDKSupervisorDemo._ins.DoIapPurchase(1, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Diamond100_PaySuccess");
						GameDataUtils._currentDiamond += 100;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						ShowDiamondAnimation();
					}
					else
					{
						SDKSupervisorDemo.GADesignEvent("Diamond100_PayFail");
					}
				});

				break;
			case "265G":
				SDKSupervisorDemo.GADesignEvent("Diamond265_Click");
				SDKSupervisorDemo._ins.DoIapPurchase(2, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Diamond265_PaySuccess");
						GameDataUtils._currentDiamond += 265;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						ShowDiamondAnimation();
					}
					else
					{
						SDKSupervisorDemo.GADesignEvent("Diamond265_PayFail");
					}
				});
				break;
			case "550G":
				SDKSupervisorDemo.GADesignEvent("Diamond550_Click");
				SDKSupervisorDemo._ins.DoIapPurchase(3, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Diamond550_PaySuccess");
						GameDataUtils._currentDiamond += 550;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						ShowDiamondAnimation();
					}
					else
					{
						SDKSupervisorDemo.GADesignEvent("Diamond550_PayFail");
					}
				});
				break;
			case "1150G":
				SDKSupervisorDemo.GADesignEvent("Diamond1150_Click");
				SDKSupervisorDemo._ins.DoIapPurchase(4, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Diamond1150_PaySuccess");
						GameDataUtils._currentDiamond += 1150;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						ShowDiamondAnimation();
					}
					else
					{
						SDKSupervisorDemo.GADesignEvent("Diamond1150_PayFail");
					}
				});
				break;
			case "3125G":
				SDKSupervisorDemo.GADesignEvent("Diamond3125_Click");
				SDKSupervisorDemo._ins.DoIapPurchase(5, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Diamond3125_PaySuccess");
						GameDataUtils._currentDiamond += 3125;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						ShowDiamondAnimation();
					}
					else
					{
						SDKSupervisorDemo.GADesignEvent("Diamond3125_PayFail");
					}
				});
				break;
			case "7500G":
				SDKSupervisorDemo.GADesignEvent("Diamond7500_Click");
				SDKSupervisorDemo._ins.DoIapPurchase(6, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Diamond7500_PaySuccess");
						GameDataUtils._currentDiamond += 7500;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						ShowDiamondAnimation();
					}
					else
					{
						SDKSupervisorDemo.GADesignEvent("Diamond7500_PayFail");
					}
				});
				break;
			case "15000G":
				SDKSupervisorDemo.GADesignEvent("Diamond15000_Click");
				SDKSupervisorDemo._ins.DoIapPurchase(11, (state) =>
				{
					GameDataUtils.isShowStop = false;
					if (state.Equals(1))
					{
						SDKSupervisorDemo.GADesignEvent("Diamond15000_PaySuccess");
						GameDataUtils._currentDiamond += 15000;
						CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");

						ShowDiamondAnimation();
					}
					else
					{
						SDKSupervisorDemo.GADesignEvent("Diamond15000_PayFail");
					}
				});
				break;
		}
	}

	/// <summary>
	/// Shop rows have no upgrade action.
	/// </summary>
	protected override void UpgradesEvent()
	{}


	private void ShowDiamondAnimation()
	{
		// 获取当前Icon的位置
		cEvent.StartPos = _icon.transform.position;
		cEvent.GatherTypeAnim = 1;
		CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
	}
}
