// Stand-in for UnityEngine.Sprite: a named blank picture.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
