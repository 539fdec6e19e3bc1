/*
 * Runs the achievements panel. Awake caches the labels and the close button. OnShow sets the
 * localized text and starts LoopCheckAds, which reschedules itself every 2 seconds under the key
 * "LoopCheckAds". Closing plays the button animation, closes the panel 0.25 seconds later and
 * cancels that loop.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;



public class UIAchievements : BaseView
{
    Button closeBtn;
    Animation closeBtnAnim;
    Text _closeTex;
    Text _lebel;
    AchivementsCustonScrollCtrl achivementsCustonScrollCtrl;
    bool isclose;
    private void Awake()
    {
        _lebel = transform.Find("Panel/Text").GetComponent<Text>();
        _closeTex = transform.Find("Panel/Button_Close/Image/Text").GetComponent<Text>();

        achivementsCustonScrollCtrl = transform.Find("Scroll View").GetComponent<AchivementsCustonScrollCtrl>();
        closeBtn = transform.Find("Panel/Button_Close/Image").GetComponent<Button>();
        closeBtnAnim= closeBtn.GetComponent<Animation>();
        closeBtn.onClick.AddListener(OnCloseBtn);
    }

    private void OnCloseBtn()
    {
        // isclose blocks repeat clicks during the 0.25 second delay; only the scheduled callback
        // clears it.
        if (isclose)
        {
            return;
        }
        closeBtnAnim.Play();
        isclose = true;
        SDKSupervisorDemo.GADesignEvent("Achieve_Click_Close");      
        GameController._instance.mLogicScheduler.Schedule(() => {
            PanelManager.instance.CloseCurrentPanel();
            isclose = false;
        }, 0.25f, string.Empty);

        // Without this, the polling started in OnShow keeps running after the panel is closed.
        GameController._instance.mLogicScheduler.UnSchedule("LoopCheckAds");
    }

    public void OnShow()
    {
        SDKSupervisorDemo.GADesignEvent("Achieve_Appear");
        _lebel.text = GameDataUtils.GetUnitLanguageStr("Achievements");
        _closeTex.text = GameDataUtils.GetUnitLanguageStr("Close");
        LoopCheckAds();
    }
    void LoopCheckAds()
    {
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            // This is sent only while a video ad is available, so listeners on this event hear
            // from it only when an ad can be shown.
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem", null);
        }
        GameController._instance.mLogicScheduler.Schedule(LoopCheckAds, 2f, "LoopCheckAds");
    }
}
