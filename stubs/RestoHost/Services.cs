// Stand-in for the host program's services, plug-in settings and message boxes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Resto.Data;
using Resto.Framework.Serialization;

namespace Resto.Framework.Serialization
{
    /// <summary>An entity sent to the server whole.</summary>
    public class ByValue<T>
    {
        public ByValue(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}

namespace Resto.Common.Plugins
{
    /// <summary>One entry of a plug-in's settings list.</summary>
    public class Setting
    {
        public string Key { get; set; }
    }

    public class TextBox : Setting
    {
        public string LabelText { get; set; }
        public string Value { get; set; }
        public bool IsReadonly { get; set; }
    }

    /// <summary>A settings list to the text of PluginSettings.RawValue and back.</summary>
    public static class PluginSettingsService
    {
        static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<Setting>), new[] { typeof(TextBox) });

        public static string Serialize(List<Setting> settings)
        {
            var writer = new StringWriter();
            Serializer.Serialize(writer, settings);
            return writer.ToString();
        }

        public static List<Setting> Deserialize(string rawValue) =>
            (List<Setting>)Serializer.Deserialize(new StringReader(rawValue));
    }
}

namespace Resto.UI.Common
{
    public class FrontUpdateService
    {
        /// <summary>Stores the records, so that EntityManager gives them back.</summary>
        public Task<object> UpdatePluginSettings(ByValue<PluginSettings>[] settings)
        {
            PluginSettingsStore.Update(settings.Select(s => s.Value));
            return Task.FromResult<object>(null);
        }
    }

    public static class ServiceClientFactory
    {
        public static FrontUpdateService FrontUpdateService { get; } = new FrontUpdateService();
    }

    public class AsyncCallHelper<T>
    {
        /// <summary>Waits for the call and gives its result, or throws its error.</summary>
        public T Call(Task<T> task) => task.GetAwaiter().GetResult();
    }
}

namespace Resto.UI.Common.Helpers
{
    public static class GuiUtil
    {
        /// <summary>When a test sets it, it answers each box (text, caption) in place of a person.</summary>
        public static Func<string, string, DialogResult> Answer;

        public static DialogResult ShowMessageBox(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon) =>
            Answer != null ? Answer(text, caption) : MessageBox.Show(owner, text, caption, buttons, icon);

        public static void ShowErrorMessage(IWin32Window owner, string text, string caption) =>
            ShowMessageBox(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
