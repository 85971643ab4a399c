// Stand-in for the DevExpress WinForms suite (editors and skins), which no package registry
// serves here: only the members that WinformProxyMainView uses. No skins are drawn.
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A plain WinForms panel in place of the skinned one.
    /// </summary>
    public class PanelControl : Panel
    {
    }
}

namespace DevExpress.Skins
{
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();

        public void RegisterAssembly(Assembly aAssembly)
        {
            // Skins are not drawn by the stand-in, so there is nothing to load from aAssembly.
        }
    }
}

namespace DevExpress.UserSkins
{
    public class BonusSkins
    {
        public static void Register()
        {
            // No skins are drawn by the stand-in.
        }
    }
}
