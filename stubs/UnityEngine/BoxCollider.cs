// Stand-in for UnityEngine.BoxCollider: a box of a size around its object's position; rotation is
// not taken into account.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
}
