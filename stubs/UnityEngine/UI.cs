// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.UIElements) and
// TextMesh Pro (TMPro): text, input fields and buttons that the host clicks.
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }

    // The method bound in the inspector: a target in the scene or prefab and its method's name.
    public class Button : Behaviour, IPointerClickHandler
    {
        public MonoBehaviour target;
        public string method;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                EngineHost.Safe(() => target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public).Invoke(target, null));
            }
        }
    }
}

namespace UnityEngine.UIElements
{
    public class UIDocument : Behaviour
    {
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text;
    }
}
