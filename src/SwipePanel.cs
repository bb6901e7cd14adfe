/*
 * Reports swipes on a panel. Every drag event resets the ad idle clock, and at the end of a drag
 * the horizontal direction sets `GameManager.DragState`: 0 for a rightward swipe, and 1 for a
 * leftward, purely vertical or zero-length one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SwipePanel : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public void OnDrag(PointerEventData eventData)
    {
        AdManager.TriggerActivity();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector3 _direction = (eventData.position - eventData.pressPosition).normalized;

        GameManager.DragState = _direction.x > 0 ? 0 : 1;
        AdManager.TriggerActivity();
    }
}
