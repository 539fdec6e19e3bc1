/*
 * Finds its texts and buttons by child path once in Awake, so the prefab must keep these names.
 * OnShow fills the texts in the chosen language and records an appear event. Both buttons close
 * the top panel of the PanelManager stack.
 */
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

//The rating prompt: rate (opens the store's review page, remembered in isHasGuidedScore) or close.
public class UIGuidedScore : BaseView
{
    private Text _title, _content, _rateText, _closeText;

    private void Awake()
    {
        _title = transform.Find("Panel/Title").GetComponent<Text>();
        _content = transform.Find("Panel/Descript").GetComponent<Text>();
        Button rateBtn = transform.Find("Panel/Button_Rate").GetComponent<Button>();
        Button closeBtn = transform.Find("Panel/Button_Close").GetComponent<Button>();
        _rateText = rateBtn.transform.Find("Text").GetComponent<Text>();
        _closeText = closeBtn.transform.Find("Text").GetComponent<Text>();
        rateBtn.onClick.AddListener(OnRateBtn);
        closeBtn.onClick.AddListener(() => PanelManager.instance.CloseCurrentPanel());
    }

    public void OnShow()
    {
        SDKSupervisorDemo.GADesignEvent("Rate_Appear");
        _title.text = GameDataUtils.GetUnitLanguageStr("EVALUATE");
        _content.text = GameDataUtils.GetUnitLanguageStr("UIGuidedScore_0");
        _rateText.text = GameDataUtils.GetUnitLanguageStr("Rate");
        _closeText.text = GameDataUtils.GetUnitLanguageStr("Close");
    }

    private void OnRateBtn()
    {
        SDKSupervisorDemo.GADesignEvent("Rate_Click");
        Application.OpenURL(SDKSupervisorDemo._ins.GetReviewUrl());
        // Only the rate button sets this saved flag; closing leaves it unchanged.
        GameDataUtils.isHasGuidedScore = true;
        // CloseCurrentPanel hides whatever is on top of the stack, which is this panel only if it
        // was opened last.
        PanelManager.instance.CloseCurrentPanel();
    }
}
