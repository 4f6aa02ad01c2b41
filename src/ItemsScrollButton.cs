/*
 * Forwards a click on this object to the scroll list, moving it right when isRight is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemsScrollButton : MonoBehaviour, IPointerClickHandler
{
    public ItemsScrollList list;
    public bool isRight;

    public void OnPointerClick(PointerEventData eventData)
    {
        list.MoveList(isRight);
    }
}
