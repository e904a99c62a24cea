// Stand-in for UnityEngine.CanvasGroup.
namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
