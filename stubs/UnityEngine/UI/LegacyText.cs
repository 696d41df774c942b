// Stand-in for the legacy UI's Text, InputField and RawImage (Unity's UI package).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
