// Stand-in for the Unity engine: uGUI Canvas, ScrollRect and Text (values only; no layout, drawing or dragging).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public RectTransform content { get; set; }
        public MovementType movementType { get; set; } = MovementType.Elastic;
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
