/*
 * Hovering reports this window to WindowController.mouse_over_it, and Open and Close raise the
 * OnOpen and OnClose events. OpenOrClose chooses between them by the protected opened flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OwerlayWindow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public event System.Action<OwerlayWindow> OnOpen;
    public event System.Action<OwerlayWindow> OnClose;

    public float width = 260f;

    protected bool opened;

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
        // Clears the slot only if this window still holds it, so a window entered before this one
        // was exited keeps it.
        if (WindowController.mouse_over_it == this)
            WindowController.mouse_over_it = null;
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
        WindowController.mouse_over_it = this;
    }

    public virtual void Close() {
        if (OnClose != null)
            OnClose(this);
    }

    public virtual void Open() {
        if (OnOpen != null)
            OnOpen(this);
    }

    public virtual void OpenOrClose() {
        if (opened)
            Close();
        else
            Open();
    }
}
