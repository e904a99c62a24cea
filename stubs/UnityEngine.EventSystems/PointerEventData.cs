// Stand-in for UnityEngine.EventSystems.PointerEventData: the click handed to a handler.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }
}
