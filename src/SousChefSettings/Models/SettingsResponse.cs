/*
 * Shape of the storage service's reply to a settings query; RawData holds the stored settings as a
 * JSON string that callers deserialize a second time.
 */
using Newtonsoft.Json;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models
{
    public class SettingsResponse
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("org")]
        public string OrgId { get; set; }
        [JsonProperty("data_type")]
        public string DataType { get; set; }
        [JsonProperty("raw_data")]
        public string RawData { get; set; }
    }
}
