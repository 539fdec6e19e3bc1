using System;
using System.Collections.Generic;
using UnityEngine;

//A scrolling list: one row per entry under "Viewport/Content"; keeps the entries it shows.
public abstract class BaseController<T> : MonoBehaviour
{
    protected List<T> _items = new List<T>();
    protected List<Component> _rows = new List<Component>();
    private RectTransform _content;

    protected virtual void Awake()
    {
        _content = transform.Find("Viewport/Content").GetComponent<RectTransform>();
    }

    public void ReductionContentRectTransform()
    {
        _content.anchoredPosition = Vector2.zero;
    }

    //Row i (an R made from its prefab UI/<R> under the content when first needed) shows entry i through show.
    protected void Refresh<R>(List<T> data, Action<R, int> show) where R : Component
    {
        _items.Clear();
        _items.AddRange(data);
        for (int i = 0; i < _items.Count; i++)
        {
            // Rows are only ever added, one per new index, so _rows never shrinks.
            if (i == _rows.Count)
            {
                GameObject row = Instantiate(Resources.Load<GameObject>("UI/" + typeof(R).Name));
                row.name = typeof(R).Name + i;
                // False keeps the prefab's local layout under the content.
                row.transform.SetParent(_content, false);
                _rows.Add(row.GetComponent<R>());
            }
            // The cast holds only while every call on this controller passes the same R.
            show((R)_rows[i], i);
        }
    }
}
