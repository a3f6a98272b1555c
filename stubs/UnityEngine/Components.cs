// Stand-in for the Unity engine, which is not to be had here: the components the scripts use,
// holding their values only; nothing is drawn.
namespace UnityEngine
{
    public class Transform : Component
    {
        private GameObject m_parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return m_parent == null ? null : m_parent.transform; }
        }

        /// <summary>
        /// Only the parent changes here; Unity's SetParent keeps the world position by default and
        /// so adjusts localPosition, which this stub leaves as it was.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            m_parent = newParent == null ? null : newParent.gameObject;
        }

        internal void CopyFrom(Transform other)
        {
            m_parent = other.m_parent;
            localPosition = other.localPosition;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class ScrollRect : Component
    {
        public RectTransform content;
        public bool horizontal;
        public bool vertical;
    }

    public class Image : Component
    {
    }

    public class Mask : Component
    {
    }

    public class Text : Component
    {
        public string text;
    }
}
