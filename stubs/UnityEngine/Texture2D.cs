// Stand-in for UnityEngine.Texture2D: pixels read from the screen, which is blank since nothing is
// drawn, encoded to a real PNG by BigGustave.
using BigGustave;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] bgra;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            bgra = new byte[width * height * 4];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < destY + source.height && y < height; y++)
            {
                for (int x = destX; x < destX + source.width && x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    bgra[i] = bgra[i + 1] = bgra[i + 2] = 0;
                    bgra[i + 3] = 255;
                }
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG() => PngBuilder.FromBgra32Pixels(bgra, width, height, false).Save();
    }
}
