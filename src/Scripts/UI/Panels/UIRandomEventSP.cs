/*
 * OnShow keeps the buff row, fills the title and description from its language keys and sets the
 * given icon. The button adds the buff by its StrID to MapRoot, then dispatches the buffs, then
 * closes the top panel.
 */
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

//The random SP buff on offer: its text and icon; the button applies it (AddDefineBuff, DispatchBuff) and closes.
public class UIRandomEventSP : BaseView
{
    private Text _title, _content, _btnText;
    private Image _icon;
    private RandomContentText _buff;

    private void Awake()
    {
        _title = transform.Find("Panel/Title").GetComponent<Text>();
        _content = transform.Find("Panel/Descript").GetComponent<Text>();
        _icon = transform.Find("Panel/Icon").GetComponent<Image>();
        Button useBtn = transform.Find("Panel/Button").GetComponent<Button>();
        _btnText = useBtn.transform.Find("Text").GetComponent<Text>();
        useBtn.onClick.AddListener(OnUseBtn);
    }

    public void OnShow(RandomContentText buff, Sprite sprite)
    {
        // The row is a struct copy kept until the button is pressed; pressing before any OnShow
        // sends the default null StrID.
        _buff = buff;
        _title.text = GameDataUtils.GetUnitLanguageStr(buff.Title);
        _content.text = GameDataUtils.GetUnitLanguageStr(buff.Content);
        _icon.sprite = sprite;
        _btnText.text = GameDataUtils.GetUnitLanguageStr("Get");
    }

    private void OnUseBtn()
    {
        MapRoot mapRoot = GameController._instance._mapRoot;
        mapRoot.AddDefineBuff(_buff.StrID);
        mapRoot.DispatchBuff();
        PanelManager.instance.CloseCurrentPanel();
    }
}
