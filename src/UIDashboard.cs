/*
 * Drives a gauge panel whose needle angle and ad-button label follow the level stored in
 * GameDataUtils._AllBuffsList[2]. InitNeedleState fills the localized labels and snaps the needle
 * to that level's angle. It then starts a half-second poll that enables or greys the ad button
 * depending on whether a video ad is available. A click greys the button and shows an ad, whose
 * callback adds the "CashX2" buff and tweens the needle to the level read afterwards. Closing
 * cancels the poll by its scheduler key.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIDashboard : BaseView
{
    /// <summary>
    /// Needle Z rotations in degrees, one per level 0 to 4; the buff level is used directly as the
    /// index, so it must stay within 0..4 wherever this array is read.
    /// </summary>
    float[] angleArrays = new float[] { 78, 42.5f, 0, -42.5f, -78 };
    private Transform needleImage;
    private Button ADSPlayButton;
    private Button closeButton;
    private Text profitTimeText;
    private Text adsButtonText;
    private Text _lebel;
    private Text _btContent;
    /// <summary>
    /// Minutes shown on the ad button; entry 0 is never shown because levels 0 to 3 read index
    /// level + 1 and level 4 reads the last entry.
    /// </summary>
    int[] profitTimeArrays = new int[] { 0, 30, 60, 90, 120 };
    private Image adsImage;
    private Image adsButtonImage;
    private Animation _needleAnimation;
    private int angleIndex;
    private string loadstr;
    private void Awake()
    {
        _lebel= transform.Find("Panel/Title").GetComponent<Text>();
        _btContent = transform.Find("Panel/Descript").GetComponent<Text>();
        needleImage = transform.Find("Panel/NeedleParent");
        profitTimeText = transform.Find("Panel/TimeText").GetComponent<Text>();
        ADSPlayButton = transform.Find("Panel/Button").GetComponent<Button>();
        closeButton = transform.Find("Panel/CloseButton").GetComponent<Button>();
        adsButtonText = ADSPlayButton.transform.Find("com/Text").GetComponent<Text>();
        adsImage = ADSPlayButton.transform.Find("com/Image").GetComponent<Image>();
        adsButtonImage = ADSPlayButton.GetComponent<Image>();
        _needleAnimation = needleImage.transform.Find("Needle").GetComponent<Animation>();
        ADSPlayButton.onClick.AddListener(OnAdsButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }
    public void InitNeedleState()
    {
        _lebel.text = GameDataUtils.GetUnitLanguageStr("Recycling Price");
        _btContent.text=  GameDataUtils.GetUnitLanguageStr("UIDashboard_0");
        loadstr = GameDataUtils.GetUnitLanguageStr("Loading...");

        loopCheckDashboardADSButton();
        SDKSupervisorDemo.GADesignEvent("IncomePower_Appear");
        // Snaps the needle without tweening, e.g. level 0 gives 78 degrees and level 2 gives 0.
        needleImage.transform.localRotation=Quaternion.Euler( new Vector3(0,0,angleArrays[GameDataUtils._AllBuffsList[2].mlevel]));
        _needleAnimation.Play();
        // Level 0 shows a zeroed timer instead of the map root's buff timer text.
        if (GameDataUtils._AllBuffsList[2].mlevel == 0)
        {
            profitTimeText.text = "00:00:00";
        }
        else
        {
            profitTimeText.text = GameController._instance._mapRoot.timeTextBuffADS;
        }
    }
    private void Update()
    {
        // Refreshes every frame only while the buff has duration left, so the text keeps its last
        // value once it expires.
        if (GameDataUtils._AllBuffsList[2].duration > 0)
        {
            profitTimeText.text = GameController._instance._mapRoot.timeTextBuffADS;
        }
    }
    private void OnAdsButtonClick()
    {
        SDKSupervisorDemo.GADesignEvent("IncomePower_x" + (GameDataUtils._AllBuffsList[2].mlevel + 1) + "Click");
        // Disabling and greying first blocks repeat taps while the ad loads; the half-second poll
        // re-enables the button once an ad is reported available.
        ADSPlayButton.interactable = false;
        ImageGrey.OnImageGrey(adsButtonImage);
        ImageGrey.OnImageGrey(adsImage);
        ImageGrey.OnTextGrey(adsButtonText);
        adsButtonText.text = loadstr;
        SDKSupervisorDemo._ins.ShowADS(2, 10, () =>
        {
            SDKSupervisorDemo.GADesignEvent("IncomePower_x" + (GameDataUtils._AllBuffsList[2].mlevel + 1) + "Ads", new string[] { 2 + "" });
            GameController._instance._mapRoot.AddDefineBuff("CashX2");
            profitTimeText.text = GameController._instance._mapRoot.timeTextBuffADS;
            // Guards the angleArrays index in ChangeNeedle, which reads the level after
            // AddDefineBuff has run; a level of 5 or more skips the tween.
            if (GameDataUtils._AllBuffsList[2].mlevel < angleArrays.Length)
            {
                ChangeNeedle();
            }
        });
    }
    private void OnCloseButtonClick()
    {
        // Stops the poll started in InitNeedleState, which otherwise keeps rescheduling itself
        // after the panel closes.
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckDashboardADSButton");
        PanelManager.instance.CloseCurrentPanel();
        SDKSupervisorDemo.GADesignEvent("IncomePower_Close");
    }
    private void ChangeNeedle()
    {
        // Tweens over 0.5 s to the current level's angle and replays the needle animation only
        // after the tween completes.
        needleImage.transform.DOLocalRotate(new Vector3(0, 0, angleArrays[GameDataUtils._AllBuffsList[2].mlevel]), 0.5f).SetEase(Ease.InOutCubic).OnComplete(() =>
        {
            _needleAnimation.Play();
        });
    }
    private void loopCheckDashboardADSButton()
    {
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            // Restores the button only on the change from disabled, clearing the grey materials so
            // the default look returns.
            if (ADSPlayButton.interactable == false)
            {
                ADSPlayButton.interactable = true;
                adsButtonImage.material = null;
                adsImage.material = null;
                adsButtonText.material = null;
            }
            // Shows the next level's minutes, e.g. level 1 gives "+60MIN"; level 4 repeats the
            // last entry as "+120MIN", and any other level leaves the text unchanged.
            if (GameDataUtils._AllBuffsList[2].mlevel <= 3)
            {
                adsButtonText.text = "+" + profitTimeArrays[GameDataUtils._AllBuffsList[2].mlevel + 1] + "MIN";
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel == 4)
            {
                adsButtonText.text = "+" + profitTimeArrays[GameDataUtils._AllBuffsList[2].mlevel] + "MIN";
            }
        }
        else
        {
            if (ADSPlayButton.interactable == true)
            {
                ADSPlayButton.interactable = false;
                ImageGrey.OnImageGrey(adsButtonImage);
                ImageGrey.OnImageGrey(adsImage);
                ImageGrey.OnTextGrey(adsButtonText);
            }
            adsButtonText.text = loadstr;
        }
        // Reschedules itself under a fixed key on every run, so one call from InitNeedleState
        // starts a repeating poll that only OnCloseButtonClick cancels.
        GameController._instance.mLogicScheduler.Schedule(loopCheckDashboardADSButton, 0.5f, "loopCheckDashboardADSButton");
    }
}
