/*
 * Drives a reward-collection panel. OnShow or OnShowFastCash stores a pending amount in _money and
 * sets up the buttons, and a button click credits that amount to GameDataUtils._currentMoney,
 * dispatches money events and closes the panel through ResetUI. The second button plays a video
 * ad: for a collect it pays double, while for an offline reward the first ad only moves the panel
 * to a stage where adsGatherMultiple is 2, and the next ad pays five times. The button's
 * availability follows SDKSupervisorDemo._ins.HasVideoADS, polled through named scheduler tasks
 * that ResetUI cancels.
 */
using System;
using DG.Tweening;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;

public class UIGather : BaseView
{
    private Button _mGather;
    private Button _mGatherDouble;
    private Button _mGatherFastOnly;
    private Animation _mGatherAnim;
    private Animation _mGatherDoubleAnim;
    private Animation _mGatherFastOnlyAnim;
    private Animation _mGatherMoneyAnimation;

    private Text _mtopLabel;
    private Text _mGlodLabel;
    private Text _mGatherText;
    private Text _mGatherDoubleText;
    private Text _mGatherFastOnlyText;

    /// <summary>
    /// Pending amount for the current showing. It is set by OnShow or OnShowFastCash, multiplied in
    /// place by the payout paths and zeroed when paid, so the zero checks in Gather, OnDoubleGather
    /// and OnGatherFastOnly stop a second payout.
    /// </summary>
    private BigInteger _money;

    private Image adsImage;
    /// <summary>
    /// True for an ordinary collect, false for an offline reward; it picks the analytics event
    /// names, the ad placement ids and whether the second-stage switch applies.
    /// </summary>
    private bool _isCollect;
    private CEventObj cEvent;

    private bool isthishasAds;
    /// <summary>
    /// Is 1 in the first stage and 2 after the offline double ad has been watched; only OnShow
    /// resets it to 1.
    /// </summary>
    private int adsGatherMultiple;

    /// <summary>
    /// normalSprite and normalColor keep the double button's look from the prefab, so OnShow can
    /// undo the red sprite and white tint set in the second stage.
    /// </summary>
    private Sprite normalSprite;
    private Sprite redSprite;

    private Color normalColor;
    private Color _mGlodLabelNormalColor;
    protected PPTextureManage pPTextureManage;
    protected string texStrPath;

    /// <summary>
    /// Tween state for GatherNumAnimation, kept in fields because the DOTween getter and setter
    /// lambdas read and write startNum across frames.
    /// </summary>
    private string moneyNum;
    private string endNum;
    private string endUnit;
    private float startNum;

    /// <summary>
    /// Looks up children by fixed paths; a renamed child makes Transform.Find return null and the
    /// following GetComponent call throw. The double button starts greyed until OnShow checks ad
    /// availability.
    /// </summary>
    private void Awake() {
        _mGather = transform.Find("Panel_Gather/Button_Gather").GetComponent<Button>();
        _mGatherDouble = transform.Find("Panel_Gather/Button_Double").GetComponent<Button>();
        _mGatherFastOnly = transform.Find("Panel_Gather/Button_GatherFastOnly").GetComponent<Button>();
        adsImage = _mGatherDouble.transform.Find("com/Image").GetComponent<Image>();
        _mGatherAnim = _mGather.GetComponent<Animation>();
        _mGatherDoubleAnim = _mGatherDouble.GetComponent<Animation>();
        _mGatherFastOnlyAnim = _mGatherFastOnly.GetComponent<Animation>();

        _mGatherText = _mGather.transform.Find("com/Text").GetComponent<Text>();
        _mGatherDoubleText = _mGatherDouble.transform.Find("com/Text").GetComponent<Text>();
        _mGatherFastOnlyText = _mGatherFastOnly.transform.Find("com/Text").GetComponent<Text>();

        _mtopLabel = transform.Find("Panel_Gather/Text").GetComponent<Text>();
        _mGlodLabel = transform.Find("Panel_Gather/Money").GetComponent<Text>();

        _mGatherMoneyAnimation = _mGlodLabel.GetComponent<Animation>();

        pPTextureManage = PPTextureManage.getInstance();
        texStrPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        normalSprite = _mGatherDouble.image.sprite;
        normalColor = adsImage.color;
        _mGlodLabelNormalColor = _mGlodLabel.color;
        redSprite = pPTextureManage.LoadAtlasSprite(texStrPath, "Button_Blue");

        _mGather.onClick.AddListener(OnGather);
        _mGatherDouble.onClick.AddListener(OnDoubleGather);
        _mGatherFastOnly.onClick.AddListener(OnGatherFastOnly);

        ImageGrey.OnImageGrey(_mGatherDouble.image);
        cEvent = new CEventObj();
    }

    /// <summary>
    /// Counts ball options with IsUpgrades set; callers send the extra "notNewPlayer" events when
    /// the count is 3 or more.
    /// </summary>
    private int CaculateUnluck()
    {
        int count = 0;
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            if (GameDataUtils._ballOptionData[i].IsUpgrades)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Polls every 0.1 s under the key "loopCheckAdsShowState" until a video ad is ready, then
    /// enables the double button with an "X2" label and clears the grey materials. It stops
    /// rescheduling itself once an ad is ready; ResetUI and the double-ad callback cancel it
    /// earlier.
    /// </summary>
    private void loopCheckAdsShowState() {
        if (SDKSupervisorDemo._ins.HasVideoADS) {
            _mGatherDouble.interactable = true;
            _mGatherDouble.image.material = null;
            adsImage.material = null;
            _mGatherDoubleText.material = null;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Gather") + " X2";
            return;
        } else {
            GameController._instance.mLogicScheduler.Schedule(loopCheckAdsShowState, 0.1f, "loopCheckAdsShowState");
        }
    }

    /// <summary>
    /// Alternate entry that shows only the single done button, so the amount is paid by
    /// OnGatherFastOnly with no ad and no multiplier.
    /// </summary>
    public void OnShowFastCash(BigInteger money) {
        _mGather.gameObject.SetActive(false);
        _mGatherDouble.gameObject.SetActive(false);
        _mGatherFastOnly.gameObject.SetActive(true);
        _mGlodLabel.color = _mGlodLabelNormalColor;
        _money = money;
        _mtopLabel.text = GameDataUtils.GetUnitLanguageStr("UIGather_0");
        _mGlodLabel.text = GameDataUtils.getUnitOnePointString(money, 1);
        _mGatherFastOnlyText.text = GameDataUtils.GetUnitLanguageStr("Done!");
    }

    /// <summary>
    /// Undoes everything the second stage may have changed in an earlier showing before it takes
    /// the new amount, because the same view object is shown again.
    /// </summary>
    public void OnShow(BigInteger money, bool isCollect) {
        adsGatherMultiple = 1;
        this._mGatherDouble.image.sprite = normalSprite;
        adsImage.color = normalColor;
        _mGatherDoubleText.color = normalColor;
        _mGatherDoubleText.transform.localScale = Vector2.one;
        _mGlodLabel.color = _mGlodLabelNormalColor;
        _mGather.gameObject.SetActive(true);
        _mGatherDouble.gameObject.SetActive(true);
        _mGatherFastOnly.gameObject.SetActive(false);
        _mGatherText.text = GameDataUtils.GetUnitLanguageStr("Gather");
        _isCollect = isCollect;
        if (isCollect) {
            if (!GameDataUtils.IsinGuidance) {
                SDKSupervisorDemo.GADesignEvent("Gather_Appear");
            }
            _mtopLabel.text = GameDataUtils.GetUnitLanguageStr("UIGather_0");
        }
        else {
            SDKSupervisorDemo.GADesignEvent("OffLine_Appear");
            _mtopLabel.text = GameDataUtils.GetUnitLanguageStr("UIGather_1");
        }
        // The label counts up from 0 to the amount over 1.5 s.
        GatherNumAnimation(money, 1);
        _money = money;

        if (SDKSupervisorDemo._ins.HasVideoADS) {
            _mGatherDouble.interactable = true;
            _mGatherDouble.image.material = null;
            adsImage.material = null;
            _mGatherDoubleText.material = null;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Gather") + " X2";
        }
        else {
            _mGatherDouble.interactable = false;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Loading...");
            ImageGrey.OnTextGrey(_mGatherDoubleText);
            ImageGrey.OnImageGrey(adsImage);
            ImageGrey.OnImageGrey(_mGatherDouble.image);
            // Cancels any poll still pending before starting a new one, so only one loop runs.
            GameController._instance.mLogicScheduler.UnSchedule("loopCheckAdsShowState");
            loopCheckAdsShowState();
        }

        // During the guidance step, the guidance overlay targets the single gather button and
        // closes the current panel when it is clicked.
        if (GameController._instance._mapRoot.guidancethreePoint && GameDataUtils.IsinGuidance) {
            GameController._instance.OpenGuidanceUICtrl(_mGather.image).hasClick = () => {
                SDKSupervisorDemo.GADesignEvent("Guide_Gather2");
                SDKSupervisorDemo._ins.FBDataTrutorial(1);
                PanelManager.instance.CloseCurrentPanel();
            };
        }

    }

    /// <summary>
    /// Splits the formatted amount into a number and one trailing unit character, then tweens the
    /// number. If the format gives "12.5K", endNum is "12.5" and endUnit is "K"; multiple 1 runs 0
    /// to 12.5 and multiple 2 runs 12.5 to 25.0, each over 1.5 s, writing text such as "25.0K" on
    /// every update. Only the label changes; _money is untouched.
    /// </summary>
    private void GatherNumAnimation(BigInteger money, int multiple) {
        startNum = 0;
        moneyNum = GameDataUtils.getUnitOnePointString(money, 1);
        endNum = moneyNum.Substring(0, moneyNum.Length - 1);
        if (multiple == 2) {
            startNum = float.Parse(endNum);
        }

        endUnit = moneyNum.Substring(moneyNum.Length - 1, 1);
        DOTween.To(() => startNum, x => startNum = x, float.Parse(endNum) * multiple, 1.5f).OnUpdate(() => {
            _mGlodLabel.text = startNum.ToString("0.0") + endUnit;
        });
    }

    /// <summary>
    /// Handles the single-amount click. For offline rewards it first adds _money through
    /// AddCurrentExpUnit, doubled in place if the ad stage was reached (100 becomes 200). Gather
    /// then credits that same value to the money total.
    /// </summary>
    private void OnGather() {
        if (_isCollect) {
            if (!GameDataUtils.IsinGuidance) {
                SDKSupervisorDemo.GADesignEvent("Gather_x1Click");
            }
            if (CaculateUnluck() >= 3) {
                SDKSupervisorDemo.GADesignEvent("Gather_notNewPlayer_x1Click");
            }
        }
        else {
            if (adsGatherMultiple == 1) {
                SDKSupervisorDemo.GADesignEvent("OffLine_x1Click");
                GameController._instance.AddCurrentExpUnit(_money);
                if (CaculateUnluck() >= 3) {
                    SDKSupervisorDemo.GADesignEvent("OffLine_notNewPlayer_x1Click");
                }
            }
            else if (adsGatherMultiple == 2) {
                _money *= 2;
                GameController._instance.AddCurrentExpUnit(_money);
                SDKSupervisorDemo.GADesignEvent("OffLinex5_x1Click");
                if (CaculateUnluck() >= 3) {
                    SDKSupervisorDemo.GADesignEvent("OffLine_notNewPlayer_x1Click");
                }
            }
        }
        _mGatherAnim.Play();
        Gather();
    }

    /// <summary>
    /// Common payout: it returns on zero, adds _money to the total, copies it into cEvent and
    /// zeroes it before dispatching. isHasShowADS is true when called from an ad callback and
    /// suppresses the extra placement ad; for offline rewards that ad is also skipped in the second
    /// stage.
    /// </summary>
    private void Gather(bool isHasShowADS = false) {
        if (_money == 0) return;
        GameDataUtils._currentMoney += _money;
        cEvent._Money = _money;
        _money = 0;
        if (_isCollect) {
            CommonFlowEventMonitor._ins.DispatchDBEvent("GatherMoney", cEvent);
            if (!isHasShowADS) {
                SDKSupervisorDemo._ins.ShowADS(ADType.Custom, 2, delegate {
                    SDKSupervisorDemo.GADesignEvent("Gather_x1Click_Ads", new string[1] { "1" });
                });
            }
        }
        else {
            if (!isHasShowADS && adsGatherMultiple == 1) {
                SDKSupervisorDemo._ins.ShowADS(ADType.Custom, 3, delegate {
                    SDKSupervisorDemo.GADesignEvent("OffLine_x1Click_Ads", new string[1] { "1" });
                });
            }
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
        }
        ResetUI();
    }

    /// <summary>
    /// Plays a video ad with placement 6 for collects or 7 for offline rewards. For a collect, the
    /// callback doubles the amount and pays it. In the offline first stage it pays nothing and
    /// moves to stage 2, showing the doubled number and polling for the next ad. In the offline
    /// second stage it multiplies by 5 (100 becomes 500), adds the result through AddCurrentExpUnit
    /// and pays it through Gather.
    /// </summary>
    private void OnDoubleGather() {
        if (_money == 0) return;
        _mGatherDoubleAnim.Play();
        var strid = 0;
        if (_isCollect) {
            strid = 6;
            SDKSupervisorDemo.GADesignEvent("Gather_x2Click");
        }
        else {
            strid = 7;
            if (adsGatherMultiple == 1) {
                SDKSupervisorDemo.GADesignEvent("OffLine_x2Click");
            }
        }
        if (adsGatherMultiple == 2) {
            SDKSupervisorDemo.GADesignEvent("OffLinex5_x5Click");
        }
        SDKSupervisorDemo._ins.ShowADS(ADType.Video, strid, delegate {
            if (_isCollect) {
                _money *= 2;
                Gather(true);
                SDKSupervisorDemo.GADesignEvent("Gather_x2Click_Ads", new string[1] { "2" });
            }
            else {
                if (adsGatherMultiple == 1) {
                    SDKSupervisorDemo.GADesignEvent("OffLine_x2Click_Ads", new string[1] { "2" });
                    adsGatherMultiple = 2;
                    // The 0.1 s poll is replaced by the once-per-second FiveMultipleGather poll
                    // started below.
                    GameController._instance.mLogicScheduler.UnSchedule("loopCheckAdsShowState");
                    _mtopLabel.text = GameDataUtils.GetUnitLanguageStr("UIGather_2");
                    GatherNumAnimation(_money, 2);
                    _mGatherMoneyAnimation.Play();
                    this._mGatherDouble.image.sprite = redSprite;
                    adsImage.color = Color.white;
                    _mGatherDoubleText.color = Color.white;
                    FiveMultipleGather();
                    SDKSupervisorDemo.GADesignEvent("OffLinex5_Appear");
                }
                else if (adsGatherMultiple == 2) {
                    _money *= 5;
                    GameController._instance.AddCurrentExpUnit(_money);
                    Gather(true);
                    SDKSupervisorDemo.GADesignEvent("OffLinex5_x5Click_Ads", new string[1] { "2" });
                }
            }
        });
    }

    /// <summary>
    /// Credits the amount directly and dispatches "UpdateTextMoney", with no ad and no analytics
    /// event.
    /// </summary>
    private void OnGatherFastOnly() {
        if (_money == 0) return;
        _mGatherFastOnlyAnim.Play();
        GameDataUtils._currentMoney += _money;
        cEvent._Money = _money;
        _money = 0;
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
        ResetUI();
    }

    /// <summary>
    /// Sends the coin animation event and cancels both ad polls so that none runs after the panel
    /// closes, then closes it after 0.1 s. During the guidance step it also ends the guidance and
    /// closes one more panel first.
    /// </summary>
    private void ResetUI() {
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckAdsShowState");
        GameController._instance.mLogicScheduler.UnSchedule("FiveMultipleGather");
        GameController._instance.mLogicScheduler.Schedule(delegate {
            if (GameController._instance._mapRoot.guidancethreePoint && GameDataUtils.IsinGuidance) {
                GameController._instance._mapRoot.EndOftheGuidance();
                PanelManager.instance.CloseCurrentPanel();
            }
            PanelManager.instance.CloseCurrentPanel();
        }, 0.1f, String.Empty);
    }

    /// <summary>
    /// Second-stage counterpart of loopCheckAdsShowState: it labels the button "X5" when a video is
    /// ready. Otherwise it greys the button, shows the loading text and retries every 1 s under the
    /// key "FiveMultipleGather".
    /// </summary>
    private void FiveMultipleGather() {
        if (SDKSupervisorDemo._ins.HasVideoADS) {
            _mGatherDouble.interactable = true;
            _mGatherDouble.image.material = null;
            adsImage.material = null;
            _mGatherDoubleText.material = null;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Gather") + " X5";
        }
        else {
            _mGatherDouble.interactable = false;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Loading...");
            ImageGrey.OnTextGrey(_mGatherDoubleText);
            ImageGrey.OnImageGrey(adsImage);
            ImageGrey.OnImageGrey(_mGatherDouble.image);
            GameController._instance.mLogicScheduler.Schedule(FiveMultipleGather, 1, "FiveMultipleGather");
        }
    }
}
