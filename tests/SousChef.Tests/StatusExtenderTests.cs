using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static SousChef.Tests.HostedTab;

namespace SousChef.Tests
{
    public class StatusExtenderTests
    {
        private const string SavedMessage = "Настройки сохранены.";

        public StatusExtenderTests() => StartHost();

        [Fact]
        public void OpenTab_ShowsSavedStatusesAndSections_EditorsLockedUntilSelection()
        {
            Save(Status("Hot", 1, "Plated"), Status("Cold", 2));
            using (var tab = new HostedTab())
            {
                Assert.Equal("Status extender", tab.Page.GetTabPageName());
                Assert.Equal(new[] { "Hot", "Cold" }, tab.Texts(tab.Tree.Nodes));
                Assert.Equal(new[] { "Plated" }, tab.Texts(tab.Tree.Nodes[0].Nodes));
                Assert.Equal(new[] { "Основной зал", "Веранда", "Бар" }, tab.Sections.Items.Cast<string>());
                Assert.False(tab.NameBox.Enabled);

                tab.Tree.SelectedNode = tab.Tree.Nodes[1];
                Assert.True(tab.NameBox.Enabled);
                Assert.Equal("Cold", tab.NameBox.Text);
            }
        }

        [Fact]
        public void AddStatus_WithNothingSelected_AddsTopLevelStatusThatSaves()
        {
            Save(Status("Hot", 1));
            using (var tab = new HostedTab())
            {
                tab.Click("Add status");
                tab.Click("Save");
                Assert.Equal(new[] { "Hot", "NewStatus2" }, tab.Texts(tab.Tree.Nodes));
            }
            Assert.Equal(SavedMessage, Messages.Last());
            Assert.Equal(new[] { "Hot", "NewStatus2" }, Saved().Select(s => s.Name));
        }

        [Fact]
        public void AddStatus_UnderSelectedStatus_AddsAtMostTwoSubStatuses()
        {
            Save(Status("Hot", 1));
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[0];
                tab.Click("Add status");
                tab.Click("Add status");
                tab.Click("Add status");
                Assert.Equal(new[] { "NewSubStatus1", "NewSubStatus2" }, tab.Texts(tab.Tree.Nodes[0].Nodes));
                Assert.Equal("Нельзя создать больше 2 субстатусов.", Messages.Last());
            }
        }

        [Fact]
        public void EditStatus_IsCommittedOnMove_ShownInTreeAndSaved()
        {
            Save(Status("Hot", 1), Status("Cold", 2));
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[1];
                tab.NameBox.Text = "Chilled";
                tab.Find<NumericUpDown>("StatusNumberBox").Value = 5;
                tab.Find<CheckBox>("AutoCheckBox").Checked = true;
                tab.Sections.SetItemChecked(1, true);
                tab.Tree.SelectedNode = tab.Tree.Nodes[0];

                Assert.Equal(new[] { "Hot", "Chilled" }, tab.Texts(tab.Tree.Nodes));
                Assert.Equal("Hot", tab.Tree.SelectedNode.Text);
                Assert.Equal("Hot", tab.NameBox.Text);
                tab.Tree.SelectedNode = tab.Tree.Nodes[1];
                Assert.Equal("Chilled", tab.NameBox.Text);
                tab.Click("Save");
            }
            var chilled = Saved()[1];
            Assert.Equal(("Chilled", 5, true), (chilled.Name, chilled.Order, chilled.Auto));
            Assert.Equal(new[] { new Guid("0bc9e4e9-7a11-4b76-8010-d79486da349e") }, chilled.Categories);
        }

        [Fact]
        public void EditStatus_ClashingName_IsRefusedAndTabGoesOnWorking()
        {
            Save(Status("Hot", 1, "Plated", "Boxed"), Status("Cold", 2));
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[1];
                tab.NameBox.Text = "Hot";
                tab.Tree.SelectedNode = tab.Tree.Nodes[0];
                Assert.StartsWith("Name and order should be unique.", Messages.Last());
                Assert.Equal(new[] { "Hot", "Cold" }, tab.Texts(tab.Tree.Nodes));
                Assert.Equal("Cold", tab.Tree.SelectedNode.Text);

                tab.NameBox.Text = "Iced";
                tab.Tree.SelectedNode = tab.Tree.Nodes[0].Nodes[0];
                Assert.Equal(new[] { "Hot", "Iced" }, tab.Texts(tab.Tree.Nodes));
                Assert.Equal("Plated", tab.NameBox.Text);

                tab.NameBox.Text = "Boxed";
                tab.Tree.SelectedNode = tab.Tree.Nodes[1];
                Assert.StartsWith("Name and order should be unique.", Messages.Last());
                Assert.Equal(new[] { "Plated", "Boxed" }, tab.Texts(tab.Tree.Nodes[0].Nodes));
            }
        }

        [Fact]
        public void SelectSubStatus_NamedLikeOneUnderAnotherStatus_ShowsTheSelectedOne()
        {
            var cold = Status("Cold", 2, "Plated");
            cold.SubStatuses[0].Order = 2;
            Save(Status("Hot", 1, "Plated"), cold);
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[0].Nodes[0];
                tab.Tree.SelectedNode = tab.Tree.Nodes[1].Nodes[0];
                Assert.Equal(2, tab.Find<NumericUpDown>("StatusNumberBox").Value);
            }
        }

        [Fact]
        public void CheckSection_AlreadySelectedRowAfterASave_IsSavedToo()
        {
            Save(Status("Hot", 1));
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[0];
                tab.Sections.SelectedIndex = 2;
                tab.Click("Save");
                tab.Sections.SetItemChecked(2, true);
                tab.Click("Save");
            }
            Assert.Equal(new[] { new Guid("1de4601c-f337-4ddc-9440-000470d17743") }, Saved().Single().Categories);
        }

        [Fact]
        public void DeleteStatus_RemovesSelectedStatusOrSubStatus_AndSaves()
        {
            Save(Status("Hot", 1, "Plated"), Status("Cold", 2));
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[0].Nodes[0];
                tab.Click("Delete status");
                tab.Tree.SelectedNode = tab.Tree.Nodes[1];
                tab.Click("Delete status");
                tab.Click("Save");
                Assert.Equal(new[] { "Hot" }, tab.Texts(tab.Tree.Nodes));
                Assert.Empty(tab.Tree.Nodes[0].Nodes);
            }
            Assert.Equal(SavedMessage, Messages.Last());
            Assert.Equal("Hot", Saved().Single().Name);
            Assert.Empty(Saved().Single().SubStatuses);
        }

        [Fact]
        public void DeleteStatus_AfterAnUnsavedEdit_ShowsNoErrorAndLeavesNothingSelected()
        {
            Save(Status("Hot", 1, "Plated", "Boxed"), Status("Cold", 2));
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[0].Nodes[1];
                tab.NameBox.Text = "Bagged";
                var shown = Messages.Count;
                tab.Click("Delete status");
                Assert.Equal(shown, Messages.Count);
                Assert.Null(tab.Tree.SelectedNode);
                Assert.False(tab.NameBox.Enabled);

                tab.Click("Add status");
                tab.Click("Save");
                Assert.Equal(new[] { "Hot", "Cold", "NewStatus3" }, tab.Texts(tab.Tree.Nodes));
            }
            Assert.Equal(new[] { "Plated" }, Saved()[0].SubStatuses.Select(s => s.Name));
        }

        [Fact]
        public void ClickAfterAnEdit_WithNothingSelected_SelectsTheClickedStatusAndKeepsTheEdit()
        {
            Save(Status("Hot", 1, "Plated"), Status("Cold", 2), Status("Warm", 3));
            using (var tab = new HostedTab())
            {
                var tree = tab.Tree;
                tree.Nodes[0].Expand();
                tree.SelectedNode = tree.Nodes[1];
                var warmRow = tree.Nodes[2].Bounds.Location + new System.Drawing.Size(2, 2);
                tree.SelectedNode = null;
                tab.Find<NumericUpDown>("StatusNumberBox").Value = 7;

                // The tree takes focus with no selection and selects its first node, then the press lands.
                typeof(Control).GetMethod("OnGotFocus", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { EventArgs.Empty });
                tree.SelectedNode = tree.GetNodeAt(warmRow);
                Assert.Equal("Warm", tree.SelectedNode?.Text);
                Assert.Equal("Warm", tab.NameBox.Text);
                tab.Click("Save");
            }
            Assert.Equal(7, Saved()[1].Order);
        }

        [Fact]
        public void Refresh_RefillsEditorsFromTheStatus()
        {
            Save(Status("Hot", 1));
            using (var tab = new HostedTab())
            {
                tab.Tree.SelectedNode = tab.Tree.Nodes[0];
                tab.NameBox.Text = "Warm";
                tab.Click("Refresh");
                Assert.Equal("Hot", tab.NameBox.Text);
            }
        }

        [Theory]
        [InlineData(DialogResult.OK, new[] { "Hot", "NewStatus2" })]
        [InlineData(DialogResult.Cancel, new[] { "Hot" })]
        public void ClosingWithUnsavedChanges_AsksAndSavesOnlyOnOk(DialogResult answer, string[] saved)
        {
            Save(Status("Hot", 1));
            using (var tab = new HostedTab())
            {
                tab.Click("Add status");
                Answer = answer;
                tab.Close();
            }
            Assert.Contains("Сохранитиь настройки?", Messages);
            Assert.Equal(saved, Saved().Select(s => s.Name));
        }

        [Fact]
        public void ClosingWithAClashingEdit_ShowsTheErrorAndSavesNothing()
        {
            Save(Status("Hot", 1), Status("Cold", 2));
            using (var tab = new HostedTab())
            {
                tab.Click("Add status");
                tab.Tree.SelectedNode = tab.Tree.Nodes[1];
                tab.NameBox.Text = "Hot";
                tab.Close();
            }
            Assert.StartsWith("Name and order should be unique.", Messages.Last());
            Assert.Equal(new[] { "Hot", "Cold" }, Saved().Select(s => s.Name));
        }

        [Fact]
        public void MouseDownOnTree_BesideNodesClearsSelection_OnNodeKeepsIt()
        {
            Save(Status("Hot", 1));
            using (var tab = new HostedTab())
            {
                var tree = tab.Tree;
                tree.SelectedNode = tree.Nodes[0];
                var mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
                void PressAt(System.Drawing.Point point) =>
                    mouseDown.Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });

                PressAt(tree.Nodes[0].Bounds.Location + new System.Drawing.Size(2, 2));
                Assert.Same(tree.Nodes[0], tree.SelectedNode);
                PressAt(new System.Drawing.Point(5, tree.Height - 5));
                Assert.Null(tree.SelectedNode);
            }
        }
    }
}
