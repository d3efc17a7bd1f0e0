/*
 * Two tab pages for the host's settings window, one for design colours and one for statuses. Each
 * page creates its own control, uses its SettingName as the tab id, and accepts loading and
 * closing without doing anything.
 */
using System.Windows.Forms;

using Resto.Framework.UI.Common;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    public class DesignSettingsTabPage : BaseTabPage
    {
        /// <summary>
        /// GeneralSettings copies this value when its static properties are initialised, so a later
        /// assignment here does not reach that copy.
        /// </summary>
        public static string SettingName = "SousChefDesignSettings";

        public DesignSettingsTabPage(string baseTabName) : base(baseTabName)
        {
            // The one-argument constructor fixes the help index at 3050; the two-argument one
            // hands the given index to the base class.
            tabHelpIndex = 3050;
        }
        public DesignSettingsTabPage(string tabBaseName, int? tabHelpIndex) : base(tabBaseName, tabHelpIndex)
        {
        }

        public override UserControl CreateControl()
        {
            return new DesignSettings.SousChefDesignSettingsHost();
        }

        public override string GetTabPageName()
        {
            return tabBaseName;
        }

        public override string GetTabPageId()
        {
            return SettingName;
        }

        public override bool LoadData(UserControl control)
        {
            return true;
        }

        public override bool Closed(UserControl control)
        {
            return true;
        }

    }

    public class StatusesSettingsTabPage : BaseTabPage
    {
        /// <summary>
        /// Copied by GeneralSettings in the same way as the design page's name.
        /// </summary>
        public static string SettingName = "SousChefStatusExtender";

        public StatusesSettingsTabPage(string baseTabName) : base(baseTabName)
        {
            tabHelpIndex = 3050;
        }
        public StatusesSettingsTabPage(string tabBaseName, int? tabHelpIndex) : base(tabBaseName, tabHelpIndex)
        {
        }

        public override UserControl CreateControl()
        {
            return new StatusExtenderForm();
        }

        public override string GetTabPageName()
        {
            return tabBaseName;
        }

        public override string GetTabPageId()
        {
            return SettingName;
        }

        public override bool LoadData(UserControl control)
        {
            return true;
        }

        public override bool Closed(UserControl control)
        {
            return true;
        }

    }
}
