using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>The save file as bytes for reports, and the upload of a corrupt-save report.</summary>
public static class PlatformSaveUtil
{
    /// <summary>The bytes of the save file (save.gd); empty when there is none.</summary>
    public static byte[] SerializeSaveData()
    {
        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + SaveLoadManager.NORMAL_SAVENAME;
        if (!File.Exists(path))
        {
            return new byte[0];
        }
        return File.ReadAllBytes(path);
    }

    static string CORRUPT_SAVE_REPORT_URL = "https://reports.example/corruptSave/";

    /// <summary>Posts the report (JSON) to the report server under its guid; a failed post is logged.</summary>
    public static IEnumerator ReportCorruptSaveFileSendCoroutine(string guid, string reportJson)
    {
        var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
        WWW www = new WWW(CORRUPT_SAVE_REPORT_URL + guid, Encoding.UTF8.GetBytes(reportJson), headers);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Corrupt save report sent: " + guid);
        }
        else
        {
            Debug.LogWarning("Corrupt save report not sent: " + guid + " " + www.error);
        }
    }
}
