/*
 * OnShow keeps the vehicle index, sell and cost values for the buttons and shows worth and sell
 * with a unit letter. The diamond button is enabled and ungreyed only while the player holds at
 * least 10 diamonds. Both upgrade paths pass the same values to MapRoot with a type code, then
 * close the top panel.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine.UI;

//Ten levels of a vehicle at once: free by rewarded video, or for 10 diamonds; or close.
public class UILevelUpgrade : BaseView
{
    private Text _title, _worthText, _sellText, _freeText, _gemText;
    private Button _gemBtn;
    private int _index;
    private BigInteger _sell, _cost;

    private void Awake()
    {
        _title = transform.Find("Panel/Title").GetComponent<Text>();
        _worthText = transform.Find("Panel/Worth").GetComponent<Text>();
        _sellText = transform.Find("Panel/Sell").GetComponent<Text>();
        Button freeBtn = transform.Find("Panel/Button_Free").GetComponent<Button>();
        _gemBtn = transform.Find("Panel/Button_Gem").GetComponent<Button>();
        _freeText = freeBtn.transform.Find("Text").GetComponent<Text>();
        _gemText = _gemBtn.transform.Find("Text").GetComponent<Text>();
        // The upgrade runs as the video's done callback, so it waits on the ads service; 14 is the
        // place code recorded for this prompt.
        freeBtn.onClick.AddListener(() => SDKSupervisorDemo._ins.ShowADS(ADType.Video, 14, () => Upgrade(0)));
        _gemBtn.onClick.AddListener(() => Upgrade(1));
        transform.Find("Panel/Button_Close").GetComponent<Button>().onClick.AddListener(() => PanelManager.instance.CloseCurrentPanel());
    }

    public void OnShow(int index, BigInteger worth, BigInteger sell, BigInteger cost)
    {
        _index = index;
        _sell = sell;
        _cost = cost;
        _title.text = GameDataUtils.GetUnitLanguageStr("UILevelUpgrade_0");
        _worthText.text = "$" + GameDataUtils.getUnitOnePointString(worth);
        _sellText.text = "$" + GameDataUtils.getUnitOnePointString(sell);
        _freeText.text = GameDataUtils.GetUnitLanguageStr("Free");
        _gemText.text = "10";
        _gemBtn.interactable = GameDataUtils._currentDiamond >= 10f;
        // Setting the material to null removes the shared grey material that OnImageGrey put on.
        if (_gemBtn.interactable)
            _gemBtn.image.material = null;
        else
            ImageGrey.OnImageGrey(_gemBtn.image);
    }

    //type 0: by video, 1: for 10 diamonds (MapRoot takes them).
    private void Upgrade(int type)
    {
        GameController._instance._mapRoot.FreetoUpgradeBall10Time(_index, _sell, _cost, type);
        PanelManager.instance.CloseCurrentPanel();
    }
}
