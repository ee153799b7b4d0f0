// Stand-in for the Unity engine: uGUI Canvas, ScrollRect and Text (values only; no layout, drawing or dragging).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType { Unrestricted, Elastic }

        public RectTransform content { get; set; }
        public MovementType movementType { get; set; } = MovementType.Elastic;
        // Called with the content position after a frame in which the content moved (drag, tween...).
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        Vector2? _lastPosition;

        void LateUpdate()
        {
            if (content == null) return;
            var p = content.anchoredPosition;
            if (_lastPosition.HasValue && _lastPosition.Value != p) onValueChanged.Invoke(p);
            _lastPosition = p;
        }

        public class ScrollRectEvent
        {
            readonly List<Action<Vector2>> _calls = new List<Action<Vector2>>();
            public void AddListener(Action<Vector2> call) => _calls.Add(call);
            public void Invoke(Vector2 value) { foreach (var call in _calls.ToArray()) call(value); }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
