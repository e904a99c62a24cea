// Stand-in for UnityEngine.Camera: an orthographic camera looking along +z.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 c = transform.position;
            float x = c.x + (p.x / Screen.width * 2f - 1f) * HalfWidth;
            float y = c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize;
            // The ray starts at the camera's own z; Unity starts it on the near clip plane.
            return new Ray(new Vector3(x, y, c.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
                ((p.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, p.z - c.z);
        }
    }
}
