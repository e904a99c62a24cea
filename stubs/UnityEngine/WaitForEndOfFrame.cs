// Stand-in for UnityEngine.WaitForEndOfFrame: a coroutine's wait until this frame has ended.
namespace UnityEngine
{
    public class WaitForEndOfFrame
    {
    }
}
