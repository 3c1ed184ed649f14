// Plain stand-in for the device's mail composer: the mail is written to the log, not sent.
using UnityEngine;

namespace PlatformServices
{
    public static class MailService
    {
        public static void Send(string chooserTitle, string to, string subject, string body, byte[] attachment)
        {
            Debug.LogFormat("MailService: [{0}] to: {1}\nsubject: {2}\n{3}\nattachment: {4}",
                chooserTitle, to, subject, body,
                attachment == null ? "none" : attachment.Length + " bytes");
        }
    }
}
