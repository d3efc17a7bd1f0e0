/*
 * Reads and writes plugin settings on a remote storage service, using JSON over HTTP. Loading
 * sends a GET with the organisation and the setting name in the query, unwraps the
 * SettingsResponse and deserializes its RawData into the requested type. Saving posts the
 * organisation, the setting name and the settings serialized to a JSON string. ApiRequest builds
 * both requests and writes a body only when it is given parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;
using Newtonsoft.Json;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    public static class SousChefSettings
    {
        /// <summary>
        /// The storage service's address; the environment variable SOUSCHEF_STORAGE_URL points it
        /// elsewhere, such as at the stand-in on this machine.
        /// </summary>
        static string StorageUrl => Environment.GetEnvironmentVariable("SOUSCHEF_STORAGE_URL") ?? "https://plugin-storage.example/api/data/";

        /// <summary>
        /// Returns default(T) when the request fails. GetResponse throws WebException for error
        /// statuses, so the non-OK branch covers only other success codes. Errors in parsing the
        /// JSON are not caught and reach the caller.
        /// </summary>
        public static T LoadExternalSettings<T>(string settingName)
        {
            var uri = $"{StorageUrl}?org={GeneralSettings.CompanyId}&data_type={settingName}";
            var method = "GET";

            try
            {
                using var response = (HttpWebResponse)ApiRequest(new Uri(uri), method).GetResponse();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var responseString = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    // RawData is itself a JSON string inside the reply, so the settings are
                    // deserialized twice.
                    var settings = JsonConvert.DeserializeObject<SettingsResponse>(responseString).RawData;
                    return JsonConvert.DeserializeObject<T>(settings);
                }

                return default;
            }
            catch (WebException ex)
            {
                MessageBox.Show("Не удалось получить настройки от сервера.\n" + ex.Message,
                "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return default;
            }
        }
        /// <summary>
        /// Reports true only for 201 Created; any other success status, including 200, gives false.
        /// Here the organisation comes from the caller rather than from GeneralSettings.
        /// </summary>
        public static bool SaveExternalSettings<T>(Guid companyId, T objectSettings, string settingName)
        {
            // Serialized to a string first, so raw_data travels as a JSON string value, which
            // matches how LoadExternalSettings reads it back.
            var serializedSettings = JsonConvert.SerializeObject(objectSettings);

            var uri = StorageUrl;
            var method = "POST";
            var parameters = new Dictionary<string, object>
            {
                ["org"] = companyId,
                ["data_type"] = settingName,
                ["raw_data"] = serializedSettings
            };

            try
            {
                using var response = (HttpWebResponse)ApiRequest(new Uri(uri), method, parameters).GetResponse();

                if (response.StatusCode == HttpStatusCode.Created)
                {
                    return true;
                }

                return false;
            }
            catch (WebException ex)
            {
                // When the server answered with an error status, its response body becomes the
                // message. When there is no response, such as on a failed connection, the
                // exception text is shown.
                if (ex.Response != null)
                {
                    using var errorResponse = ex.Response;
                    var responseText = new StreamReader(errorResponse.GetResponseStream()).ReadToEnd();

                    MessageBox.Show("Ошибка при сохранении внешних настроек.\n" + responseText,
                    "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("Ошибка при сохранении внешних настроек.\n" + ex.Message,
                    "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return false;
        }

        /// <summary>
        /// The content type is set on every request, but a body is written only when the parameters
        /// serialize to something other than the JSON literal null, as they do when none are given.
        /// This keeps the GET without a body, since HttpWebRequest refuses a request stream for
        /// GET.
        /// </summary>
        static HttpWebRequest ApiRequest(Uri uriWithQuery, string method, object parameters = null)
        {
            var webRequest = (HttpWebRequest)WebRequest.Create(uriWithQuery);

            webRequest.Method = method;
            webRequest.ContentType = "application/json";
            var dataJson = JsonConvert.SerializeObject(parameters);
            if (dataJson != "null")
            {
                var byteArray = Encoding.UTF8.GetBytes(dataJson);
                using (var stream = webRequest.GetRequestStream())
                {
                    stream.Write(byteArray, 0, byteArray.Length);
                }
            }

            return webRequest;
        }
    }
}
