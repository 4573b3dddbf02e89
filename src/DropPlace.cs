/*
 * On a drop, a dragged object carrying CardMovement gets this transform as its default parent;
 * other dropped objects are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropPlace : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        CardMovement cardMovement=eventData.pointerDrag.GetComponent<CardMovement>();
        if(cardMovement != null)
        {
            cardMovement.defaultParent = transform;
        }
    }
}
