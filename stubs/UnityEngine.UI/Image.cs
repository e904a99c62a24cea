// Stand-in for UnityEngine.UI.Image: a sprite, its tint and how much of it is filled.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }
}
