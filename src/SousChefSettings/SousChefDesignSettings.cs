/*
 * A WPF control for editing colours per order type. It fills the combo box from the order types
 * not marked deleted and keeps _currentOrderTypes, a map from type Id to displayed name, beside
 * it. Colour records live in a ColorsDesigner. Each of the eight colour buttons shows its colour
 * as its background, and choosing a colour stores a record read from all eight buttons. Changing
 * the selection repaints the buttons from the designer. The save, cancel, import, export and
 * default buttons work through the designer or FileHandler, and refresh reconciles the list with
 * the current order types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.DesignSettings;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.ImportExportSettings;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;

using Resto.Data;
using Resto.Framework.Data;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    public partial class SousChefDesignSettings : UserControl
    {
        #region Properties

        /// <summary>
        /// Guid.Empty when nothing is selected or the selection matches no stored name, since
        /// FirstOrDefault on the map yields a default pair.
        /// </summary>
        private Guid SelectedOrderTypeId
        {
            get { return GetOrderTypeId(OrderTypesComboBox.SelectedItem); }
        }
        /// <summary>
        /// Filled when the control is constructed and fetched again by CheckOrderTypes; the combo
        /// box and the map are built from it.
        /// </summary>
        private List<OrderType> _orderTypes = EntityManager.INSTANCE.GetAllNotDeleted<OrderType>().ToList(); //Все типы из iiko
        /// <summary>
        /// Each combo item is the very same name object stored here, and lookups compare the two by
        /// reference, so the map and the combo box must always change together.
        /// </summary>
        private Dictionary<Guid, LocalizableValue> _currentOrderTypes = new Dictionary<Guid, LocalizableValue>(); //Текущие типы на форме
        /// <summary>
        /// Holds the colour record for each order type; created in LoadSettings and read or changed
        /// by every action below.
        /// </summary>
        private ColorsDesigner _colorSettings;

        /// <summary>
        /// InitializeComponent must run first, because LoadSettings fills the combo box that it
        /// creates.
        /// </summary>
        public SousChefDesignSettings()
        {
            InitializeComponent();

            LoadSettings();
        }

        #endregion

        #region Methods

        private Guid GetOrderTypeId(object orderTypeName)
        {
            // Comparing a LocalizableValue with an object is reference equality, so only the entry
            // whose value is that same instance matches, as placed by LoadSettings,
            // UpdateOrderType or CheckAndAddOrderType.
            return _currentOrderTypes.FirstOrDefault(c => c.Value == OrderTypesComboBox.SelectedItem).Key;
        }
        /// <summary>
        /// Adds each type's name to the combo box and to the map as one shared instance; a repeated
        /// Id would make Dictionary.Add throw.
        /// </summary>
        private void LoadSettings()
        {
            _colorSettings = new ColorsDesigner();

            foreach(var orderType in _orderTypes)
            {
                OrderTypesComboBox.Items.Add(orderType.Name);
                _currentOrderTypes.Add(orderType.Id, orderType.Name);
            }

        }
        /// <summary>
        /// Opens a colour picker and, unless it is cancelled, paints the given button and stores a
        /// record built from all eight buttons, so the stored record matches what the buttons show.
        /// </summary>
        private void SetColorButton(Button button)
        {
            if (!CheckSelectedItem()) return;

            var colorDialog = new System.Windows.Forms.ColorDialog
            {
                FullOpen = true,
            };
            var selectColor = colorDialog.ShowDialog();
            // Any result other than Cancel is taken as a chosen colour.
            if (selectColor == System.Windows.Forms.DialogResult.Cancel)
                return;

            var color = colorDialog.Color.DColorToMColor();

            // The button is painted before the record is built, because the record reads the new
            // colour back from this button's Background.
            button.Background = new System.Windows.Media.SolidColorBrush(color);
            // Each cast expects the button's Background to be a SolidColorBrush; any other brush
            // type would throw InvalidCastException here.
            _colorSettings.AddOrUpdateColor(new Models.ColorRecord
            {
                OrderTypeId = SelectedOrderTypeId,

                BackgroundColor = ((System.Windows.Media.SolidColorBrush)BackgroundColor.Background).ConvertColor(),
                CommentBackgroundColor = ((System.Windows.Media.SolidColorBrush)CommentBackgroundColor.Background).ConvertColor(),
                CommentFontColor = ((System.Windows.Media.SolidColorBrush)CommentFontColor.Background).ConvertColor(),
                DefaultProductBackgroundColor = ((System.Windows.Media.SolidColorBrush)DefaultProductBackgroundColor.Background).ConvertColor(),
                DefaultProductFontColor = ((System.Windows.Media.SolidColorBrush)DefaultProductFontColor.Background).ConvertColor(),
                FontColor = ((System.Windows.Media.SolidColorBrush)FontColor.Background).ConvertColor(),
                ProductCommentBackgroundColor = ((System.Windows.Media.SolidColorBrush)ProductCommentBackgroundColor.Background).ConvertColor(),
                ProductCommentFontColor = ((System.Windows.Media.SolidColorBrush)ProductCommentFontColor.Background).ConvertColor(),
            });
        }
        /// <summary>
        /// Repaints the eight buttons from the designer's record for the selected type; it runs
        /// after a selection change, cancel, import and reset to defaults.
        /// </summary>
        private void UpdateColorsSettings()
        {
            if (!CheckSelectedItem()) return;

            var colorRecord = _colorSettings.GetColorsSettingsByOrderTypeId(SelectedOrderTypeId);

            BackgroundColor.Background = colorRecord.BackgroundColor.ConvertColor();
            FontColor.Background = colorRecord.FontColor.ConvertColor();
            CommentBackgroundColor.Background = colorRecord.CommentBackgroundColor.ConvertColor();
            CommentFontColor.Background = colorRecord.CommentFontColor.ConvertColor();
            DefaultProductBackgroundColor.Background = colorRecord.DefaultProductBackgroundColor.ConvertColor();
            DefaultProductFontColor.Background = colorRecord.DefaultProductFontColor.ConvertColor();
            ProductCommentBackgroundColor.Background = colorRecord.ProductCommentBackgroundColor.ConvertColor();
            ProductCommentFontColor.Background = colorRecord.ProductCommentFontColor.ConvertColor();
        }
        /// <summary>
        /// Gate for the actions that need a type: prompts and returns false when nothing is
        /// selected.
        /// </summary>
        private bool CheckSelectedItem()
        {
            if (OrderTypesComboBox.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Выберите тип заказа", "SousChef", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Reconciles the list with the order types not marked deleted: types that are gone are
        /// removed, renamed ones get their new name, and new ones are added.
        /// </summary>
        private void CheckOrderTypes()
        {
            // Fetched again first so the loop compares against the current types. The keys are
            // copied with ToList before the loop because RemoveOrderType and UpdateOrderType
            // change the map while it runs, which would otherwise throw.
            _orderTypes = EntityManager.INSTANCE.GetAllNotDeleted<OrderType>().ToList();

            //Проверка наличия типов, названий типов у типов в списки
            foreach (var orderTypeId in _currentOrderTypes.Keys.ToList())
            {
                var orderTypeIiko = _orderTypes.FirstOrDefault(c => c.Id == orderTypeId);

                if (orderTypeIiko == null)
                {
                    RemoveOrderType(orderTypeId);

                    continue;
                }
                else if (orderTypeIiko.Name != _currentOrderTypes[orderTypeId])
                {
                    UpdateOrderType(orderTypeId, orderTypeIiko);
                }

            }

            // After the loop the map holds only Ids that are still present, so with unique Ids the
            // counts differ only when a type is new; for example, 3 kept types against 4 current
            // ones triggers the add.
            if (_currentOrderTypes.Count != _orderTypes.Count) //Проверка наличия новых типов
            {
                CheckAndAddOrderType();
            }
        }
        /// <summary>
        /// The map entry is removed last because the message, the selection check and the combo
        /// removal all read the name from it; the type's colour record is dropped as well.
        /// </summary>
        private void RemoveOrderType(Guid orderTypeId)
        {
            //удаление старых типов
            if (OrderTypesComboBox.SelectedItem == _currentOrderTypes[orderTypeId])
            {
                System.Windows.MessageBox.Show($"Тип заказа '{_currentOrderTypes[orderTypeId]}' был удален.", "SousChef", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);

                OrderTypesComboBox.SelectedItem = null;
            }
            OrderTypesComboBox.Items.Remove(_currentOrderTypes[orderTypeId]);
            _colorSettings.RemoveColorByOrderTypeId(orderTypeId);
            _currentOrderTypes.Remove(orderTypeId);
        }
        private void UpdateOrderType(Guid orderTypeId, OrderType orderTypeIiko)
        {
            //обновить имена в списке
            var oldName = _currentOrderTypes[orderTypeId];
            // The rename message appears only when the renamed type is the selected one; its
            // colour record is keyed by Id and is left as it is.
            if (OrderTypesComboBox.SelectedItem == oldName)
            {
                System.Windows.MessageBox.Show($"Наименование тпиа заказа было изменено на '{orderTypeIiko.Name}'.", "SousChef", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }

            // The new name is appended, and selected in place of a selected old one, before the
            // old name is removed, so a renamed type stays selected and moves to the end of the list.
            _currentOrderTypes[orderTypeIiko.Id] = orderTypeIiko.Name;
            OrderTypesComboBox.Items.Add(_currentOrderTypes[orderTypeIiko.Id]);
            if (OrderTypesComboBox.SelectedItem == oldName) OrderTypesComboBox.SelectedItem = _currentOrderTypes[orderTypeIiko.Id];
            OrderTypesComboBox.Items.Remove(oldName);
        }
        /// <summary>
        /// Adds each type whose Id is not yet in the map, gives it a record with only its Id set,
        /// and appends its name to the combo box. The message is shown once after the loop, however
        /// many types were added.
        /// </summary>
        private void CheckAndAddOrderType()
        {
            foreach(var orderType in _orderTypes)
            {
                if (!_currentOrderTypes.ContainsKey(orderType.Id))
                {
                    _currentOrderTypes.Add(orderType.Id, orderType.Name); 
                    _colorSettings.AddOrUpdateColor(new Models.ColorRecord { OrderTypeId = orderType.Id });
                    OrderTypesComboBox.Items.Add(orderType.Name);
                }
            }

            System.Windows.MessageBox.Show("В список добавлен новый тип заказа.", "SousChef", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }
        /// <summary>
        /// A selection is required even though the designer's SaveSettings is called without one;
        /// the confirmation appears only when it reports success.
        /// </summary>
        private void SaveSettings()
        {
            if (!CheckSelectedItem()) return;

            if (!_colorSettings.SaveSettings()) return;

            System.Windows.MessageBox.Show("Настройки сохранены.", "SousChef", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
        }
        /// <summary>
        /// Calls the designer's ClearAll, then repaints the buttons from what the designer returns
        /// for the selected type.
        /// </summary>
        private void CancelUpdate()
        {
            if (!CheckSelectedItem()) return;

            _colorSettings.ClearAll();
            UpdateColorsSettings();

            System.Windows.MessageBox.Show("Изменения отменены.", "SousChef", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
        }
        /// <summary>
        /// Applies only imported records whose order type Id the designer already holds; other Ids
        /// are skipped. Records are applied before the selection check, so they take effect even
        /// when nothing is selected and only the repaint is skipped.
        /// </summary>
        private void ImportSettings()
        {
            var importedSettings = FileHandler.ImportSettings();

            foreach (var colorRecord in importedSettings)
            {
                if(_colorSettings.GetAll().Any(colorRec => colorRec.OrderTypeId == colorRecord.OrderTypeId))
                {
                    _colorSettings.AddOrUpdateColor(colorRecord);
                }
            }

            if (!CheckSelectedItem()) return;

            UpdateColorsSettings();
        }
        /// <summary>
        /// Has no selection check of its own; UpdateColorsSettings prompts for one after the
        /// designer has been reset.
        /// </summary>
        private void SetDefaultSettings()
        {
            _colorSettings.SetDefaultColors();
            UpdateColorsSettings();
        }
        #endregion

        #region Events

        private void OrderTypesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateColorsSettings();
        }

        /// <summary>
        /// Each colour button's handler passes its own button, so SetColorButton knows which one to
        /// paint.
        /// </summary>
        private void BackgroundColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(BackgroundColor);
        }
        private void FontColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(FontColor);
        }
        private void CommentBackgroundColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(CommentBackgroundColor);
        }
        private void CommentFontColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(CommentFontColor);
        }
        private void DefaultProductBackgroundColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(DefaultProductBackgroundColor);
        }
        private void DefaultProductFontColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(DefaultProductFontColor);
        }
        private void ProductCommentBackgroundColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(ProductCommentBackgroundColor);
        }
        private void ProductCommentFontColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetColorButton(ProductCommentFontColor);
        }

        private void ImportSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ImportSettings();
        }

        /// <summary>
        /// Exports every record the designer holds, not just the selected type's record.
        /// </summary>
        private void ExportSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            FileHandler.ExportSettings(_colorSettings.GetAll());
        }

        private void CancelSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CancelUpdate();
        }

        private void SaveSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Refresh button: reconciles the list with the current order types.
        /// </summary>
        private void UpdateSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckOrderTypes();
        }

        private void SetDefaultSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetDefaultSettings();
        }

        #endregion
    }
}
