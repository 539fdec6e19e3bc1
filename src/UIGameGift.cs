/*
 * Presents a limited-time gift offer built from a GiftsItemsData entry and handles buying it.
 * InitGameGiftInfo writes the offer's gem, cash-days and boost values into localized labels and
 * starts CalculateTime, which refreshes the countdown text and purchase button state each second
 * until closing unschedules it. An "UpdateGiftItemInfo" event reloads the entry selected by
 * GameDataUtils.giftID and rewrites the same value labels. A successful in-app purchase grants
 * gems, an instant cash payout and a boost buff, then sets GameDataUtils.hasGoneGift so the next
 * tick marks the offer sold out.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

public class UIGameGift : BaseView
{
    private Button closeButton;
    private Button purchaseButton;
    private Text timeText;
    private Text diamondCountText;
    private Text profitText;
    private Text profitContentText;
    private Text incomeBoostText;
    private Text incomeContentText;
    private Text originPriceText;
    private Text accountPriceText;
    private Text purchaseText;
    private Text titleText;
    private Text endInText;
    private Text profitSecondText;
    private GiftsItemsData _giftInfo;
    /// <summary>
    /// One event object reused for every gem animation dispatch, so its fields are overwritten each
    /// time.
    /// </summary>
    private CEventObj cEvent = new CEventObj();

    private Image purchaseImage;
    private void Awake()
    {
        closeButton = transform.Find("Panel/CloseButton").GetComponent<Button>();
        purchaseButton = transform.Find("Panel/PurchaseButton").GetComponent<Button>();
        timeText = transform.Find("Panel/TimeText").GetComponent<Text>();
        diamondCountText = transform.Find("Grid/GameGiftItem/BG/Text").GetComponent<Text>();
        profitText = transform.Find("Grid/GameGiftItem1/BG/Text").GetComponent<Text>();
        profitContentText = transform.Find("Grid/GameGiftItem1/BG/Text1").GetComponent<Text>();
        profitSecondText = transform.Find("Grid/GameGiftItem1/BG/Text2").GetComponent<Text>();
        incomeBoostText = transform.Find("Grid/GameGiftItem2/BG/Text").GetComponent<Text>();
        incomeContentText = transform.Find("Grid/GameGiftItem2/BG/Text1").GetComponent<Text>();

        originPriceText = transform.Find("Panel/OriginpriceText").GetComponent<Text>();
        accountPriceText = transform.Find("Panel/AccountPriceText").GetComponent<Text>();
        purchaseText = purchaseButton.transform.Find("com/Text").GetComponent<Text>();
        titleText = transform.Find("Panel/Title").GetComponent<Text>();
        endInText = transform.Find("Panel/Text").GetComponent<Text>();
        purchaseImage = purchaseButton.GetComponent<Image>();

        // Registered in Awake so the labels can follow a change of selected gift while the panel
        // exists.
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateGiftItemInfo", UpdateGiftItemInfo);

        closeButton.onClick.AddListener(OnCloseButtonClick);
        purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
    }
    public void InitGameGiftInfo(GiftsItemsData giftInfo)
    {
        // Kept because the purchase callback later reads GemNumb, FastCash and Boost from it.
        _giftInfo = giftInfo;
        diamondCountText.text = "X" + giftInfo.GemNumb;
        profitText.text = giftInfo.FastCash + "Days";
        profitContentText.text = GameDataUtils.GetUnitLanguageStr("Get")+ giftInfo.FastCash + GameDataUtils.GetUnitLanguageStr("UISpecialDeal_0");
        profitSecondText.text = GameDataUtils.GetUnitLanguageStr("instantly!");
        incomeBoostText.text = "X" + giftInfo.Boost + GameDataUtils.GetUnitLanguageStr("Income Boost");
        incomeContentText.text = GameDataUtils.GetUnitLanguageStr("UISpecialDeal_1");

        originPriceText.text = giftInfo.ShowPrices;
        accountPriceText.text = giftInfo.Prices;
        titleText.text = GameDataUtils.GetUnitLanguageStr("Special Deal");
        endInText.text = GameDataUtils.GetUnitLanguageStr("Ends In");
        // Starts the once-per-second refresh loop.
        CalculateTime();
    }
    private void UpdateGiftItemInfo(string str, CEventObj cEvent)
    {
        // Reads the gift chosen by the global giftID rather than an argument; the title and end-in
        // labels keep what InitGameGiftInfo set.
        _giftInfo = GameDataUtils.mineGiftData.items[GameDataUtils.giftID];
        diamondCountText.text = "X" + _giftInfo.GemNumb;
        profitText.text = _giftInfo.FastCash + "Days";
        profitContentText.text = GameDataUtils.GetUnitLanguageStr("Get") + _giftInfo.FastCash + GameDataUtils.GetUnitLanguageStr("UISpecialDeal_0");
        profitSecondText.text = GameDataUtils.GetUnitLanguageStr("instantly!");
        incomeBoostText.text = "X" + _giftInfo.Boost + GameDataUtils.GetUnitLanguageStr("Income Boost");
        incomeContentText.text = GameDataUtils.GetUnitLanguageStr("UISpecialDeal_1");

        originPriceText.text = _giftInfo.ShowPrices;
        accountPriceText.text = _giftInfo.Prices;
    }
    private void OnCloseButtonClick()
    {
        // Cancels the CalculateTime loop by its key; without this it keeps rescheduling after the
        // panel closes.
        GameController._instance.mLogicScheduler.UnSchedule("CalculateTime");
        PanelManager.instance.CloseCurrentPanel();
    }
    private void OnPurchaseButtonClick()
    {
        GameController._instance._mapRoot.GameAnalyticsRecord("Click");
        // Set for the whole store flow and cleared as the callback's first step, whatever the
        // outcome.
        GameDataUtils.isShowStop = true;
        // The product index passed to the store is giftID offset by 8; state 1 counts as success
        // and any other value as failure.
        SDKSupervisorDemo._ins.DoIapPurchase(GameDataUtils.giftID+8, (state) =>
        {
            GameDataUtils.isShowStop = false;
            if (state == 1)
            {
                GameController._instance._mapRoot.GameAnalyticsRecord("PaySuccess");
                GameDataUtils._currentDiamond += _giftInfo.GemNumb;
                BigInteger gatherValue = GameController._instance.CalculateIncomePerSecond();
                // Converts FastCash days into seconds of income, e.g. 2 days at 5 per second gives
                // 5 × 172800 = 864000.
                gatherValue = gatherValue * (_giftInfo.FastCash * 24 * 60 * 60);
                GameController._instance.OpenUIGather(gatherValue);
                GameController._instance._mapRoot.AddDefineBuff("BoostX" + (_giftInfo.Boost));
                // Makes the next CalculateTime tick show Sold out and disable the button.
                GameDataUtils.hasGoneGift = true;
                ShowDiamondAnimation();
                CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
            }
            else
            {
                GameController._instance._mapRoot.GameAnalyticsRecord("PayFail");
            }
        });
    }
    private void CalculateTime()
    {
        timeText.text = GameController._instance._mapRoot.gameGiftTime;
        UpdateGiftState();
        // Reschedules itself every second under the key that OnCloseButtonClick cancels.
        GameController._instance.mLogicScheduler.Schedule(CalculateTime, 1, "CalculateTime");
    }
    private void UpdateGiftState()
    {
        // Reapplied on every tick, so the button follows hasGoneGift within a second of it
        // changing.
        if (GameDataUtils.hasGoneGift)
        {
            purchaseText.text = GameDataUtils.GetUnitLanguageStr("Sold out");
            purchaseButton.interactable = false;
            ImageGrey.OnImageGrey(purchaseImage);
            ImageGrey.OnTextGrey(purchaseText);
        }
        else
        {
            purchaseText.text = GameDataUtils.GetUnitLanguageStr("Get");
            purchaseButton.interactable = true;
            // Clearing the materials undoes the greying applied in the sold-out branch.
            purchaseImage.material = null;
            purchaseText.material = null;
        }
    }
    private void ShowDiamondAnimation()
    {
        // The animation is dispatched from the world origin with the gem gather type.
        cEvent.StartPos = Vector3.zero;
        cEvent.GatherTypeAnim = (int)GatherType.Gem;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
    }
}
