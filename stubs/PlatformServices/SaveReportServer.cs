// Plain stand-in for the server that receives corrupt-save reports: each report is kept as a file
// in a folder on this machine, named by its id.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace PlatformServices
{
    public static class SaveReportServer
    {
        /// <summary>
        /// The folder named by SAVE_REPORT_PATH, else "reports" in the persistent-data folder.
        /// </summary>
        public static string Folder
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("SAVE_REPORT_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Application.persistentDataPath, "reports");
                }
                return path;
            }
        }

        public static void Send(string id, string json)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                id = id.Replace(c, '_');
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, id + ".json"), json, new UTF8Encoding(false));
            Debug.LogFormat("SaveReportServer: received report {0} ({1} chars)", id, json.Length);
        }
    }
}
