/*
 * Fills the shop with one row per shop entry in Awake and again on each "ShopCustonScrollCtrl"
 * dispatch, giving each row the entry at its index.
 */
using CommonWorkFlow;

//The shop: one UIShopOptionItem per GameDataUtils._ShopOptionData row.
public class ShopCustonScrollCtrl : BaseController<OptionData>
{
    protected override void Awake()
    {
        base.Awake();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShopCustonScrollCtrl", UpdataItems);
        UpdataItems(null, null);
    }

    private void UpdataItems(string str, CEventObj cobj)
    {
        Refresh<UIShopOptionItem>(GameDataUtils._ShopOptionData, (row, i) => row.UpdateContent(_items[i]));
    }
}
