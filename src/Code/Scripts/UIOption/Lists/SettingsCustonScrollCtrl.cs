/*
 * Fills the settings list with one row per settings entry in Awake and again on each
 * "SettingsCustonScrollCtrl" dispatch, giving each row the entry at its index.
 */
using CommonWorkFlow;

//The settings list: one UISettingsOptionItem per GameDataUtils._SettingsOptionData row.
public class SettingsCustonScrollCtrl : BaseController<OptionData>
{
    protected override void Awake()
    {
        base.Awake();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SettingsCustonScrollCtrl", UpdataItems);
        UpdataItems(null, null);
    }

    private void UpdataItems(string str, CEventObj cobj)
    {
        Refresh<UISettingsOptionItem>(GameDataUtils._SettingsOptionData, (row, i) => row.UpdateContent(_items[i]));
    }
}
