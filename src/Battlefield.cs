/*
 * Drop zone for cards. A card dropped here that can be cast now is given this transform as its
 * return parent and is summoned; the enter and exit handlers only look up the dragged card.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Battlefield : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;


        DraggableCard d = eventData.pointerDrag.GetComponent<DraggableCard>();
    }

    public void OnDrop(PointerEventData eventData)
    {
        DraggableCard d = eventData.pointerDrag.GetComponent<DraggableCard>();

        if (d != null && d.CanCastNow)
        {
            // Unity runs OnDrop before the card's OnEndDrag, so the card returns to this
            // battlefield instead of the hand.
            d.InitialParent = transform;
            d.DoSummon();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;

        DraggableCard d = eventData.pointerDrag.GetComponent<DraggableCard>();
    }
}
