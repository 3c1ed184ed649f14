/*
 * Sends a bug report through the platform layer: title, mail address, subject and body come from
 * localized text keys, and the serialized save data is attached as bytes.
 */
using UnityEngine;

public class PlatformReport : MonoBehaviour
{
    public static void ReportBugByMailSaveFileOnUiThread()
    {
        string title = TextHelper.GetText("platform_report_popup_title");
        string mail = TextHelper.GetText("platform_report_mail");
        string subject = TextHelper.GetText("platform_report_subject");
        string body = TextHelper.GetText("platform_report_text");

        byte[] bytes = PlatformSaveUtil.SerializeSaveData();
        Platform.instance.Report(title, mail, subject, body, bytes);
    }
}
