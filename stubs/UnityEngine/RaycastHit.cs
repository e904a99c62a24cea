// Stand-in for UnityEngine.RaycastHit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        /// <summary>
        /// Unity's RaycastHit also has point and normal; this has neither.
        /// </summary>
        public Collider collider;
        public float distance;
    }
}
