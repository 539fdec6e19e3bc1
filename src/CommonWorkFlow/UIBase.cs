using System;
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow.UIBase
{
    public class BaseView : MonoBehaviour
    {
        //called each time the panel opens
        public virtual void OnEnter()
        {
        }
    }

    //Opens panels by class: prefab "UI/<Class>", made once and kept; open panels on a stack above the main panel.
    public class PanelManager
    {
        public static PanelManager instance;

        //open panels, bottom first (the main panel UIMainFactory is the base, never on it)
        public List<BaseView> Stack = new List<BaseView>();
        private readonly Dictionary<Type, BaseView> _panels = new Dictionary<Type, BaseView>();

        public T OpenPanel<T>() where T : BaseView
        {
            BaseView view;
            if (!_panels.TryGetValue(typeof(T), out view))
            {
                string name = typeof(T).Name;
                GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + name));
                go.name = name;
                view = _panels[typeof(T)] = go.GetComponent<T>();
            }
            T panel = (T)view;
            panel.gameObject.SetActive(true);
            panel.OnEnter();
            if (typeof(T) != typeof(UIMainFactory))
            {
                //opened again: to the top
                Stack.Remove(panel);
                Stack.Add(panel);
            }
            return panel;
        }

        public void CloseCurrentPanel()
        {
            if (Stack.Count == 0)
                return;
            BaseView top = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            top.gameObject.SetActive(false);
        }
    }
}
