/*
 * Reads and writes one named setting of this plugin, stored as JSON text inside the PluginSettings
 * record whose key is StatusExtenderPlugin.AssemblyId. LoadSettings finds the entry with the given
 * key and deserializes its value. SaveSettings replaces that entry and sends the whole record
 * through the front update service, creating the record first if none exists. Errors are shown to
 * the user over the given control instead of being thrown.
 */
using System;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Resto.UI.Common.Helpers;
using Resto.Framework.Serialization;
using Resto.Data;
using Resto.Framework.Data;
using Resto.UI.Common;
using Resto.Common.Plugins;

namespace LormeDor.Back.Plugins.SousChef.MenuItems
{
    public class TabMenuController
    {
        private UserControl _userControl;
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer();

        public TabMenuController(UserControl userControl)
        {
            _userControl = userControl;
        }

        /// <summary>
        /// Any failure, such as no record for the plugin or no entry with this key, shows an error
        /// and returns default(T).
        /// </summary>
        public T LoadSettings<T>(string settingName)
        {
            try
            {
                var settingsFromDb = EntityManager.INSTANCE.GetAll<PluginSettings>();
                EntityManager.INSTANCE.SaveEntities();
                
                var storedSetting = PluginSettingsService.Deserialize(settingsFromDb
                    .FirstOrDefault(s => s.PluginKey == StatusExtenderPlugin.AssemblyId).RawValue).First(c => c.Key == settingName);
                // A stored entry that is not a TextBox leaves setting null, and the next line then
                // throws into the outer handler.
                var setting = storedSetting as Resto.Common.Plugins.TextBox;
                var settingValue = setting.Value;

                try
                {
                    return _serializer.Deserialize<T>(settingValue);
                }
                catch (InvalidOperationException)
                {
                    // A value the serializer rejects is retried as a quoted, escaped string: the
                    // first and last characters are dropped and every backslash removed, so the
                    // text "{\"A\":1}" with its surrounding quotes becomes {"A":1}.
                    settingValue = settingValue.Substring(1, settingValue.Length - 2).Replace(@"\", "");
                    return _serializer.Deserialize<T>(settingValue);
                }
            }
            catch (Exception ex)
            {
                GuiUtil.ShowErrorMessage(_userControl, ex.Message, "SousChef");
                return default(T);
            }
        }
        public void SaveSettings<T>(T setting, string settingName)
        {
            try
            {
                // Serializing first means a value that cannot be serialized fails before any
                // stored record is touched.
                var serializedSetting = _serializer.Serialize(setting);

                var settingsFromDb = EntityManager.INSTANCE.GetAll<PluginSettings>();
                var setObject = settingsFromDb.FirstOrDefault(c => c.PluginKey == StatusExtenderPlugin.AssemblyId);

                if (setObject == null) // если не нашли никаких настроект для нашего плагина
                {
                    setObject = CreateSettingsRecord(settingName);
                }
                
                var settings = PluginSettingsService.Deserialize(setObject.RawValue);
                // Removing any earlier entry with this key keeps the key unique in the saved list.
                settings.RemoveAll(s => s.Key == settingName);
                var newSetting = new Resto.Common.Plugins.TextBox();
                newSetting.LabelText = settingName;
                newSetting.Key = settingName;
                newSetting.IsReadonly = false;
                newSetting.Value = serializedSetting;
                settings.Add(newSetting);
                
                var serJson = PluginSettingsService.Serialize(settings);
                setObject.RawValue = serJson;
                
                // The whole record is sent as one update, including every other setting it holds.
                var task = ServiceClientFactory.FrontUpdateService.UpdatePluginSettings(
                    new[]{new ByValue<PluginSettings>(setObject)});
                new AsyncCallHelper<object>().Call(task);

                GuiUtil.ShowMessageBox(_userControl, "Настройки сохранены.", "SousChef",
                     MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                GuiUtil.ShowErrorMessage(_userControl, ex.Message, "SousChef");
            }
        }

        /// <summary>
        /// Sends an empty settings list under a new record id, keyed by AssemblyId and named after
        /// settingName. It then re-reads all records and returns the first one with that key, which
        /// SaveSettings goes on to fill.
        /// </summary>
        public PluginSettings CreateSettingsRecord(string settingName)
        {
            var settings = new System.Collections.Generic.List<Resto.Common.Plugins.Setting>();
                
            var serJson = PluginSettingsService.Serialize(settings);
            
            var setObject = new PluginSettings(Guid.NewGuid(), StatusExtenderPlugin.AssemblyId, settingName, serJson);
            var task = ServiceClientFactory.FrontUpdateService.UpdatePluginSettings(
            new[]{new ByValue<PluginSettings>(setObject)});        
            new AsyncCallHelper<object>().Call(task);

            setObject = EntityManager.INSTANCE.GetAll<PluginSettings>()
                .FirstOrDefault(s => s.PluginKey == StatusExtenderPlugin.AssemblyId);
            
            return setObject;
        }
    }
}
