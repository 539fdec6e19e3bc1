/*
 * Base for a list row. Awake finds the row's parts, loads the button sprites and wires pointer
 * down, up, exit and click. A press runs UpgradesEvent at once and clears isup. Update then
 * repeats it on unscaled time until the pointer is released or leaves, or the button stops being
 * interactable. Subclasses fill the row in UpdateContent.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//A list row: a name, a second label, an icon and a button (text and tips image). Pressing the button runs
//UpgradesEvent and, held, repeats it; a click runs OnBtnClick.
public abstract class UIOptionItem : MonoBehaviour
{
    protected OptionData _CurrentItem;
    protected int indexID;
    protected Text _lebel, _LebelScend, _LebelBtnText;
    protected Image _icon, _TipsImage, ImageBtn;
    protected Button _btn;
    protected Animation btnAnim;
    protected Sprite buttonNormal, buttonClick, lvup, iconLock, iconUnlock, vedioImage;
    protected Color buttonTextColor;
    protected bool isup = true;
    /// <summary>
    /// Seconds since the press, in unscaled time.
    /// </summary>
    protected float Count;
    /// <summary>
    /// The Count at which the next repeat fires.
    /// </summary>
    private float _nextRepeat;

    protected virtual void Awake()
    {
        _lebel = transform.Find("Text_Name").GetComponent<Text>();
        _LebelScend = transform.Find("Text_Second").GetComponent<Text>();
        _icon = transform.Find("Icon").GetComponent<Image>();
        _btn = transform.Find("Button").GetComponent<Button>();
        ImageBtn = _btn.image;
        btnAnim = _btn.GetComponent<Animation>();
        _LebelBtnText = _btn.transform.Find("Text").GetComponent<Text>();
        _TipsImage = _btn.transform.Find("Tips").GetComponent<Image>();
        buttonTextColor = _LebelBtnText.color;

        PPTextureManage tex = PPTextureManage.getInstance();
        string path = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        buttonNormal = tex.LoadAtlasSprite(path, "Button_Green");
        buttonClick = tex.LoadAtlasSprite(path, "Button_Green_Click");
        lvup = tex.LoadAtlasSprite(path, "Icon_LvUp");
        iconLock = tex.LoadAtlasSprite(path, "Icon_Lock");
        iconUnlock = tex.LoadAtlasSprite(path, "Icon_Unlock");
        vedioImage = tex.LoadAtlasSprite(path, "Icon_Video");
        ImageBtn.sprite = buttonNormal;
        ItemAddEventTrigger();
    }

    public abstract void UpdateContent(OptionData item);

    protected abstract void UpgradesEvent();

    protected virtual void ItemAddEventTrigger()
    {
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerDown, OnItemPointDown);
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerUp, OnItemPointUp);
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerExit, OnItemPointExit);
        // The click is separate from the press, so a short press runs both UpgradesEvent and
        // OnBtnClick.
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerClick, (BaseEventData data) => OnBtnClick());
    }

    protected virtual void OnItemPointDown(BaseEventData data)
    {
        // A press on a non-interactable button is ignored, so no repeating starts.
        if (!_btn.interactable)
            return;
        btnAnim.Play();
        ImageBtn.sprite = buttonClick;
        isup = false;
        UpgradesEvent();
        // Count is reset before the first repeat is scheduled, so that repeat comes 0.4 s after
        // the press.
        Count = 0f;
        TimeCounter();
    }

    protected virtual void OnItemPointUp(BaseEventData data)
    {
        isup = true;
        ImageBtn.sprite = buttonNormal;
    }

    protected virtual void OnItemPointExit(BaseEventData data)
    {
        isup = true;
        ImageBtn.sprite = buttonNormal;
    }

    public virtual void OnBtnClick()
    {
    }

    //Held from now: the first repeat after 0.4 s, then every 0.1 s (0.05 s after 2 s).
    protected void TimeCounter()
    {
        _nextRepeat = 0.4f;
    }

    private void Update()
    {
        if (isup)
            return;
        // If a repeat leaves the button non-interactable, e.g. when money runs out, the hold ends
        // as if released.
        if (!_btn.interactable)
        {
            OnItemPointUp(null);
            return;
        }
        // Unscaled time keeps the repeat rate fixed while Time.timeScale is raised.
        Count += Time.unscaledDeltaTime;
        if (Count < _nextRepeat)
            return;
        // Schedules from the current Count: repeats at about 0.4, 0.5, 0.6 s and so on, then every
        // 0.05 s once past 2 s. At most one repeat runs per frame, so slow frames give fewer
        // repeats.
        _nextRepeat = Count + (Count > 2f ? 0.05f : 0.1f);
        UpgradesEvent();
    }
}
