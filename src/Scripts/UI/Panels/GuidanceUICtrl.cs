using System;
using System.Collections.Generic;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//The tutorial's pointer, one panel (PanelManager brings it to the top again); each OnShow retargets it. A click on the target
//(which still does its own work) runs hasClick once, then the panel closes if it is still on top.
public class GuidanceUICtrl : BaseView
{
    public Action hasClick;
    private Image _target;
    private Transform _finger;
    private EventTrigger _trigger;
    private EventTrigger.Entry _click;

    //what it points at (the host's screen shows it)
    public Image Target
    {
        get { return _target; }
    }

    private void Awake()
    {
        _finger = transform.Find("Finger");
    }

    public void OnShow(Image target)
    {
        // Drops the entry left on the previous target, so that object stops calling this panel.
        if (_trigger != null)
            _trigger.triggers.Remove(_click);
        // A callback set for the previous target never runs for this one; callers set hasClick
        // after OnShow.
        hasClick = null;
        _target = target;
        _finger.position = target.transform.position;
        _click = GameController._instance.AddEventTrigger(target.transform, EventTriggerType.PointerClick, (BaseEventData data) => OnTargetClick(target));
        _trigger = target.GetComponent<EventTrigger>();
    }

    private void OnTargetClick(Image target)
    {
        // The lambda keeps its own target, so a click on a target this panel no longer points at
        // runs nothing.
        if (target != _target)
            return;
        // Cleared before hasClick runs, so a repeated click on the same target runs hasClick only
        // once per OnShow.
        _target = null;
        if (hasClick != null)
            hasClick();
        List<BaseView> stack = PanelManager.instance.Stack;
        // Closes only when this panel is on top, so a panel that hasClick opened is not closed
        // instead.
        if (stack.Count > 0 && stack[stack.Count - 1] == this)
            PanelManager.instance.CloseCurrentPanel();
    }
}
