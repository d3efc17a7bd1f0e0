// Stand-in for the host program's data layer: entities come from host-data.json in the program's
// folder; plug-in settings are kept in a file outside the source tree (see the README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Resto.Data;

namespace Resto.Data
{
    internal interface IDeletable
    {
        bool Deleted { get; }
    }

    /// <summary>A text with its value for the current language.</summary>
    public class LocalizableValue
    {
        public LocalizableValue(string local)
        {
            Local = local;
        }

        public string Local { get; }

        public override string ToString() => Local;
    }

    public class OrderType : IDeletable
    {
        public Guid Id { get; set; }
        public LocalizableValue Name { get; set; }
        public bool Deleted { get; set; }
    }

    public class RestaurantSection : IDeletable
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameLocal { get; set; }
        public bool Deleted { get; set; }
    }

    /// <summary>One plug-in's settings record: RawValue is the text of its settings list.</summary>
    public class PluginSettings
    {
        public PluginSettings(Guid id, Guid pluginKey, string name, string rawValue)
        {
            Id = id;
            PluginKey = pluginKey;
            Name = name;
            RawValue = rawValue;
        }

        public Guid Id { get; }
        public Guid PluginKey { get; }
        public string Name { get; }
        public string RawValue { get; set; }
    }
}

namespace Resto.Common
{
    public class Department
    {
        public Guid Id { get; set; }
    }

    public class CompanySetup
    {
        public static readonly CompanySetup INSTANCE = new CompanySetup();

        public Department Department => HostData.Instance.Department;
    }
}

namespace Resto.Framework.Data
{
    using Resto.Common;

    /// <summary>The host's entity cache. Order types and sections are loaded once from the data
    /// file and the lists are shared; plug-in settings are read from their file on every call.</summary>
    public class EntityManager
    {
        public static readonly EntityManager INSTANCE = new EntityManager();

        public List<T> GetAll<T>()
        {
            if (typeof(T) == typeof(PluginSettings))
                return (List<T>)(object)PluginSettingsStore.Load();
            if (typeof(T) == typeof(OrderType))
                return (List<T>)(object)HostData.Instance.OrderTypes;
            if (typeof(T) == typeof(RestaurantSection))
                return (List<T>)(object)HostData.Instance.RestaurantSections;
            throw new NotSupportedException("The host stand-in holds no " + typeof(T).Name);
        }

        public List<T> GetAllNotDeleted<T>() =>
            GetAll<T>().Where(e => !(e is IDeletable d && d.Deleted)).ToList();

        /// <summary>Changes are written when they are made, so there is nothing left to save.</summary>
        public void SaveEntities()
        {
        }
    }
}

namespace Resto
{
    using Resto.Common;

    internal class HostData
    {
        public static readonly HostData Instance = JsonConvert.DeserializeObject<HostData>(File.ReadAllText(
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host-data.json")));

        public Department Department { get; set; }
        public List<OrderType> OrderTypes { get; set; }
        public List<RestaurantSection> RestaurantSections { get; set; }
    }

    /// <summary>The plug-in settings records, one JSON file: RESTO_HOST_SETTINGS names it, else it
    /// lies in the user's local application data.</summary>
    internal static class PluginSettingsStore
    {
        static string FilePath => Environment.GetEnvironmentVariable("RESTO_HOST_SETTINGS") ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RestoHost", "plugin-settings.json");

        public static List<PluginSettings> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<List<PluginSettings>>(File.ReadAllText(FilePath))
            : new List<PluginSettings>();

        public static void Update(IEnumerable<PluginSettings> records)
        {
            var stored = Load();
            foreach (var record in records)
            {
                stored.RemoveAll(s => s.Id == record.Id);
                stored.Add(record);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored, Formatting.Indented));
        }
    }
}
