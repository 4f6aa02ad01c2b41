// Stand-in for UnityEngine.EventSystems: the EventSystem with a pointer input module and UI/Physics2D raycasters
// folded into ProcessPointer, which also sends OnMouse* to the top 2D collider, as Unity does each frame.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Runs one pointer, the left button, through UI and 2D collider hit tests each frame and sends
    /// OnMouse* messages and pointer down, up, click and drag events. Unlike Unity's input module,
    /// it sends no enter, exit, drop or scroll events. UIBehaviour is empty here, without Unity's
    /// overridable Awake, OnEnable or IsActive.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    // One per press, kept until release; a handler may set pointerDrag = null to cancel the drag.
    public class PointerEventData
    {
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        internal bool eligibleForClick;
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Fixed at 10 pixels. In Unity this is EventSystem.pixelDragThreshold, which defaults to
        /// 10 but can be set.
        /// </summary>
        const float DragThreshold = 10f;
        static EventSystem active;
        static GameObject mouseTarget;
        static PointerEventData data;

        // The scene's EventSystem, or one made on first use (kept across scene loads).
        public static EventSystem current
        {
            // Unity returns null when no EventSystem exists, but this stub makes one, so a caller
            // gets an EventSystem even in a scene without one.
            get
            {
                if (active == null)
                {
                    var go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    active = go.AddComponent<EventSystem>();
                }
                return active;
            }
            set => active = value;
        }

        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Only stores the object. Unlike Unity, it sends no OnDeselect or OnSelect.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => active = this;

        // Called by the frame loop after Input.BeginFrame; only the left button (the finger) is delivered.
        internal static void ProcessPointer()
        {
            bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0), held = Input.GetMouseButton(0);
            if (!down && !up && !held)
            {
                return;
            }
            Vector2 pos = Input.pointer;
            GameObject world = WorldHit(pos);
            GameObject over = UIHit(pos) ?? world;
            if (down)
            {
                // OnMouse* go to the top collider even under UI, as in Unity.
                mouseTarget = world;
                if (world != null)
                {
                    Engine.Send(world, "OnMouseDown");
                }
                Press(over, pos);
            }
            else if (held && mouseTarget != null && mouseTarget.activeInHierarchy)
            {
                Engine.Send(mouseTarget, "OnMouseDrag");
            }
            if (up)
            {
                if (mouseTarget != null && mouseTarget.activeInHierarchy)
                {
                    Engine.Send(mouseTarget, "OnMouseUp");
                }
                mouseTarget = null;
                Release(over);
            }
            else if (!down)
            {
                Drag(pos);
            }
        }

        static void Press(GameObject over, Vector2 pos)
        {
            // Unity's PointerEventData takes the EventSystem in its constructor and also carries
            // position, button and click count. This one has neither.
            data = new PointerEventData { pressPosition = pos, eligibleForClick = true };
            // Pressing anything but the selected selectable clears the selection; a Selectable selects itself.
            if (Handler<Selectable>(over) != current.currentSelectedGameObject)
            {
                current.SetSelectedGameObject(null);
            }
            data.pointerPress = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(data))
                ?? Handler<IPointerClickHandler>(over);
            data.pointerDrag = Handler<IDragHandler>(over);
        }

        static void Drag(Vector2 pos)
        {
            if (data == null || !Input.moved || data.pointerDrag == null)
            {
                return;
            }
            if (!data.dragging && (pos - data.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
            }
            if (data.dragging)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                }
                Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            }
        }

        static void Release(GameObject over)
        {
            if (data == null)
            {
                return;
            }
            var d = data;
            data = null;
            Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
            if (d.eligibleForClick && d.pointerPress != null && d.pointerPress == Handler<IPointerClickHandler>(over))
            {
                Execute<IPointerClickHandler>(d.pointerPress, h => h.OnPointerClick(d));
            }
            d.eligibleForClick = false;
            d.pointerPress = null;
            if (d.pointerDrag != null && d.dragging)
            {
                Execute<IEndDragHandler>(d.pointerDrag, h => h.OnEndDrag(d));
            }
            d.dragging = false;
            d.pointerDrag = null;
        }

        // Enabled behaviours on go that implement T.
        static List<T> Targets<T>(GameObject go)
        {
            var list = new List<T>();
            if (go != null)
            {
                foreach (var b in go.GetComponents<MonoBehaviour>())
                {
                    if (b is T t && b.isActiveAndEnabled)
                    {
                        list.Add(t);
                    }
                }
            }
            return list;
        }

        // go or its nearest parent with an enabled T.
        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Targets<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (var h in Targets<T>(go))
            {
                call(h);
            }
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
        {
            GameObject target = Handler<T>(go);
            Execute(target, call);
            return target;
        }

        // The top raycast-target Graphic whose screen rect holds pos: the last one in hierarchy order.
        static GameObject UIHit(Vector2 pos)
        {
            GameObject top = null;
            foreach (var go in Engine.objects.ToArray())
            {
                if (go != null && go.transform.parent == null)
                {
                    Visit(go.transform, pos, ref top);
                }
            }
            return top;
        }

        static void Visit(Transform t, Vector2 pos, ref GameObject top)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            foreach (var g in t.GetComponents<Graphic>())
            {
                if (g.raycastTarget && g.enabled && InRect(t, pos))
                {
                    top = t.gameObject;
                    break;
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Visit(t.GetChild(i), pos, ref top);
            }
        }

        static bool InRect(Transform t, Vector2 pos)
        {
            // Unity's GraphicRaycaster tests the rect per Canvas and camera, with pivot and
            // rotation. Here the rect is centred on the transform's position, rotation is ignored,
            // and screen pixels are compared with that position directly.
            Vector2 size = t is RectTransform rt ? rt.sizeDelta : new Vector2(100f, 100f);
            Vector3 c = t.position, s = t.lossyScale;
            return Math.Abs(pos.x - c.x) <= Math.Abs(size.x * s.x) * 0.5f && Math.Abs(pos.y - c.y) <= Math.Abs(size.y * s.y) * 0.5f;
        }

        // The top 2D collider under pos through Camera.main: highest sortingOrder of a Renderer on its object, then nearest z.
        static GameObject WorldHit(Vector2 pos)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            Vector2 p = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
            Collider2D best = null;
            int bestOrder = 0;
            float bestZ = 0f;
            foreach (var c in Collider2D.All())
            {
                if (c.gameObject.layer == Physics2D.IgnoreRaycastLayer || !c.Contains(p))
                {
                    continue;
                }
                Renderer r = c.GetComponent<Renderer>();
                int order = r != null ? r.sortingOrder : 0;
                float z = c.transform.position.z;
                if (best == null || order > bestOrder || (order == bestOrder && z <= bestZ))
                {
                    best = c;
                    bestOrder = order;
                    bestZ = z;
                }
            }
            return best != null ? best.gameObject : null;
        }

        internal static void Reset()
        {
            active = null;
            mouseTarget = null;
            data = null;
        }
    }
}
