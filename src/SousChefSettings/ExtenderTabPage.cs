/*
 * Tab page hosting the status extender. It creates a StatusExtenderForm as its control and reports
 * its base name as the title with a fixed id. Every load and close is accepted without doing any
 * work.
 */
using System.Windows.Forms;
using Resto.Framework.UI.Common;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    public class ExtenderTabPage : BaseTabPage
    {
        public ExtenderTabPage(string baseTabName)
            : base(baseTabName)
        {
            // Only this one-argument constructor sets help index 3050.
            this.tabHelpIndex = 3050;
        }

        public ExtenderTabPage(string tabBaseName, int? tabHelpIndex)
            : base(tabBaseName, tabHelpIndex)
        {
        }

        public override UserControl CreateControl()
        {
            return new StatusExtenderForm();
        }

        public override string GetTabPageName()
        {
            return this.tabBaseName;
        }

        public override string GetTabPageId() => "StatusExtender";

        public override bool LoadData(UserControl control) => true;

        public override bool Closed(UserControl control) => true;
    }
}
