using CommonWorkFlow;

//The machine upgrades: one UIPartsOptionItem per GameDataUtils._PartsOptionData row; MapRoot marks the part
//that a video may upgrade for free ("AddAppointBallData") and clears it ("DeleteAppointBallData").
public class PatrsCustonScrollCtrl : BaseController<OptionData>
{
    protected override void Awake()
    {
        base.Awake();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataPatrsScrollItem", UpdataItems);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("AddAppointBallData", (str, cobj) => SetVedioState(cobj.partIndex, true));
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("DeleteAppointBallData", (str, cobj) => SetVedioState(cobj.partIndex, false));
        UpdataItems(null, null);
    }

    private void UpdataItems(string str, CEventObj cobj)
    {
        Refresh<UIPartsOptionItem>(GameDataUtils._PartsOptionData, (row, i) => row.UpdateContent(_items[i]));
    }

    private void SetVedioState(int index, bool isVedio)
    {
        OptionData option = GameDataUtils._PartsOptionData[index];
        option.isVedioState = isVedio;
        GameDataUtils._PartsOptionData[index] = option;
        UpdataItems(null, null);
    }
}
