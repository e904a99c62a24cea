// Stand-in for UnityEngine.Physics: a ray hits the nearest enabled box collider of an active object.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                var box = (BoxCollider)o;
                // Only box colliders are tested, as size/2 around the transform position with no
                // rotation, scale or center; Unity tests every collider.
                if (box.enabled && Enter(ray, box.transform.position, box.size / 2f, out float distance) && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = distance };
                }
            }
            return hitInfo.collider;
        }

        static bool Enter(Ray ray, Vector3 center, Vector3 half, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { center.x, center.y, center.z }, h = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f && Math.Abs(o[i] - c[i]) > h[i])
                {
                    distance = 0f;
                    return false;
                }
                if (d[i] == 0f) continue;
                float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }
}
