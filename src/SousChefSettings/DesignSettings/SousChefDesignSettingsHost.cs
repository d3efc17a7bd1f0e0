using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.DesignSettings
{
    /// <summary>
    /// The control of DesignSettingsTabPage: hosts the WPF colour designer in Windows Forms.
    /// </summary>
    public class SousChefDesignSettingsHost : UserControl
    {
        public SousChefDesignSettingsHost()
        {
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new SousChefDesignSettings() });
        }
    }
}
