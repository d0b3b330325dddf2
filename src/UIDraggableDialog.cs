/*
 * Lets the user drag a dialog by this element: each drag event adds the mouse movement since the
 * previous event to the dialog's local position. When no target UIDepth is assigned, Start takes
 * one from the parents. The target stays selected in the EventSystem for the length of the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDraggableDialog : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public UIDepth dialogHandler;

    public RectTransform dialogContent;

    private RectTransform _rectTransform;

    private Vector3 _beginDragPosition;

    private Vector3 _dragPosition;

    private Vector3 _lastTouchOrMousePosition = Vector3.zero;

    void Start()
    {
        if (!dialogHandler)
        {
            dialogHandler = GetComponentInParent<UIDepth>();
        }

        if (!_rectTransform)
        {
            _rectTransform = transform as RectTransform;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _lastTouchOrMousePosition = Input.mousePosition;

        if (dialogHandler)
        {
            _dragPosition = _beginDragPosition = dialogHandler.transform.localPosition;
            EventSystem.current.SetSelectedGameObject(dialogHandler.gameObject);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The offset is in screen pixels and is added unscaled; nothing moves unless dialogContent
        // is assigned.
        Vector3 offset = Input.mousePosition - _lastTouchOrMousePosition;
        _lastTouchOrMousePosition = Input.mousePosition;

        if (dialogHandler && dialogContent)
        {
            dialogHandler.transform.localPosition += offset;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Clears the selection only if nothing else took it during the drag.
        if (dialogHandler && EventSystem.current.currentSelectedGameObject == dialogHandler.gameObject)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

}
