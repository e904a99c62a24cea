// Stand-in for UnityEngine.UI.ScrollRect: how far a view is scrolled, 0 at the bottom, 1 at the top.
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1f;
    }
}
