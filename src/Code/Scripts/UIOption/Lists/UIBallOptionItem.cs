using CommonWorkFlow;
using UnityEngine.UI;

//A vehicle row: name, worth per piece, price on the button (lock or level-up tips); greyed while unaffordable.
//Pressing buys or upgrades the vehicle (held, again and again).
public class UIBallOptionItem : UIOptionItem
{
    public Image ButtonImage
    {
        get { return ImageBtn; }
    }

    public override void UpdateContent(OptionData item)
    {
        _CurrentItem = item;
        indexID = item._indexID;
        _lebel.text = GameDataUtils.GetUnitLanguageStr(item._mlebel);
        _LebelScend.text = "$" + GameDataUtils.getUnitOnePointString(item._mlebelPrice);
        _LebelBtnText.text = GameDataUtils.getUnitOnePointString(item._mlebelBtntext);
        _icon.sprite = item._msprite;
        _TipsImage.sprite = item.isLock ? iconLock : lvup;
        if (item.isNeedGery)
        {
            _btn.interactable = false;
            ImageGrey.OnTextGrey(_LebelBtnText);
            ImageGrey.OnImageGrey(ImageBtn);
            ImageGrey.OnImageGrey(_TipsImage);
        }
        else
        {
            _btn.interactable = true;
            _LebelBtnText.material = null;
            ImageBtn.material = null;
            _TipsImage.material = null;
        }
    }

    protected override void UpgradesEvent()
    {
        GameController._instance._mapRoot.BuyOrUpgrateItemBall(indexID);
    }
}
