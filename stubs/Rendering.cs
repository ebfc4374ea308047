// Plain stand-in of the 2D light and TextMeshPro text, not the engine, and the namespaces that the
// scripts import but do not use.
namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public float intensity = 1;
        public float pointLightOuterRadius = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; }

        public void SetText(string sourceText) => text = sourceText;
    }
}

namespace UnityEngine.UIElements { }

namespace UnityEngine.SocialPlatforms { }
