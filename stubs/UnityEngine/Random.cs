// Stand-in for UnityEngine.Random: int ranges leave the maximum out, float ranges take both ends.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        public static float Range(float min, float max) => min + random.Next(0, 1000001) / 1000000f * (max - min);
    }
}
