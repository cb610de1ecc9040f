// Stand-in for UnityEngine.RectTransform: a UI object's transform with a size; the anchored position is its local x and y.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>The pivot the rect is laid around, the centre by default.</summary>
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The position against the parent's anchor, kept in the local position's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The rect in local space: sizeDelta laid around the pivot.</summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>
        /// As in Unity, adding a RectTransform (or a UI component that requires one) replaces the
        /// object's Transform: the new one takes its place, its values, its parent and its children.
        /// </summary>
        internal static RectTransform Replace(GameObject go)
        {
            if (go.transform is RectTransform existing) return existing;
            Transform old = go.transform;
            var rect = new RectTransform();
            rect.gameObjectField = go;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            if (old.parentField != null)
            {
                List<Transform> siblings = old.parentField.children;
                siblings[siblings.IndexOf(old)] = rect;
                rect.parentField = old.parentField;
            }
            foreach (var child in old.children)
            {
                child.parentField = rect;
                rect.children.Add(child);
            }
            old.destroyed = true;
            go.components[0] = rect;
            return rect;
        }
    }
}
