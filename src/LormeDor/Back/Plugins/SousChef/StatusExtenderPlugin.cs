/*
 * Registers a navigation-bar menu group whose single item opens the status extender tab page.
 * Reading MenuGroup also parses the assembly's GuidAttribute into the static AssemblyId.
 * TabMenuController looks up this plugin's stored settings by that id, so MenuGroup must be read
 * before any settings are loaded or saved.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Resto.BackApi.Core;
using Resto.BackApi.Core.Plugin;
using MenuItem = Resto.BackApi.Core.MenuItem;

namespace LormeDor.Back.Plugins.SousChef
{
    public class StatusExtenderPlugin : INavBarPlugin
    {
        /// <summary>
        /// This is filled in only when MenuGroup is read, and it stays Guid.Empty if parsing fails.
        /// </summary>
        public static Guid AssemblyId;
        
        public MenuGroup MenuGroup
        {
            get
            {
                if (!Guid.TryParse(Assembly
                            .GetExecutingAssembly()
                            .GetCustomAttribute<GuidAttribute>()
                            .Value
                    , out AssemblyId))
                {
                    MessageBox.Show("Failed loading - please, contact support", "StatusExtenderPlugin");
                }
                
                return new MenuGroup("SuCheff Statuses",
                    new BaseMenuItem[]
                    {
                        new MenuItem(new MenuItems.SousChefSettings.ExtenderTabPage("Status extender")),
                    },
                    "LormeDor_SuCheff_Statuses", default(Color?));
            }
        }

        public void SetAdapter(IPluginAdapter adapter)
        {
        }
    }
}
