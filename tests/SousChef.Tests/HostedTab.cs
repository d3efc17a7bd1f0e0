using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LormeDor.Back.Plugins.SousChef;
using LormeDor.Back.Plugins.SousChef.MenuItems;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;
using Resto.Framework.UI.Common;
using Resto.UI.Common.Helpers;
using Xunit;
using MenuItem = Resto.BackApi.Core.MenuItem;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SousChef.Tests
{
    /// <summary>
    /// The plug-in's tab opened as the host example opens it, on a tab of a shown window, over a settings
    /// file of its own; the message boxes are answered here and their texts kept.
    /// </summary>
    internal sealed class HostedTab : IDisposable
    {
        public static readonly List<string> Messages = new List<string>();
        public static DialogResult Answer = DialogResult.OK;

        public readonly BaseTabPage Page;
        public readonly UserControl Control;
        private readonly Form _window = new Form();

        public HostedTab()
        {
            Page = ((MenuItem)new StatusExtenderPlugin().MenuGroup.Items.Single()).TabPage;
            Control = Page.CreateControl();
            Page.LoadData(Control);
            var tab = new TabPage(Page.GetTabPageName());
            tab.Controls.Add(Control);
            _window.Controls.Add(new TabControl { TabPages = { tab } });
            _window.Show();
            Application.DoEvents();
        }

        /// <summary>A new, empty settings store, and the boxes answered with OK.</summary>
        public static void StartHost()
        {
            var file = Path.Combine(Path.GetTempPath(), "souschef-tests", Guid.NewGuid() + ".json");
            Environment.SetEnvironmentVariable("RESTO_HOST_SETTINGS", file);
            Messages.Clear();
            Answer = DialogResult.OK;
            GuiUtil.Answer = (text, caption) => { Messages.Add(text); return Answer; };
            _ = new StatusExtenderPlugin().MenuGroup;
        }

        public static void Save(params StatusRecord[] statuses) =>
            new TabMenuController(null).SaveSettings(statuses.ToList(), "StatusExtender");

        public static List<StatusRecord> Saved() =>
            new TabMenuController(null).LoadSettings<List<StatusRecord>>("StatusExtender");

        public static StatusRecord Status(string name, int order, params string[] subs) => new StatusRecord
        {
            Id = Guid.NewGuid(), Name = name, Order = order, Categories = new List<Guid>(),
            SubStatuses = subs.Select((sub, i) => new SubStatusRecord { Id = Guid.NewGuid(), Name = sub, Order = i + 1, IsSub = true }).ToList()
        };

        public T Find<T>(string name) where T : Control => (T)Control.Controls.Find(name, true).Single();
        public TreeView Tree => Find<TreeView>("StatusesTreeView");
        public TextBox NameBox => Find<TextBox>("StatusNameBox");
        public CheckedListBox Sections => Find<CheckedListBox>("CategoriesListBox");
        public string[] Texts(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        public void Click(string button) =>
            Find<FlowLayoutPanel>("PanelTop").Controls.Cast<Button>().Single(b => b.Text == button).PerformClick();

        /// <summary>Closes the tab as the host does.</summary>
        public void Close()
        {
            Page.Closed(Control);
            Control.Dispose();
        }

        public void Dispose() => _window.Dispose();
    }
}
