// Stand-in for the studio's multitouch input: ScrollRectMT, a ScrollRect whose drag the host simulates.
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectMT : ScrollRect
{
    public event Action onPreBeginDragEvent;
    bool _dragDisabled, _dragging;

    public void DisableDrag()
    {
        _dragDisabled = true;
        _dragging = false;
    }

    public void EnableDrag() => _dragDisabled = false;

    // Host: starts a drag (onPreBeginDragEvent first); refused (false) while disabled.
    public bool BeginDrag()
    {
        if (_dragDisabled || !enabled || !gameObject.activeInHierarchy || content == null) return false;
        onPreBeginDragEvent?.Invoke();
        _dragging = true;
        return true;
    }

    // Host: moves the content by delta during a drag.
    public void Drag(Vector2 delta)
    {
        if (_dragging && content != null) content.anchoredPosition += delta;
    }

    public void EndDrag() => _dragging = false;
}
