/*
 * Moves colour records between the settings editor and a JSON file the user picks. The public
 * ImportSettings and ExportSettings wrap the private dialog steps and turn any exception into an
 * error box; import then returns an empty list. Files are written with DataContractJsonSerializer
 * and read back with Json.NET.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;
using Newtonsoft.Json;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.ImportExportSettings
{
    public static class FileHandler
    {
        /// <summary>
        /// Never throws and never returns null: a cancelled dialog, an unreadable file or bad JSON
        /// each end in an empty list, so callers can loop over the result without a check.
        /// </summary>
        public static List<ColorRecord> ImportSettings()
        {
            try
            {
                return Import();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Ошибка, при попытки импорта.\nПроверьте содержимое файла.\n" + ex.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new List<ColorRecord>();

            }
        }

        /// <summary>
        /// Any failure in the dialog or the write is shown in a message box and swallowed, so the
        /// caller gets no sign of it.
        /// </summary>
        public static void ExportSettings(List<ColorRecord> colorRecords)
        {
            try
            {
                Export(colorRecords);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка, при попытки экспорта.\n" + ex.Message, "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        static List<ColorRecord> Import()
        {
            var result = new List<ColorRecord>();

            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                openFileDialog.Filter = "json files (*.json)|*.json|All files (*.*)|*.*";
                // FilterIndex counts from one, so 2 opens the dialog on the all-files filter
                // rather than the json one.
                openFileDialog.FilterIndex = 2;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    result = Open(openFileDialog);

                    MessageBox.Show("Импортированный файл настроек: " + openFileDialog.FileName, openFileDialog.SafeFileName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // A file whose content is the JSON literal null deserializes to null, which is
            // replaced here by an empty list.
            return result ?? new List<ColorRecord>();
        }

        static void Export(List<ColorRecord> colorRecords)
        {
            // The WPF dialog's ShowDialog returns a nullable bool, so only an explicit true counts
            // as confirmed; false and null both take the cancelled branch. The suggested file name
            // ends with the current year.
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = $"SousChefSettings_{DateTime.Now.Year}",
                DefaultExt = ".json",
                Filter = "Text documents (.json)|*.json",
            };

            var result = saveFileDialog.ShowDialog();

            if (result == true)
            {
                Save(saveFileDialog.FileName, colorRecords);

                MessageBox.Show("Файл с настройками находится по пути: " + saveFileDialog.FileName, saveFileDialog.SafeFileName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Операция экспорта была отменена.", "SousChef", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        static List<ColorRecord> Open(OpenFileDialog openFileDialog)
        {
            using (StreamReader sr = new StreamReader(openFileDialog.OpenFile()))
            {
                return JsonConvert.DeserializeObject<List<ColorRecord>>(sr.ReadToEnd());
            }
        }

        /// <summary>
        /// FileMode.Create replaces an existing file of the same name instead of appending to it.
        /// </summary>
        static void Save(string filename, List<ColorRecord> colorRecords)
        {
            var jsonFormatter = new DataContractJsonSerializer(typeof(List<ColorRecord>));

            using (FileStream fs = new FileStream(filename, FileMode.Create))
            {
                jsonFormatter.WriteObject(fs, colorRecords);
            }

        }

    }
}
