/*
 * Static values shared by the settings code: the department Id read from CompanySetup when the
 * class is first used, and copies of both tab pages' setting names.
 */
using System;
using Newtonsoft.Json;
using Resto.Common;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    public class GeneralSettings
    {
        [JsonProperty("CompanyId")]
        public static Guid CompanyId { get; set; } = CompanySetup.INSTANCE.Department.Id;
        [JsonProperty("DesignSettingsName")]
        public static string DesignSettingsName { get; set; } = DesignSettingsTabPage.SettingName;
        [JsonProperty("StatusesSettingsName")]
        public static string StatusesSettingsName { get; set; } = StatusesSettingsTabPage.SettingName;
    }
}
