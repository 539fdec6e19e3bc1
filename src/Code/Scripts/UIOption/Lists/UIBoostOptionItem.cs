/*
 * A boost row priced in diamonds. UpdateContent enables the button only while the current diamonds
 * cover the price. A click spends them, adds the boost through MapRoot and dispatches UpGentext so
 * the rows re-check.
 */
using CommonWorkFlow;
using UnityEngine.EventSystems;

//A boost row: bought with diamonds (_mlebelBtntext of them) for a permanent income multiplier; greyed while diamonds are short.
public class UIBoostOptionItem : UIOptionItem
{
    public override void UpdateContent(OptionData item)
    {
        _CurrentItem = item;
        _lebel.text = item._mlebel;
        _LebelScend.text = GameDataUtils.GetUnitLanguageStr(item._mScnedLabel);
        _LebelBtnText.text = item._mlebelBtntext.ToString();
        _icon.sprite = item._msprite;
        // Compared as floats: 30 diamonds against a price of 50 greys the row.
        if (GameDataUtils._currentDiamond < (float)item._mlebelBtntext)
        {
            _btn.interactable = false;
            ImageGrey.OnTextGrey(_LebelBtnText);
            ImageGrey.OnImageGrey(ImageBtn);
        }
        else
        {
            _btn.interactable = true;
            _LebelBtnText.material = null;
            ImageBtn.material = null;
        }
    }

    /// <summary>
    /// Only swaps the sprite: no animation and no UpgradesEvent, and isup stays true, so Update
    /// never repeats.
    /// </summary>
    protected override void OnItemPointDown(BaseEventData data)
    {
        if (_btn.interactable)
            ImageBtn.sprite = buttonClick;
    }

    public override void OnBtnClick()
    {
        // The click comes through the event trigger, which fires even on a non-interactable
        // button, so the state is checked here.
        if (!_btn.interactable)
            return;
        GameDataUtils._currentDiamond -= (float)_CurrentItem._mlebelBtntext;
        GameController._instance._mapRoot.AddDefineBuff(_CurrentItem._mStrID);
        SDKSupervisorDemo.GADesignEvent("Boost_" + _CurrentItem._mStrID);
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
    }

    protected override void UpgradesEvent()
    {
    }
}
