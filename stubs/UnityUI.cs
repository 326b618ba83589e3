// Stand-in for Unity's UI (UnityEngine.UI) and TextMesh Pro (TMPro): plain components that hold what
// the scripts set.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : Component
    {
    }

    public class Image : Component
    {
    }

    public class InputField : Component
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }
}
