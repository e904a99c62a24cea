// Stand-in for UnityEngine.EventSystems.IPointerClickHandler: an object that takes clicks.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
