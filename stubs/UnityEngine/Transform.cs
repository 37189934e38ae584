// Stand-in for the Unity engine (UnityEngine): Transform. World position = parent's world position
// + parent's lossyScale x local position; the rotation is stored but not applied to children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 angles;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                SetParentLocal(value);
                position = world;
                Engine.Refresh(gameObject);
            }
        }

        internal void SetParentLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent is null) { localPosition = value; return; }
                Vector3 offset = value - parent.position, scale = parent.lossyScale;
                localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        public Vector3 lossyScale => parent is null ? localScale : Scale(parent.lossyScale, localScale);

        /// <summary>Kept between 0 and 360 degrees, as Unity reports it.</summary>
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public void Translate(Vector3 translation) => position += translation;

        /// <summary>The direct children.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        // A flattened parent (scale 0) maps every world position onto its own, so the local value is 0.
        static float Divide(float offset, float scale) => scale == 0 ? 0 : offset / scale;
        static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
    }
}
