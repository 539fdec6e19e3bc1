/*
 * Caches a buff row's text and image components in Awake by finding its children relative to its
 * own transform. They are exposed as public fields hidden from the Inspector, for other scripts to
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BuffView : MonoBehaviour
{
    [HideInInspector]
    public Transform _buffItem;
    [HideInInspector]
    public Text _buffItemMainText;
    [HideInInspector]
    public Text _buffItemTimeText;
    [HideInInspector]
    public Image _itemImage;
    [HideInInspector]
    public Image _itemImagefill;
    void Awake()
    {
        _buffItem = this.transform;

        // 用相对路径啪。
        _buffItemMainText = _buffItem.transform.Find("MultipleText").GetComponent<Text>();
        _buffItemTimeText = _buffItem.transform.Find("Time").GetComponent<Text>();
        _itemImage = _buffItem.transform.Find("Item").GetComponent<Image>();
        _itemImagefill = _buffItem.transform.Find("ImageFill").GetComponent<Image>();
    }
}
