// Part of the plain stand-in for the Unity engine (see UnityEngine.cs).
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public Color color;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
