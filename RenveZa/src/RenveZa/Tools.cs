using System;
using System.Net.Mail;
using System.Collections;
using System.Configuration;

namespace RenveZa.RenveZa
{
    public static class Tools
    {
        public static bool SendProcessingInfoEmail(Hashtable sectionsInfo, string app_name)
        {
            bool started = false;
            try
            {
                string SmtpServer = ConfigurationSettings.AppSettings["SmtpServer"];
                MailAddress FromEmail = new MailAddress(ConfigurationSettings.AppSettings["ProcessingMonitorEmail"]);

                // The monitoring address is both sender and recipient.
                MailMessage email = new MailMessage(FromEmail, FromEmail);

                string emailBody = "";
                // Hashtable order is not defined, so sections and items can appear in any order.
                foreach (string sectionName in sectionsInfo.Keys)
                {
                    emailBody += sectionName + ":\r\n";
                    // Each value in sectionsInfo must itself be a Hashtable with string keys; any
                    // other type throws and the method returns false.
                    Hashtable sectionInfo = (Hashtable)sectionsInfo[sectionName];
                    foreach (string info in sectionInfo.Keys)
                    {
                        emailBody += info + " - " + sectionInfo[info] + "\r\n";
                    }
                    emailBody += "\r\n";
                }
                email.Body = emailBody;
                email.Subject = app_name + " processed on date " + DateTime.Now;
                email.IsBodyHtml = false;

                SmtpClient client = new SmtpClient(SmtpServer);
                string userState = "processing monitor";
                // SendAsync only starts the send; a failure after this point is reported through
                // the client's completion event, not here, so true means started, not delivered.
                // The message and the client are released once the send has completed.
                client.SendCompleted += delegate { email.Dispose(); client.Dispose(); };
                client.SendAsync(email, userState);
                started = true;
            }
            catch
            {
            }
            return started;
        }
    }
}
