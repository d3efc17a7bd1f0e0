/*
 * Edits a list of statuses and their sub-statuses. It has a tree on the left, editors for name,
 * order, Auto and categories, and a button panel built in code. The constructor loads the saved
 * records into a DataStorage, and the tree, the add and delete buttons and CheckAndSave all read
 * and change it. Selecting a node first commits pending edits of the previous status through
 * CheckAndSave, then FillStatusData loads the new record under _changeLocker. _savedState tracks
 * unsaved work: change events clear it, and Save or the HandleDestroyed handler writes the whole
 * list through the controller under _settingName.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Resto.UI.Common.Helpers;
using System.Linq;
using System.Web.Script.Serialization;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;


namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    public partial class StatusExtenderForm : UserControl
    {
        private readonly TabMenuController _controller;
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer();

        private Button _refreshButton, _saveSettings, _addStatus, _deleteStatus;
        /// <summary>
        /// Key under which the status list is both loaded and saved through the controller.
        /// </summary>
        private readonly string _settingName = "StatusExtender";
        /// <summary>
        /// The record shown in the editors. It is null before the first selection and after a
        /// delete. Several casts to StatusRecord assume that a record here with IsSub false is a
        /// StatusRecord.
        /// </summary>
        private IStatusRecord _currStatus;
        private FlowLayoutPanel _panelTop = new FlowLayoutPanel();

        /// <summary>
        /// Set by any category check change and cleared once CheckAndSave has rewritten the
        /// categories. It forces a write even when name, order and Auto all match.
        /// </summary>
        private bool _categoriesChanged = false;
        /// <summary>
        /// True while OnBeforeSelect loads a record into the editors, so CellChanged does not count
        /// that load as an edit.
        /// </summary>
        private bool _changeLocker = false;
        /// <summary>
        /// False while edits are pending. While it is true, Save returns at once and the close
        /// handler asks nothing.
        /// </summary>
        private bool _savedState = true;
        /// <summary>
        /// Suffix and order for the next new top-level status. It advances after every successful
        /// add, including sub-status adds.
        /// </summary>
        private int _numberCounter = 0;
        private DataStorage _statuses;
        private List<Resto.Data.RestaurantSection> _categories;

        public StatusExtenderForm()
        {
            try
            {
                InitializeComponent();
                // The controller is created after InitializeComponent, so the designer controls
                // already exist when it gets this control.
                _controller = new TabMenuController(this);

                var savedStatuses = _controller.LoadSettings<List<StatusRecord>>(_settingName);
                _statuses = new DataStorage(savedStatuses);

                // With no saved records the counter starts at 1, so the first added status is
                // NewStatus1 with order 1.
                if (_statuses.Count < 1)
                {
                    _numberCounter = 1;
                    MessageBox.Show("There is no available statuses");
                }
                else
                {
                    _numberCounter = _statuses.GetOrderNumber();
                }


                // Only sections not flagged Deleted become categories. Their NameLocal text is
                // what the list box shows, and also how a checked item is mapped back to a section
                // id.
                _categories = Resto.Framework.Data.EntityManager.INSTANCE
                                .GetAll<Resto.Data.RestaurantSection>()
                                .Where(x => !x.Deleted)
                                .ToList();

                _statuses.FillTreeView(StatusesTreeView);
                // The selected node stays highlighted when focus moves to the editors.
                StatusesTreeView.HideSelection = false;
                StatusesTreeView.BeforeSelect +=
                    new TreeViewCancelEventHandler(OnBeforeSelect);
                // A click on the tree beside the nodes clears the selection, which lets "Add status"
                // add a top-level status instead of a sub-status.
                StatusesTreeView.MouseDown +=
                    new MouseEventHandler(OnStatusList_MouseDown);
                // This runs beside the designer-wired CellChanged, so one check change both marks
                // the edit unsaved and sets _categoriesChanged.
                CategoriesListBox.ItemCheck
                    += new ItemCheckEventHandler(CategoriesListBox_ItemCheck);
                /*-Panel------------------
                -----------------------*/
                _refreshButton = new Button();
                _saveSettings = new Button();
                _addStatus = new Button();
                _deleteStatus = new Button();
                /*----Buttons---------------*/
                _saveSettings.Text = "Save";
                _refreshButton.Text = "Refresh";
                _addStatus.Text = "Add status";
                _deleteStatus.Text = "Delete status";
                _addStatus.Name = "AddStatusButton";

                _saveSettings.Click += SaveButton_Click;
                _refreshButton.Click += OnRefreshButton_Click;
                _addStatus.Click += OnNewStatus_Click;
                _deleteStatus.Click += OnDeleteStatus_Click;
                
                // List box item positions follow the order of _categories.
                foreach (var cat in _categories)
                {
                    CategoriesListBox.Items.Add(cat.NameLocal);
                }
                _panelTop.Controls.Add(_refreshButton);
                _panelTop.Controls.Add(_saveSettings);
                _panelTop.Controls.Add(_addStatus);
                _panelTop.Controls.Add(_deleteStatus);
                _panelTop.Width = 500;
                _panelTop.Name = "PanelTop";
                Controls.Add(_panelTop);

                /*-end Panel----------------
                -----------------------*/
                HandleDestroyed +=
                    new EventHandler(OnFormClosing);
                // Every control except the tree and the button panel starts disabled until a node
                // is selected. LockControl also marks the state saved, so the setup above counts
                // as no edit.
                LockControl();
                
            }
            catch (Exception error)
            {
                // Any failure during construction is only shown, and the setup steps after the
                // failing one do not run.
                GuiUtil.ShowMessageBox(this, error.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CategoriesListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            _categoriesChanged = true;
        }

        private void SaveButton_Click(object s, EventArgs a)
        {
            if (_savedState) return;
            try
            {
                // CheckAndSave first copies the editor values into the stored record, so the
                // written list includes the edit in progress.
                CheckAndSave();
                _controller.SaveSettings(_statuses.Statuses, _settingName);
                _savedState = true;
            }
            catch (Exception error)
            {
                GuiUtil.ShowMessageBox(this, error.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On failure the stored settings are reloaded only to put the current status's
                // saved name and order back into the editors. _statuses itself is kept as it is.
                var savedStatuses = (new DataStorage(_controller.LoadSettings<List<StatusRecord>>(_settingName))).Statuses;
                var oldStatus = savedStatuses.Where(w => w.Id == _currStatus?.Id).FirstOrDefault();
                if (oldStatus != null)
                {
                    StatusNameBox.Text = oldStatus.Name;
                    StatusNumberBox.Value = oldStatus.Order;
                }
                // The state then counts as saved, so closing does not offer the rejected edit
                // again.
                _savedState = true;
            }
            
        }

        /// <summary>
        /// Copies _currStatus into the editors. A sub-status shows Auto checked and locked, with
        /// categories disabled. A top-level status gets its own Auto value and categories. A null
        /// _currStatus throws at the first line.
        /// </summary>
        private void FillStatusData()
        {
            if (_currStatus.IsSub)
            {
                AutoCheckBox.Checked = true;
                AutoCheckBox.Enabled = false;
                CategoriesListBox.Enabled = false;
            }
            else
            {
                AutoCheckBox.Enabled = true;
                CategoriesListBox.Enabled = true;
            }

            StatusNameBox.Text = _currStatus.Name;
            // The order box keeps the NumericUpDown default range of 0 to 100, so an order outside
            // it throws here.
            StatusNumberBox.Value = _currStatus.Order;

            if (!_currStatus.IsSub)
            {
                AutoCheckBox.Checked = ((StatusRecord)_currStatus).Auto;
                for (int i = 0; i < CategoriesListBox.Items.Count; i++)
                {
                    // Each list item is matched to the first category with the same NameLocal
                    // text. The item is checked when that category's id is in the record's list,
                    // and First throws when no category matches.
                    if (((StatusRecord)_currStatus).Categories != null && ((StatusRecord)_currStatus).Categories.Contains(_categories.First(cat => cat.NameLocal.ToString() == CategoriesListBox.Items[i].ToString()).Id))
                    {
                        CategoriesListBox.SetItemCheckState(i, CheckState.Checked);
                    }
                    else
                    {
                        CategoriesListBox.SetItemCheckState(i, CheckState.Unchecked);
                    }
                }
            }
        }

        /// <summary>
        /// Validates uniqueness of the editor values, then writes them into the stored record. The
        /// tree and editors are redrawn only when something actually changed. It throws, and stores
        /// nothing, when the name or order clashes; with no current status there is nothing to write.
        /// </summary>
        private void CheckAndSave()
        {
            bool saveAndShow = false;
            if (_statuses != null && _currStatus != null)
            {
                // A tuple swap places the editor values in the record just for HasDuplicates. The
                // next swap restores the originals before anything can throw.
                var (name, order) = (_currStatus.Name, _currStatus.Order);
                (_currStatus.Name, _currStatus.Order) = (StatusNameBox.Text, (int)StatusNumberBox.Value);
                var hasDuplicates = _statuses.HasDuplicates(_currStatus);
                (_currStatus.Name, _currStatus.Order) = (name, order);
                if (hasDuplicates)
                {
                    throw new Exception("Name and order should be unique. \nSettings have not been saved.");
                }
                if (!_currStatus.IsSub)
                {
                    // The checked items are read before the record's category list is cleared and
                    // refilled from them.
                    var checkedCategories = CategoriesListBox.CheckedItems;


                    // The _categoriesChanged flag is needed because a check change leaves name,
                    // order and Auto untouched.
                    if (_statuses.GetStatus(_currStatus.Id).Name != StatusNameBox.Text || _statuses.GetStatus(_currStatus.Id).Order != (int)StatusNumberBox.Value || ((StatusRecord)_currStatus).Auto != AutoCheckBox.Checked || _categoriesChanged)
                    {
                        _statuses.GetStatus(_currStatus.Id).Name = StatusNameBox.Text;
                        _statuses.GetStatus(_currStatus.Id).Order = (int)StatusNumberBox.Value;
                        ((StatusRecord)_currStatus).Auto = AutoCheckBox.Checked;
                        // A loaded record may have null Categories, so the list is created before
                        // it is rebuilt from the checked names.
                        if (((StatusRecord)_currStatus).Categories == null) ((StatusRecord)_currStatus).Categories = new List<Guid>();
                        ((StatusRecord)_currStatus).Categories.Clear();
                        saveAndShow = true;
                        foreach (var current in checkedCategories)
                        {
                            ((StatusRecord)_currStatus).Categories.Add(_categories.First(c => c.NameLocal.ToString() == current.ToString()).Id);
                        }
                        _statuses.AddCategories(_currStatus.Id, ((StatusRecord)_currStatus).Categories);
                        _categoriesChanged = false;
                    }
                }
                else if(_statuses.GetSubStatus(_currStatus.Id).Name != StatusNameBox.Text || _statuses.GetSubStatus(_currStatus.Id).Order != (int)StatusNumberBox.Value)
                {
                    _statuses.GetSubStatus(_currStatus.Id).Name = StatusNameBox.Text;
                    _statuses.GetSubStatus(_currStatus.Id).Order = (int)StatusNumberBox.Value;
                    saveAndShow = true;
                }
                // This is set whenever a status is current, even when nothing differed, so a later
                // Save still writes.
                _savedState = false;
                if (saveAndShow)
                {
                    // The rebuilt tree keeps its expanded statuses, so no row moves under a click.
                    var expanded = StatusesTreeView.Nodes.Cast<TreeNode>().Where(n => n.IsExpanded).Select(n => n.Index).ToList();
                    _statuses.FillTreeView(StatusesTreeView);
                    expanded.ForEach(i => StatusesTreeView.Nodes[i].Expand());
                    // The editors are reloaded outside _changeLocker, so their change events only
                    // clear _savedState again.
                    FillStatusData();
                }
            }
        }

        /// <summary>
        /// Reloads the editors from the current record, discarding unsaved editor text. With no
        /// selection, FillStatusData throws on the null record and its message is shown.
        /// </summary>
        private void OnRefreshButton_Click(object s, EventArgs a)
        {
            try {
                FillStatusData();
            }
            catch (Exception error)
            {
                GuiUtil.ShowMessageBox(this, error.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Hooked to HandleDestroyed. If the user confirms, the settings are written unless
        /// CheckAndSave refuses the edit; its error is shown then and nothing is written.
        /// </summary>
        private void OnFormClosing(object s, EventArgs a)
        {
            try {
                if (_savedState)
                    return;
                // An OK answer commits and writes the settings, and Cancel leaves them unwritten.
                var dialogResult = GuiUtil.ShowMessageBox(this, "Сохранитиь настройки?", "SousChef", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.OK)
                {
                    CheckAndSave();
                    _controller.SaveSettings(_statuses.Statuses, _settingName);
                }
            }
            catch (Exception error)
            {
                GuiUtil.ShowMessageBox(this, error.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        /// <summary>
        /// Fired by the designer-wired change events of the name, order, Auto and category
        /// controls; it marks the edit as unsaved, and CheckAndSave writes it into the record.
        /// _changeLocker suppresses it while FillStatusData is loading values.
        /// </summary>
        private void CellChanged(object s, EventArgs a)
        {          
            if (!_changeLocker)
            {
                _savedState = false;
            }
        }

        /// <summary>
        /// Runs before the tree moves its selection. It commits pending edits of the previous
        /// status, looks up the chosen node's record by its text, and loads it into the editors.
        /// Cancelling the event keeps the old node selected.
        /// </summary>
        private void OnBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // The editors are enabled before any check, so they stay enabled even when the
                // handler returns early or cancels.
                UnlockControl();
                TreeNode node = e.Node;
                if (node == null)
                {
                    return;
                }
                // Reselecting the selected node, whose text equals the current name, does nothing.
                if (_currStatus != null && _currStatus.Name == node.Text && node.IsSelected)
                {
                    return;
                }
                if (!_savedState && _currStatus != null)
                {
                    // The handler is detached while CheckAndSave runs, because that call rebuilds
                    // the tree and could raise BeforeSelect again; it is put back even on a clash.
                    StatusesTreeView.BeforeSelect -=
                    new TreeViewCancelEventHandler(OnBeforeSelect);
                    // Positions are taken before CheckAndSave, because a rebuild replaces every
                    // node object. For example, choosing the second sub-status of the first status
                    // gives (1, 0), and its twin is Nodes[0].Nodes[1].
                    var (index, parentIndex) = (node.Index, node.Parent?.Index);
                    try
                    {
                        CheckAndSave();
                    }
                    finally
                    {
                        StatusesTreeView.BeforeSelect +=
                        new TreeViewCancelEventHandler(OnBeforeSelect);
                    }
                    // A rebuilt tree no longer holds the node: its twin at the same place is selected.
                    var rebuilt = parentIndex == null ? StatusesTreeView.Nodes[index] : StatusesTreeView.Nodes[parentIndex.Value].Nodes[index];
                    if (rebuilt != node)
                    {
                        e.Cancel = true;
                        // Assigning SelectedNode raises BeforeSelect again for the twin, so this
                        // handler runs a second time on the rebuilt node.
                        StatusesTreeView.SelectedNode = rebuilt;
                        return;
                    }
                }
                IStatusRecord selected;
                if (node.Level == 0)
                {
                    // Top-level nodes are found by their text, and sub-status nodes by their
                    // parent's text plus their own text.
                    selected = _statuses.GetStatus(node.Text);
                }
                else
                {

                    selected = _statuses.GetSubStatus(node.Parent.Text, node.Text);
                }
                // Selecting a node whose record is already current leaves the editors untouched.
                if (_currStatus == selected)
                {
                    return;
                }
                _currStatus = selected;

                // Loading runs under _changeLocker, so filling the editors is not counted as an
                // edit.
                _changeLocker = true;
                if (_currStatus != null)
                {
                    FillStatusData();
                }
                _changeLocker = false;
            }
            catch (Exception error)
            {
                // The editors keep the current status, so the tree keeps its node selected too.
                e.Cancel = true;
                GuiUtil.ShowMessageBox(this, error.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Only _currStatus is left unchanged here, and the editors keep showing the last status.
        /// </summary>
        private void OnStatusList_MouseDown(object sender, MouseEventArgs e)
        {
            if (StatusesTreeView.GetNodeAt(e.Location) == null)
            {
                StatusesTreeView.SelectedNode = null;
            }
        }

        /// <summary>
        /// Disables every direct child control except the tree and the top panel, matched by Name.
        /// It also marks the state saved, so callers with pending work must clear _savedState
        /// afterwards.
        /// </summary>
        private void LockControl()
        {
            foreach (Control control in Controls)
            {
                if (control.Name != StatusesTreeView.Name && control.Name != _panelTop.Name)
                {
                    control.Enabled = false;
                }
            }
            _savedState = true;
        }

        /// <summary>
        /// Enables every direct child control, including ones that were not disabled.
        /// </summary>
        private void UnlockControl()
        {
            foreach (Control control in Controls)
            {
                control.Enabled = true;
            }
        }

        /// <summary>
        /// With no selection, it adds a top-level status NewStatusN with order N, where N is
        /// _numberCounter. With a top-level node selected, it adds a sub-status under it. Either
        /// way the new node is appended to the tree directly instead of rebuilding it.
        /// </summary>
        private void OnNewStatus_Click(object s, EventArgs a)
        {
            try
            {
                TreeNodeCollection updated;
                if (StatusesTreeView.SelectedNode == null)
                {
                    updated = StatusesTreeView.Nodes;
                    _statuses.AddStatus("NewStatus" + _numberCounter.ToString(), _numberCounter);
                    updated.Add(new TreeNode("NewStatus" + _numberCounter.ToString()));
                }
                else if (StatusesTreeView.SelectedNode.Level == 0)
                {
                    updated = StatusesTreeView.SelectedNode.Nodes;

                    int maxOnLevel = 1;
                    // _currStatus is taken as the selected node's record, which OnBeforeSelect set
                    // when that node was chosen. At two sub-statuses a warning is shown and
                    // nothing is added.
                    if (((StatusRecord)_currStatus).SubStatuses.Count == 2)
                    {
                        GuiUtil.ShowMessageBox(this, "Нельзя создать больше 2 субстатусов.", "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    foreach (SubStatusRecord item in ((StatusRecord)_currStatus).SubStatuses)
                    {
                        // The new sub-status order is one above the highest existing order, or 1
                        // when there are none. One sub-status with order 3 gives NewSubStatus4
                        // with order 4.
                        if (item.Order >= maxOnLevel)
                        {
                            maxOnLevel = item.Order + 1;
                        }
                    }
                    _statuses.AddSubStatus(StatusesTreeView.SelectedNode.Text, "NewSubStatus" + maxOnLevel.ToString(), maxOnLevel);
                    updated.Add(new TreeNode("NewSubStatus" + maxOnLevel.ToString()));

                }
                else
                {
                    // A second-level node cannot take children, so nothing is added.
                    MessageBox.Show("Error, lad");
                    return;
                }

                StatusesTreeView.Refresh();
                _savedState = false;
                // The counter advances after either kind of add, so top-level numbers can skip
                // values.
                _numberCounter++;
            }
            catch (Exception error)
            {
                GuiUtil.ShowMessageBox(this, error.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        private void OnDeleteStatus_Click(object s, EventArgs a)
        {
            try
            {
                if (StatusesTreeView.SelectedNode == null)
                {
                    return;
                }
                if (StatusesTreeView.SelectedNode.Level == 0)
                {
                    // Records are removed by the node's text: by name for a top-level node, and by
                    // parent text plus own text for a sub-status.
                    _statuses.RemoveStatus(StatusesTreeView.SelectedNode.Text);
                }
                else
                {
                    _statuses.RemoveSubStatus(StatusesTreeView.SelectedNode.Parent.Text, StatusesTreeView.SelectedNode.Text);
                }
                // The removed record is no longer committed, and the tree moves no selection onto a
                // neighbour when its node goes.
                var node = StatusesTreeView.SelectedNode;
                _currStatus = null;
                StatusesTreeView.SelectedNode = null;
                node.Remove();
                StatusesTreeView.Refresh();
                LockControl();
                // This is set after LockControl, which marks the state saved, so the deletion
                // still counts as unsaved.
                _savedState = false;
            }
            catch (Exception error)
            {
                GuiUtil.ShowMessageBox(this, error.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }
    }
}
