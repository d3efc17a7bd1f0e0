using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;
using Resto.Data;
using Resto.Framework.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.DesignSettings
{
    public class ColorsDesigner
    {
        /// <summary>
        /// Static, so every ColorsDesigner instance shares and rewrites the same list. A new
        /// instance reloads it from the file.
        /// </summary>
        private static List<ColorRecord> _colorsForOrderTypes = new List<ColorRecord>();
        private static List<OrderType> _orderTypes = EntityManager.INSTANCE.GetAllNotDeleted<OrderType>().ToList();
        private static List<ColorRecord> _defaultColors = new List<ColorRecord>();

        public ColorsDesigner() 
        {
            CheckAndSetSettings();
        }

        private void CheckAndSetSettings()
        {
            _defaultColors = GetDefaultColors();
            // Returns null or an empty list when nothing is stored yet. In that case the full
            // default set is used and not saved.
            _colorsForOrderTypes = SousChefSettings.LoadExternalSettings<List<ColorRecord>>(GeneralSettings.DesignSettingsName);//Читаем цвета с файла

            if (_colorsForOrderTypes == null || _colorsForOrderTypes.Count == 0)
            {
                _colorsForOrderTypes = GetDefaultColors();
            }
            else
            {
                // Adds must run before removals. The later count check compares against the
                // defaults, and a file missing some types would otherwise drop records for types
                // that no longer exist.
                CheckAndAddNewOrderTypes(_defaultColors);//Если появились новые типы заказа, то проверяем и добавляем их
                CheckAndDeleteOldOrderTypes(_defaultColors);//Если пропали старые типы заказа, то проверяем и удаляем их
                // The save also strips records that are the very default instances just added.
                // Those records stay absent from the in-memory list afterwards.
                SaveSettings();//И сохраняем изменения
            }
        }
        /// <summary>
        /// Проверка и добавление новых заказов в цветовые настройки
        /// </summary>
        private void CheckAndAddNewOrderTypes(List<ColorRecord> defaultColors)
        {
            foreach (var item in defaultColors)
            {
                if (_colorsForOrderTypes.FirstOrDefault(c => c.OrderTypeId == item.OrderTypeId) == null)
                {
                    AddOrUpdateColor(item);
                }
            }
        }

        /// <summary>
        /// Проверка и удаление старых типов заказа в цветовых настройках
        /// </summary>
        private void CheckAndDeleteOldOrderTypes(List<ColorRecord> defaultColors)
        {
            List<ColorRecord> bufferColorsForOrderTypes = new List<ColorRecord>();
            // The list is copied because RemoveColor changes _colorsForOrderTypes while the loop
            // runs.
            _colorsForOrderTypes.ForEach(c => bufferColorsForOrderTypes.Add(c));

            // When the counts match, nothing is removed. This holds even if ids differ, for
            // example one type added and one removed since the last save.
            if (_colorsForOrderTypes.Count != defaultColors.Count)
            {
                foreach (var item in bufferColorsForOrderTypes)
                {
                    if (defaultColors.FirstOrDefault(c => c.OrderTypeId == item.OrderTypeId) is null)
                    {
                        RemoveColor(item);
                    }
                }
            }
            
        }
        /// <summary>
        /// Возвращает цвета по умолчанию
        /// </summary>
        private List<ColorRecord> GetDefaultColors()
        {
            // Re-reads order types on every call, so the defaults always match the current set of
            // types.
            _orderTypes = EntityManager.INSTANCE.GetAllNotDeleted<OrderType>().ToList();
            
            // The Guid.Empty record comes first. GetColorsSettingsByOrderTypeId falls back to
            // First(), which is this record when the list is built here.
            List<ColorRecord> colorsForOrderTypes = new List<ColorRecord>
            {
                new ColorRecord { OrderTypeId = Guid.Empty }
            };

            foreach (var orderType in _orderTypes)
            {
                if (!orderType.Deleted)
                    colorsForOrderTypes.Add(new ColorRecord { OrderTypeId = orderType.Id});
            }

            return colorsForOrderTypes;
        }

        /// <summary>
        /// Добавление или замена цвета заказа в общий список цветов
        /// </summary>
        /// <param name="colorRecord"></param>
        public void AddOrUpdateColor(ColorRecord colorRecord)
        {
            var updateColour = _colorsForOrderTypes.FirstOrDefault(colorRec => colorRec.OrderTypeId == colorRecord.OrderTypeId);
            if (updateColour != null)
                _colorsForOrderTypes[_colorsForOrderTypes.IndexOf(updateColour)] = colorRecord;
            else
                _colorsForOrderTypes.Add(colorRecord);
        }

        public void DeleteDefaultColorsFromCustomList()
        {
            foreach (var colorRecord in _defaultColors)
            {
                if (colorRecord.OrderTypeId != Guid.Empty)
                {
                    // ColorRecord does not override Equals, so this matches the same instance
                    // only. Only defaults that were inserted unchanged are removed; records loaded
                    // from the file are kept even if their colours equal the defaults.
                    if (_colorsForOrderTypes.FirstOrDefault(colorRec => colorRec.Equals(colorRecord)) != null)
                        RemoveColor(colorRecord);
                }
            }
        }

        public bool SaveSettings()
        {
            DeleteDefaultColorsFromCustomList();
            // Writes the list left after default instances are stripped; false when the service
            // did not store it.
            return SousChefSettings.SaveExternalSettings(GeneralSettings.CompanyId, _colorsForOrderTypes, GeneralSettings.DesignSettingsName);
        }

        /// <summary>
        /// Очистка цветов для заказа
        /// </summary>
        public void ClearAll()
        {
            _colorsForOrderTypes.Clear();
            CheckAndSetSettings();
        }

        /// <summary>
        /// Цветовая схема для заказа по типу
        /// </summary>
        /// <param name="orderTypeId"></param>
        public ColorRecord GetColorsSettingsByOrderTypeId(Guid orderTypeId) => _colorsForOrderTypes.FirstOrDefault(colorRec => colorRec.OrderTypeId == orderTypeId) ?? _colorsForOrderTypes.First();

        /// <summary>
        /// Список холоров заказа
        /// </summary>
        public List<ColorRecord> GetAll() => _colorsForOrderTypes;

        public bool RemoveColor(ColorRecord colorRecord) => _colorsForOrderTypes.Remove(colorRecord);
        /// <summary>
        /// Removes only that order type's record; for an unknown id nothing is removed.
        /// </summary>
        public bool RemoveColorByOrderTypeId(Guid orderTypeId) => _colorsForOrderTypes.Remove(_colorsForOrderTypes.FirstOrDefault(colorRec => colorRec.OrderTypeId == orderTypeId));

        public void SetDefaultColors()
        {
            _colorsForOrderTypes = GetDefaultColors();
        }
    }
}
