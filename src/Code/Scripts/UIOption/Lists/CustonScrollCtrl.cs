using CommonWorkFlow;
using UnityEngine.UI;

//The vehicle list: one UIBallOptionItem per GameDataUtils._ballOptionData row.
public class CustonScrollCtrl : BaseController<OptionData>
{
    protected override void Awake()
    {
        base.Awake();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataBallScrollItem", UpdataItems);
        UpdataItems(null, null);
    }

    private void UpdataItems(string str, CEventObj cobj)
    {
        Refresh<UIBallOptionItem>(GameDataUtils._ballOptionData, (row, i) => row.UpdateContent(_items[i]));
    }

    //The tutorial points at the first vehicle's button.
    public Image GetGuidanceImage()
    {
        return ((UIBallOptionItem)_rows[0]).ButtonImage;
    }
}
