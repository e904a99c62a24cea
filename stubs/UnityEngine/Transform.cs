// Stand-in for UnityEngine.Transform: place, rotation and scale in the object tree. A position is
// the parent's position plus the local one; rotation and scale do not carry to the children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                AttachTo(value);
                position = world;
            }
        }

        internal void AttachTo(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform ? parentTransform.position + localPosition : localPosition;
            set => localPosition = parentTransform ? value - parentTransform.position : value;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentTransform ? parentTransform.children.IndexOf(this) : 0;

        /// <summary>
        /// Only direct children match; Unity's Find also takes paths such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.name == n);

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }
}
