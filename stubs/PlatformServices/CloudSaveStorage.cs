// Plain stand-in for the platform's cloud save service: each player's bytes are kept in a file
// in a folder on this machine, so that a load gets back what the last save stored.
using System;
using System.IO;
using UnityEngine;

namespace PlatformServices
{
    public static class CloudSaveStorage
    {
        /// <summary>
        /// The folder named by CLOUD_SAVE_PATH, else "cloud" in the persistent-data folder.
        /// </summary>
        public static string Folder
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("CLOUD_SAVE_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Application.persistentDataPath, "cloud");
                }
                return path;
            }
        }

        static string FilePath(string userId)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                userId = userId.Replace(c, '_');
            }
            return Path.Combine(Folder, userId + ".save");
        }

        public static void Write(string userId, byte[] bytes)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(FilePath(userId), bytes);
            Debug.LogFormat("CloudSaveStorage: stored {0} bytes for {1}", bytes.Length, userId);
        }

        /// <summary>
        /// The bytes last written for userId, or null when nothing was stored.
        /// </summary>
        public static byte[] Read(string userId)
        {
            string path = FilePath(userId);
            if (!File.Exists(path))
            {
                Debug.LogFormat("CloudSaveStorage: nothing stored for {0}", userId);
                return null;
            }
            byte[] bytes = File.ReadAllBytes(path);
            Debug.LogFormat("CloudSaveStorage: read {0} bytes for {1}", bytes.Length, userId);
            return bytes;
        }
    }
}
