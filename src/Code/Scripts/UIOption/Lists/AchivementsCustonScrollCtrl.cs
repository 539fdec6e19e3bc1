/*
 * Keeps the achievement list at one row per achievement entry, rebuilding it on every enable and
 * on each "UpdataAchievementsScrollItem" dispatch; each row fills itself from its index.
 */
using CommonWorkFlow;

//The achievements: one UIAchievementItem per GameDataUtils._achievementsData row.
public class AchivementsCustonScrollCtrl : BaseController<AchievementOptionData>
{
    protected override void Awake()
    {
        base.Awake();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataAchievementsScrollItem", UpdataItems);
    }

    private void OnEnable()
    {
        UpdataItems(null, null);
    }

    private void UpdataItems(string str, CEventObj cobj)
    {
        Refresh<UIAchievementItem>(GameDataUtils._achievementsData, (row, i) => row.UpdateContent(i));
    }
}
