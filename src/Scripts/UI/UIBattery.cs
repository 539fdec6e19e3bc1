/*
 * Drives the panel for buff slot 2 of GameDataUtils._AllBuffsList. Update redraws the
 * remaining-time text, the fill bar and the diamond countdown every frame, while
 * loopCheckDashboardADSButton polls every 0.5 seconds to enable, grey or cap the ad button.
 * Watching an ad adds the "CashX2" buff and calls GainDiamond, which grants 8, 10 or 20 diamonds
 * when the whole-hour count reaches 1, 4 or 7. The "InitDiamondPosition" event restarts the
 * cooldown state and hides diamonds already claimed. OnShow must run before Update can show the
 * countdown, because OnShow fills timeStr.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

public class UIBattery : BaseView
{
    Button ADSPlayButton, closeButton;
    Text profitTimeText, adsButtonText, _lebel, _btContent;
    Text diamondTimeText;
    Image adsImage, adsButtonImage, fillAmountImage;
    /// <summary>
    /// diamondAnim, diamondText and diamondCount line up by index: entries 0, 1 and 2 belong to the
    /// rewards at hour counts 1, 4 and 7.
    /// </summary>
    public Animation[] diamondAnim;

    public Text[] diamondText;
    Vector2[] diamondPosition;

    int[] diamondCount = new int[] { 8, 10, 20 };

    string[] timeStr;
    Color diamondTextColor;
    Image[] diamondImage;
    string loadstr;
    private void Awake()
    {
        // This is captured before any recoloring, so InitDiamondPosition can restore the text
        // color that was set on the component.
        diamondTextColor = diamondText[0].color;
        _lebel = transform.Find("Panel/Title").GetComponent<Text>();
        _btContent = transform.Find("Panel/Descript").GetComponent<Text>();

        profitTimeText = transform.Find("Panel/Center/TimeText").GetComponent<Text>();
        ADSPlayButton = transform.Find("Panel/Button").GetComponent<Button>();
        closeButton = transform.Find("Panel/CloseButton").GetComponent<Button>();
        adsButtonText = ADSPlayButton.transform.Find("com/Text").GetComponent<Text>();
        adsImage = ADSPlayButton.transform.Find("com/Image").GetComponent<Image>();
        fillAmountImage = transform.Find("Panel/Center/FillAmountImage").GetComponent<Image>();
        diamondTimeText = transform.Find("Panel/Center/DiamondTime/DiamondTimeText").GetComponent<Text>();
        CEventMonitor<CEventObj>.AddKeyEventListener("InitDiamondPosition", InitDiamondPosition);
        adsButtonImage = ADSPlayButton.GetComponent<Image>();

        // Both arrays are fixed at three entries, so the loop below needs diamondAnim to hold at
        // most three elements.
        diamondPosition = new Vector2[3];
        diamondImage = new Image[3];
        for (int i = 0; i < diamondAnim.Length; i++)
        {
            diamondPosition[i] = diamondAnim[i].transform.localPosition;
            diamondImage[i] = diamondAnim[i].GetComponent<Image>();
        }
        ADSPlayButton.onClick.AddListener(OnAdsButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    void Update()
    {
        if (GameDataUtils._AllBuffsList[2].duration > 0)
        {
            profitTimeText.text = GameController._instance._mapRoot.timeTextBuffADS;
            // The float cast keeps the ratio fractional; a duration of half of dashboardtotalTime
            // gives a half-full bar.
            fillAmountImage.fillAmount = (float)GameDataUtils._AllBuffsList[2].duration / GameDataUtils.dashboardtotalTime;
        }
        if (GameDataUtils._BatteryCD > 0)
        {
            // The countdown's parent is switched only when its state differs, not on every frame.
            if (!diamondTimeText.transform.parent.gameObject.activeSelf)
            {
                diamondTimeText.transform.parent.gameObject.SetActive(true);
            }
            // timeStr comes from splitting the localized "UIDashboard_1" text on '$', so that text
            // needs one '$' where the time is inserted.
            diamondTimeText.text = timeStr[0] + GameController._instance._mapRoot.diamondTimeText + timeStr[1];

        }
        else if (diamondTimeText.transform.parent.gameObject.activeSelf)
        {
            diamondTimeText.transform.parent.gameObject.SetActive(false);
        }

    }

    public void OnShow()
    {
        _lebel.text = GameDataUtils.GetUnitLanguageStr("Profit");
        timeStr = GameDataUtils.GetUnitLanguageStr("UIDashboard_1").Split('$');

        fillAmountImage.fillAmount = 0;
        UpdateDiamondPosition();
        loopCheckDashboardADSButton();
        loadstr = GameDataUtils.GetUnitLanguageStr("Loading...");
    }

    private void OnAdsButtonClick()
    {
        // These are the remaining hours rounded up. A duration of 5400 gives 1 with remainder
        // 1800, so timeInt becomes 2 and the events below carry 3.
        int timeInt;
        if (GameDataUtils._AllBuffsList[2].duration > 0)
        {     
            timeInt= (int)(GameDataUtils._AllBuffsList[2].duration / 3600);
            int tempInt = (int)(GameDataUtils._AllBuffsList[2].duration % 3600);
            if (tempInt>0)
            {
                timeInt += 1;
            }  
        }
        else
        {
            timeInt = 0;
        }
        SDKSupervisorDemo.GADesignEvent("IncomePower_Click");
        SDKSupervisorDemo.GADesignEvent("IncomePower_TimeInterval_" + (timeInt+1)+"Click");
        // The button is disabled and greyed while the ad runs; the 0.5 second loop enables it
        // again once HasVideoADS is true.
        ADSPlayButton.interactable = false;
        ImageGrey.OnImageGrey(adsButtonImage);
        ImageGrey.OnImageGrey(adsImage);
        ImageGrey.OnTextGrey(adsButtonText);
        adsButtonText.text = loadstr;
        SDKSupervisorDemo._ins.ShowADS(2, 10, () =>
        {
            SDKSupervisorDemo.GADesignEvent("IncomePower_Ads", "2");
            SDKSupervisorDemo.GADesignEvent("IncomePower_TimeInterval_"+(timeInt + 1), "2");
            // The buff is added before GainDiamond, so the hour count read there already includes
            // it.
            GameController._instance._mapRoot.AddDefineBuff("CashX2");
            profitTimeText.text = GameController._instance._mapRoot.timeTextBuffADS;
            GainDiamond();
        });
    }
    void OnCloseButtonClick()
    {
        // This cancels the button poll by its key before the panel closes, so the poll does not
        // keep running.
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckDashboardADSButton");
        PanelManager.instance.CloseCurrentPanel();

        SDKSupervisorDemo.GADesignEvent("IncomePower_Close");
    }
    void loopCheckDashboardADSButton()
    {
        // 21600 seconds is six hours; past that, the button stays disabled and reads MAX.
        if (GameDataUtils._AllBuffsList[2].duration > 21600)
        {
            ADSPlayButton.interactable = false;
            ImageGrey.OnImageGrey(adsButtonImage);
            ImageGrey.OnImageGrey(adsImage);
            ImageGrey.OnTextGrey(adsButtonText);
            adsButtonText.text = "MAX";
        }
        else
        {
            if (SDKSupervisorDemo._ins.HasVideoADS)
            {

                // The materials are cleared only when switching from disabled to enabled, so the
                // enabled look is applied once rather than on every tick.
                if (!ADSPlayButton.interactable)
                {
                    ADSPlayButton.interactable = true;
                    adsButtonImage.material = null;
                    adsImage.material = null;
                    adsButtonText.material = null;
                }
                adsButtonText.text = "+1H";
            }
            else
            {
                if (ADSPlayButton.interactable)
                {
                    ADSPlayButton.interactable = false;
                    ImageGrey.OnImageGrey(adsButtonImage);
                    ImageGrey.OnImageGrey(adsImage);
                    ImageGrey.OnTextGrey(adsButtonText);
                }
                adsButtonText.text = loadstr;
            }
        }
        // Reschedules itself under the same key that OnCloseButtonClick cancels.
        GameController._instance.mLogicScheduler.Schedule(loopCheckDashboardADSButton, 0.5f, "loopCheckDashboardADSButton");

    }

    void GainDiamond()
    {
        // This is whole hours plus one: a duration of 10900 gives 3 + 1 = 4.
        int index = (int)GameDataUtils._AllBuffsList[2].duration / 3600 + 1;
        if (index > GameDataUtils._BatteryDiamondIndex)
        {
            // The stored index advances by exactly one per call, however far index has moved. A
            // reward is given only when index is exactly 1, 4 or 7.
            GameDataUtils._BatteryDiamondIndex += 1;
            if (index == 1)
            {
                GameDataUtils._currentDiamond += diamondCount[0];
                diamondAnim[0].Play();
                SDKSupervisorDemo.GADesignEvent("IncomePower_GetDiamond8");
            }
            else if (index == 4)
            {
                GameDataUtils._currentDiamond += diamondCount[1];
                diamondAnim[1].Play();
                SDKSupervisorDemo.GADesignEvent("IncomePower_GetDiamond10");
            }
            else if (index == 7)
            {
                GameDataUtils._currentDiamond += diamondCount[2];
                diamondAnim[2].Play();
                SDKSupervisorDemo.GADesignEvent("IncomePower_GetDiamond20");
            }
            // Sent after every advance of the stored index, whether or not diamonds were added.
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
        }

    }
    void InitDiamondPosition(string str, CEventObj obj)
    {
        // When the cooldown has run out but the buff is still active, a new cooldown of
        // dashboardtotalTime starts. The stored index jumps to the current hour count (7300
        // seconds gives 3), so thresholds already passed give no reward.
        if (GameDataUtils._BatteryCD <= 0 && GameDataUtils._AllBuffsList[2].duration > 0)
        {
            GameDataUtils._BatteryCD = GameDataUtils.dashboardtotalTime;
            GameDataUtils._BatteryDiamondIndex = (int)GameDataUtils._AllBuffsList[2].duration / 3600 + 1;
        }
        // With no cooldown and no buff, the cycle restarts from zero and all three diamonds can be
        // claimed again.
        if (GameDataUtils._BatteryCD <= 0 && GameDataUtils._AllBuffsList[2].duration <= 0)
        {
            GameDataUtils._BatteryDiamondIndex = 0;
        }

        fillAmountImage.fillAmount = (float)GameDataUtils._AllBuffsList[2].duration / GameDataUtils.dashboardtotalTime;
        profitTimeText.text = GameController._instance._mapRoot.timeTextBuffADS;
        // Diamonds whose threshold the stored index has reached are hidden: 7 or more hides all
        // three, 4 to 6 leaves only the third, 1 to 3 leaves the second and third, and 0 shows
        // all. Visible diamonds get white images and their original text color.
        if (GameDataUtils._BatteryDiamondIndex >= 7)
        {
            for (int i = 0; i < diamondAnim.Length; i++)
            {
                diamondAnim[i].gameObject.SetActive(false);
            }
        }
        else if (GameDataUtils._BatteryDiamondIndex >= 4)
        {
            diamondAnim[0].gameObject.SetActive(false);
            diamondAnim[1].gameObject.SetActive(false);

            diamondAnim[2].gameObject.SetActive(true);

            diamondImage[2].color = Color.white;
            diamondText[2].color = diamondTextColor;
        }
        else if (GameDataUtils._BatteryDiamondIndex >= 1)
        {
            diamondAnim[0].gameObject.SetActive(false);
            diamondAnim[1].gameObject.SetActive(true);
            diamondAnim[2].gameObject.SetActive(true);
            diamondText[1].color = diamondTextColor;
            diamondText[2].color = diamondTextColor;
            diamondImage[1].color = Color.white;
            diamondImage[2].color = Color.white;
        }
        else
        {
            for (int i = 0; i < diamondAnim.Length; i++)
            {
                diamondAnim[i].gameObject.SetActive(true);
                diamondText[i].color = diamondTextColor;
                diamondImage[i].color = Color.white;
            }
        }
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
    }
    /// <summary>
    /// Follows the same visibility rules as InitDiamondPosition, but leaves the cooldown, the
    /// stored index and the colors alone; OnShow uses it to redraw.
    /// </summary>
    void UpdateDiamondPosition()
    {
        profitTimeText.text = GameController._instance._mapRoot.timeTextBuffADS;
        fillAmountImage.fillAmount = (float)GameDataUtils._AllBuffsList[2].duration / GameDataUtils.dashboardtotalTime;
        if (GameDataUtils._BatteryDiamondIndex >= 7)
        {
            for (int i = 0; i < diamondAnim.Length; i++)
            {
                diamondAnim[i].gameObject.SetActive(false);
            }
        }
        else if (GameDataUtils._BatteryDiamondIndex >= 4)
        {
            diamondAnim[0].gameObject.SetActive(false);
            diamondAnim[1].gameObject.SetActive(false);
            diamondAnim[2].gameObject.SetActive(true);

        }
        else if (GameDataUtils._BatteryDiamondIndex >= 1)
        {
            diamondAnim[0].gameObject.SetActive(false);
            diamondAnim[1].gameObject.SetActive(true);
            diamondAnim[2].gameObject.SetActive(true);

        }
        else
        {
            for (int i = 0; i < diamondAnim.Length; i++)
            {
                diamondAnim[i].gameObject.SetActive(true);
            }
        }
    }
}
