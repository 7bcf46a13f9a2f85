// Stand-in for Unity's uGUI (UnityEngine.UI Text, Image, Button, Slider, Toggle, AspectRatioFitter) and
// the event interfaces of UnityEngine.EventSystems; the engine can't be had here. Nothing is drawn or
// laid out: the widgets keep the values the scripts set, and the host calls the pointer handlers.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        string m_Text = "";
        public string text { get { return m_Text ?? ""; } set { m_Text = value; } }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
