// Stand-in for UnityEngine.Input: the host's touch reads as a mouse button released at a screen
// point, for one frame.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool touched;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonUp(int button) => button == 0 && touched;

        /// <summary>
        /// The player's finger lifts at this screen point during the next frame.
        /// </summary>
        public static void Touch(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            touched = true;
        }
    }
}
