// Stand-in for the host program's plug-in API: the menu types that a plug-in hands to the host.
using System.Drawing;
using Resto.Framework.UI.Common;

namespace Resto.BackApi.Core
{
    public abstract class BaseMenuItem
    {
    }

    /// <summary>A menu entry that opens one tab page.</summary>
    public class MenuItem : BaseMenuItem
    {
        public MenuItem(BaseTabPage tabPage)
        {
            TabPage = tabPage;
        }

        public BaseTabPage TabPage { get; }
    }

    /// <summary>The group of menu entries that a plug-in shows in the host's navigation bar.</summary>
    public class MenuGroup
    {
        public MenuGroup(string name, BaseMenuItem[] items, string id, Color? color)
        {
            Name = name;
            Items = items;
        }

        public string Name { get; }
        public BaseMenuItem[] Items { get; }
    }
}

namespace Resto.BackApi.Core.Plugin
{
    public interface IPluginAdapter
    {
    }

    public interface INavBarPlugin
    {
        MenuGroup MenuGroup { get; }
        void SetAdapter(IPluginAdapter adapter);
    }
}

namespace Resto.Framework.UI.Common
{
    using System.Windows.Forms;

    /// <summary>A tab of the host's main window: the host creates its control, loads it and
    /// tells it when the tab closes.</summary>
    public abstract class BaseTabPage
    {
        protected string tabBaseName;
        protected int? tabHelpIndex;

        protected BaseTabPage(string tabBaseName) : this(tabBaseName, null)
        {
        }

        protected BaseTabPage(string tabBaseName, int? tabHelpIndex)
        {
            this.tabBaseName = tabBaseName;
            this.tabHelpIndex = tabHelpIndex;
        }

        public abstract UserControl CreateControl();
        public abstract string GetTabPageName();
        public abstract string GetTabPageId();
        public abstract bool LoadData(UserControl control);
        public abstract bool Closed(UserControl control);
    }
}
