/*
 * Lets a vertical drag on this UI element scroll the main camera. Awake registers the begin, drag
 * and end handlers through GameController. Begin records the pointer's start position, and each
 * drag event moves the camera by the pointer offset from that start. The offset is converted to
 * viewport units and limited by a top and a bottom height.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CommonWorkFlow;
using DG.Tweening;



public class MovingCamera : UIBehaviour
{

    Vector3 dragOrigin;
    Vector3 slidePosition;
    public float dragSpeed = 2;
    public float springSpeed = 2;
    public Vector3 maxSlidePosition;
    Vector3 oldMousePosition;
    Vector3 throwPosition;
    public bool cameraDragging = true;

    /// <summary>
    /// The camera moves up only while its y is below 62 and down only while it is above 0.8; one
    /// step may carry it past either limit.
    /// </summary>
    float outerTop = 62;
    float outerDown = 0.8f;

    Vector3 tempVec = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();
        GameController._instance.AddEventTrigger(transform, EventTriggerType.BeginDrag, this.mBeginDrag);
        GameController._instance.AddEventTrigger(transform, EventTriggerType.Drag, MOnDrag);
        GameController._instance.AddEventTrigger(transform, EventTriggerType.EndDrag, this.mEndDrag);
    }


    void mBeginDrag(BaseEventData data)
    {
        Vector2 TempPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        

        // The edge bands (bottom and top 20% of the screen) only set cameraDragging to true. Since
        // it defaults to true, the origin is recorded for a drag starting anywhere.
        float legalMinHeight = Screen.height * 0.2f;

        float legalMaxHeight = Screen.height - (Screen.height * 0.2f);

        if (TempPos.y < legalMinHeight)
        {
            cameraDragging = true;
        }
        else if (TempPos.y > legalMaxHeight)
        {
            cameraDragging = true;
        }

        if (cameraDragging)
        {
            dragOrigin = Input.mousePosition;
        }
    }

    void MOnDrag(BaseEventData data)
    {
        // The offset is measured from the drag origin, not from the last event, so a held drag
        // keeps moving at a rate set by its distance. Dragging the pointer up moves the camera
        // down.
        Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);

        Vector3 addPos = -new Vector3(0, pos.y * dragSpeed, 0);

        if (addPos.y>0)
        {
            if (Camera.main.transform.position.y < outerTop)
            {
                Camera.main.transform.Translate(addPos, Space.World);
            }
        }
        else
        {
            if (Camera.main.transform.position.y > outerDown)
            {
                Camera.main.transform.Translate(addPos, Space.World);
            }
        }
        
    }

    void mEndDrag(BaseEventData data)
    {
        
    }
}
