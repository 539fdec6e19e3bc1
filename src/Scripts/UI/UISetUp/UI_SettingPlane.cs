/*
 * Runs the settings panel. Awake wires the close, sound, language, privacy, evaluate and Facebook
 * buttons and hides the last three. Onshow localizes the labels, returns to the main pane, matches
 * the sound icons to MSoundManager and checks the toggle for the language code saved under
 * "mLanguage". Choosing a language toggle tells the DB manager to switch and load the strings,
 * dispatches "UIMainLanguageSetting", and calls Onshow again so this panel relabels itself. The
 * language pane replaces the main pane until Onshow runs again.
 */
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

public class UI_SettingPlane : BaseView
{
    Button _btnClose;
    Button _privacy;
    Button _language;
    Button _musicBtn;  
    Button evaluateButton;
    Button facebookButton;
    Image musicOn;
    Image musicOff;
    Transform normalPlane;
    Transform lanuagePlane;

    Toggle[] LanuageToggles;
    Text _lebel;
    Text _evalTex;
    Text _soundTex;
    Text _langTex;
    Text _langPlaneTex;
    Text evaluateText;
    Text faceBookText;

    private void Awake()
    {
        // Toggle index follows the child order under SelectArea, and both switch statements below
        // depend on it; for example, index 3 is Japanese and the code "JP".
        LanuageToggles = transform.Find("Panel_Language/SelectArea").GetComponentsInChildren<Toggle>();
        _btnClose = transform.Find("Button_Close").GetComponent<Button>();
        _privacy = transform.Find("Panel_Setting/Button_Privacy").GetComponent<Button>();
        // Hidden here, though its click handler is still attached; _evalTex is this button's label
        // and gets the "PRIVACY" text.
        _privacy.gameObject.SetActive(false);
        _language = transform.Find("Panel_Setting/Button_Language").GetComponent<Button>();
        _musicBtn = transform.Find("Panel_Setting/Button_Sound").GetComponent<Button>();
        evaluateButton = transform.Find("Panel_Setting/Button_Evaluate").GetComponent<Button>();
        facebookButton = transform.Find("Panel_Setting/Button_FaceBook").GetComponent<Button>();
        evaluateButton.gameObject.SetActive(false);
        facebookButton.gameObject.SetActive(false);
        musicOn = transform.Find("Panel_Setting/Button_Sound/Icon").GetComponent<Image>();
        musicOff = transform.Find("Panel_Setting/Button_Sound/Icon_1").GetComponent<Image>();

        normalPlane = transform.Find("Panel_Setting");
        lanuagePlane = transform.Find("Panel_Language");

        _lebel = transform.Find("Panel_Setting/Title").GetComponent<Text>();
        _evalTex = transform.Find("Panel_Setting/Button_Privacy/Text").GetComponent<Text>();
        _soundTex = transform.Find("Panel_Setting/Button_Sound/Text").GetComponent<Text>();
        _langTex = transform.Find("Panel_Setting/Button_Language/Text").GetComponent<Text>();
        _langPlaneTex = transform.Find("Panel_Language/Title").GetComponent<Text>();
        evaluateText = evaluateButton.transform.Find("Text").GetComponent<Text>();
        faceBookText = facebookButton.transform.Find("Text").GetComponent<Text>();
        _btnClose.onClick.AddListener(ClosePlane);
        _privacy.onClick.AddListener(OnPrivacy);
        _musicBtn.onClick.AddListener(OnclickMusic);
        evaluateButton.onClick.AddListener(OnEvaluate);
        facebookButton.onClick.AddListener(OnFaceBook);
        _language.onClick.AddListener(OpenLanguageWin);

        for (int i = 0; i < LanuageToggles.Length; i++)
        {
            // All toggles share one handler, which finds the selection by scanning the toggles
            // rather than by the sender.
            LanuageToggles[i].onValueChanged.AddListener(OnlanguageToggleChange);
        }
    }
    private void OnlanguageToggleChange(bool ison)
    {
        // onValueChanged also fires for a toggle being turned off; only the turn-on call goes on,
        // and the scan acts on the first toggle it finds on.
        if (ison)
        {
            for (int i = 0; i < LanuageToggles.Length; i++)
            {
                if (LanuageToggles[i].isOn)
                {
                    switch (i)
                    {
                        case 0:
                            SettingLanguage(SystemLanguage.English);
                    break;
                        case 1:
                            SettingLanguage(SystemLanguage.ChineseTraditional);
                            break;
                        case 2:
                            SettingLanguage(SystemLanguage.French);
                            break;
                        case 3:
                            SettingLanguage(SystemLanguage.Japanese);
                            break;
                        case 4:
                            SettingLanguage(SystemLanguage.German);
                            break;
                        case 5:
                            SettingLanguage(SystemLanguage.Korean);
                            break;
                        case 6:
                            SettingLanguage(SystemLanguage.Dutch);
                            break;
                        case 7:
                            SettingLanguage(SystemLanguage.Arabic);
                            break;
                        case 8:
                            SettingLanguage(SystemLanguage.Russian);
                            break;
                        default:
                            break;
                    }
                    // This is dispatched after the language is loaded, so listeners read the new
                    // strings. Onshow then relabels this panel; setting isOn on a toggle that is
                    // already on raises no new onValueChanged, because Unity notifies only on a
                    // change.
                    CEventMonitor<CEventObj>.DisPatchEvent("UIMainLanguageSetting");
                    Onshow();
                    return;
                }
            }
        }
    }
    void SettingLanguage(SystemLanguage _language)
    {
        // The language is chosen first and its data loaded second.
        SDKSupervisorDemo._ins._dBManager.ChooseLanguageFirst(_language);
        SDKSupervisorDemo._ins._dBManager.LoadlanguageInfor();
    }
    void ClosePlane()
    {
        PanelManager.instance.CloseCurrentPanel();

    }
    void OnPrivacy()
    {
        GameController._instance.OpenEUAgreement();
    }
    void OnEvaluate()
    {
        Application.OpenURL(SDKSupervisorDemo._ins.GetReviewUrl());
    }
    void OnFaceBook()
    {
        Application.OpenURL(GameDataUtils._FaceBookUrl);
    }
    void OnclickMusic()
    {
        // The visible icon stands for the current sound state; MSoundManager is not queried here.
        if (musicOn.gameObject.activeSelf)
        {
            MSoundManager.StopAllSound();
            musicOn.gameObject.SetActive(false);
            musicOff.gameObject.SetActive(true);
        }
        else
        {
            MSoundManager.OpenAllSound();
            musicOn.gameObject.SetActive(true);
            musicOff.gameObject.SetActive(false);
        }
    }
    void OpenLanguageWin()
    {
        normalPlane.gameObject.SetActive(false);
        // Only the pane visibility changes; Onshow switches back to the main pane.
        lanuagePlane.gameObject.SetActive(true);
    }
    public void Onshow()
    {
        _lebel.text = GameDataUtils.GetUnitLanguageStr("Setting");
        _evalTex.text = GameDataUtils.GetUnitLanguageStr("PRIVACY");
        _soundTex.text = GameDataUtils.GetUnitLanguageStr("SOUND");
        _langTex.text = GameDataUtils.GetUnitLanguageStr("LANGUAGE");
        _langPlaneTex.text = GameDataUtils.GetUnitLanguageStr("Language");
        evaluateText.text = GameDataUtils.GetUnitLanguageStr("EVALUATE");
        normalPlane.gameObject.SetActive(true);
        lanuagePlane.gameObject.SetActive(false);
    
        // Only the off case is set here; when all volume is on, the icons keep whatever state they
        // already have.
        if (!MSoundManager.isAllVolumeOn())
        {
            musicOn.gameObject.SetActive(false);
            musicOff.gameObject.SetActive(true);
        }

        // Maps the saved code to the toggle order from Awake; a missing or unknown code checks
        // nothing. If the matching toggle was off, turning it on raises onValueChanged, which runs
        // the language handler and Onshow again. The nested Onshow finds that toggle already on,
        // so no further event follows.
        switch (PlayerPrefs.GetString("mLanguage"))
        {
            case "EN":
                LanuageToggles[0].isOn = true;
                break;
            case "CN":
                LanuageToggles[1].isOn = true;
                break;
            case "JP":
                LanuageToggles[3].isOn = true;
                break;
            case "DE":
                LanuageToggles[4].isOn = true;
                break;
            case "KR":
                LanuageToggles[5].isOn = true;
                break;
            case "FR":
                LanuageToggles[2].isOn = true;
                break;
            case "NED":
                LanuageToggles[6].isOn = true;
                break;
            case "AR":
                LanuageToggles[7].isOn = true;
                break;
            case "RU":
                LanuageToggles[8].isOn = true;
                break;

        }
    }
}
