// Stand-in for UnityEngine.UI (Graphic, Image, Text, Selectable, Button) and RectTransform's size. UI objects live in
// screen pixels: a RectTransform's position is its rect centre, sizeDelta its size (times lossyScale).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public partial class RectTransform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    // A press on an interactable selectable selects it (EventSystem.current.currentSelectedGameObject).
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (interactable)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    // Clicked (press and release over it) while interactable: onClick runs its listeners.
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }
}
