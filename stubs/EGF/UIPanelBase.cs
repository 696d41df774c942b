// Stand-in for EGF.UI.UIPanelBase (the EGF UI package's panel base). No member of it is called.
using UnityEngine;

namespace EGF.UI
{
    public class UIPanelBase : MonoBehaviour { }
}
