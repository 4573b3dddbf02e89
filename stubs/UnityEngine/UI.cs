// Stand-in for the Unity engine's UI, not Unity's code: only the members the game's scripts use.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    // A click calls the named method on the target, as a persistent listener does.
    public class Button : Component, IPointerClickHandler
    {
        public MonoBehaviour target;
        public string method;

        public void OnPointerClick(PointerEventData eventData) => target.GetType().GetMethod(method).Invoke(target, null);
    }
}
