/*
 * Engine stand-in (not Unity): Transform (2D: rotation about z only) and RectTransform.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        private float localAngle;

        public Transform parent { get { return parentValue; } }
        internal Transform Root { get { return parentValue == null ? this : parentValue.Root; } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            float angle = WorldAngle;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
            WorldAngle = angle;
        }

        internal float WorldAngle
        {
            get { return parentValue == null ? localAngle : localAngle + parentValue.WorldAngle; }
            set { localAngle = parentValue == null ? value : value - parentValue.WorldAngle; }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(localAngle, 360f)); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(WorldAngle, 360f)); }
            set { WorldAngle = value.z; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            set { WorldAngle = value.eulerAngles.z; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentValue == null) return localScale;
                Vector3 p = parentValue.lossyScale;
                return new Vector3(localScale.x * p.x, localScale.y * p.y, localScale.z * p.z);
            }
        }

        /// <summary>
        /// Only the z component is added to the local angle; Unity's Rotate also turns about x and
        /// y.
        /// </summary>
        public void Rotate(Vector3 eulers) { localAngle += eulers.z; }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            // The point's z is neither scaled nor moved by the position's z here, whereas Unity's
            // TransformPoint applies the full position, scale and rotation to all three axes.
            return position + Turn(new Vector3(p.x * s.x, p.y * s.y, p.z), WorldAngle);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Turn(p - position, -WorldAngle);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, v.z);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) { return Turn(direction, -WorldAngle); }

        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180.0;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localAngle = other.localAngle;
        }
    }

    /// <summary>A UI element's transform: its position is in screen pixels, bottom-left origin.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Just the local x and y with no anchors involved, unlike Unity, where anchoredPosition is
        /// the pivot's offset from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The screen rect (bottom-left origin) that a tap must fall in.</summary>
        internal Rect ScreenRect
        {
            get
            {
                Vector3 s = lossyScale, p = position;
                float w = sizeDelta.x * s.x, h = sizeDelta.y * s.y;
                return new Rect(p.x - w / 2, p.y - h / 2, w, h);
            }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }
}
