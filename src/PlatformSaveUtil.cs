using System.Collections;
using System.IO;
using UnityEngine;
using PlatformServices;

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

    /// <summary>Sends the report (JSON) to the report server; it is taken on the next frame.</summary>
    public static IEnumerator ReportCorruptSaveFileSendCoroutine(string guid, string reportJson)
    {
        yield return null;
        SaveReportServer.Send(guid, reportJson);
    }
}
