// Stand-in for the Unity engine: orthographic Camera looking along +z from its transform position (rotation ignored), projections from Screen.width/height.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float _aspect;

        public float orthographicSize { get; set; } = 5f;
        // Width / height of the screen unless set.
        public float aspect { get => _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; set => _aspect = value; }

        // The first enabled camera on an active object tagged "MainCamera" (FindObjectsOfType finds active ones only).
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var c = transform.position;
            float h = orthographicSize * 2f;
            return new Vector3((position.x - c.x) / (h * aspect) + 0.5f, (position.y - c.y) / h + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            float h = orthographicSize * 2f;
            return new Vector3(c.x + (position.x - 0.5f) * h * aspect, c.y + (position.y - 0.5f) * h, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}
