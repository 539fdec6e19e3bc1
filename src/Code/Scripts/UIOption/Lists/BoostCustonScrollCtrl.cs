/*
 * Fills the boost list with one row per boost entry in Awake, then again on "UpdataBootScrollItem"
 * or "UpGentext", which are dispatched after diamonds change, so rows re-check affordability.
 */
using CommonWorkFlow;

//The permanent boosts (CashX4, CashX8, CashX16, CashX32): one UIBoostOptionItem per GameDataUtils._BoostOptionData row.
public class BoostCustonScrollCtrl : BaseController<OptionData>
{
    protected override void Awake()
    {
        base.Awake();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataBootScrollItem", UpdataItems);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpGentext", UpdataItems);
        UpdataItems(null, null);
    }

    private void UpdataItems(string str, CEventObj cobj)
    {
        Refresh<UIBoostOptionItem>(GameDataUtils._BoostOptionData, (row, i) => row.UpdateContent(_items[i]));
    }
}
