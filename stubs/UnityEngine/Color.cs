// Stand-in for UnityEngine.Color.
namespace UnityEngine
{
    /// <summary>
    /// Has none of Unity's other named colours or colour operators.
    /// </summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
    }
}
