// Stand-in for TexDrawLib.TEXDraw (TEXDraw): a plain text holder; it typesets nothing.
using UnityEngine.UI;

namespace TexDrawLib
{
    public class TEXDraw : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
