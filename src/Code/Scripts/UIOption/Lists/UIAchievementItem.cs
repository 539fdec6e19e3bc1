/*
 * Shows one achievement and pays it out. UpdateContent reads the row's entry, its current level
 * and target, and the world table of rewards, then sets the texts, the fill bar and the button.
 * OnGather pays the current level's diamonds, moves to the next level and target, and dispatches
 * events that refresh the boost rows, play the gem animation and redraw every achievement row.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

//An achievement row: name, progress towards the level's target, the level's diamonds and a gather button
//(while canGather); MAX at the last level.
public class UIAchievementItem : MonoBehaviour
{
    private Text _name, _progress, _reward, _btnText;
    private Image _fill;
    private Button _btn;
    private int _index;
    /// <summary>
    /// One event object is reused for each gather's animation.
    /// </summary>
    private CEventObj cEvent = new CEventObj();

    private void Awake()
    {
        _name = transform.Find("Text_Name").GetComponent<Text>();
        _progress = transform.Find("Progress/Text").GetComponent<Text>();
        _fill = transform.Find("Progress/Fill").GetComponent<Image>();
        _reward = transform.Find("Reward/Text").GetComponent<Text>();
        _btn = transform.Find("Button").GetComponent<Button>();
        _btnText = _btn.transform.Find("Text").GetComponent<Text>();
        _btn.onClick.AddListener(OnGather);
    }

    public void UpdateContent(int index)
    {
        _index = index;
        var option = GameDataUtils._achievementsData[index];
        var current = GameDataUtils._currentAchievementsDatas[index];
        WorldAchievementsData world = GameDataUtils._worldAchievementsDatas[option._StrID];
        // LifeTimeCash targets are scaled by 1000 for both text and bar, e.g. a stored 5 becomes
        // 5000.
        BigInteger target = current._targetNum;
        if (current._StrID.Equals("LifeTimeCash"))
            target *= 1000;
        // Progress is capped at the target, so 7000 against 5000 shows "5000/5000" and a full bar.
        BigInteger done = BigInteger.Min(Progress(current._StrID), target);
        _name.text = GameDataUtils.GetUnitLanguageStr(current._StrID);
        _progress.text = GameDataUtils.getUnitOnePointString(done) + "/" + GameDataUtils.getUnitOnePointString(target);
        // A zero target shows a full bar instead of dividing by zero.
        _fill.fillAmount = target > 0 ? (float)((double)done / (double)target) : 1f;
        _reward.text = "X" + world.ReworldNum[current._mLevel];
        if (option.isMAX)
        {
            _btnText.text = "MAX";
            _btn.interactable = false;
            ImageGrey.OnImageGrey(_btn.image);
        }
        else
        {
            _btnText.text = GameDataUtils.GetUnitLanguageStr("Gather");
            // The button is live only while canGather; clearing the material removes the grey
            // look.
            _btn.interactable = option.canGather;
            if (option.canGather)
                _btn.image.material = null;
            else
                ImageGrey.OnImageGrey(_btn.image);
        }
    }

    private BigInteger Progress(string strID)
    {
        switch (strID)
        {
            case "Curshed": return GameDataUtils._achievementBuriedPoint._CurshedNum;
            case "TapAndBreak": return GameDataUtils._achievementBuriedPoint._TapAndBreak;
            case "GatherIncome": return GameDataUtils._achievementBuriedPoint._GatherIncome;
            case "LifeTimeCash": return GameDataUtils._achievementBuriedPoint._LifeTimeCash;
            case "TimeInApp": return GameDataUtils._achievementBuriedPoint._TimeInApp;
            // Any other ID reports the boost time.
            default: return GameDataUtils._achievementBuriedPoint._BoostTime;
        }
    }

    //The level's diamonds, then the next level's target.
    private void OnGather()
    {
        // The diamonds come from the level before the increment, and the new target from the level
        // after it: at level 0 it pays ReworldNum[0] and sets TargetNum[1]. The entry is then
        // stored back at the same index.
        var current = GameDataUtils._currentAchievementsDatas[_index];
        WorldAchievementsData world = GameDataUtils._worldAchievementsDatas[current._StrID];
        GameDataUtils._currentDiamond += world.ReworldNum[current._mLevel];
        current._mLevel++;
        current._targetNum = world.TargetNum[current._mLevel];
        GameDataUtils._currentAchievementsDatas[_index] = current;
        SDKSupervisorDemo.GADesignEvent("Achieve_Gather_" + current._StrID);
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
        cEvent.StartPos = _btn.transform.position;
        cEvent.GatherTypeAnim = (int)GatherType.Gem;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
        // Runs before the list redraw below, so rows are drawn after the state check.
        GameController._instance._mapRoot.CheckAchievementState();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem");
    }
}
