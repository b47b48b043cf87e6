using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using DbViewer.DAL;

namespace DbViewer
{
	static class Program
	{
        internal static string app_name = "DesktopDP";
        //public License Object
        internal static RenveZa_License_TypeLib.LicenseClass l;
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
            // The licence is checked before any UI starts. Every failure path shows a message and
            // returns without running the main form.
            l = new RenveZa_License_TypeLib.LicenseClass();
            //check for validity of the license
            int res = l.HaveLicense(app_name);
            //if ERROR_LICENSE, just exit
            if (res == l.ERROR_LICENSE)
            {   
                MessageBox.Show(null, "License error!", "Error");
                return;
            }

            //if NO_LICENSE - start registration, or exit on cancel
            if (res == l.NO_LICENSE)
            {
                if (!l.GetNewLicense(app_name))
                {
                    l = null;
                    MessageBox.Show(null, "Error getting license.", "Error");
                    return;
                }
                MessageBox.Show(null, "License succesfully installed.", "Message");
            }
            else
            {
                //there is some license - validate it
                int check_res = l.CheckLicense(app_name);
                //if it's valid, ok 
                if (check_res == l.VALID_LICENSE)
                {
                }
                else if (check_res == l.LICENSE_CHECK_CANCELED && !l.IsCancelationLimitExpired(app_name))
                {
                }
                else
                {
                    if (l.IsCancelationLimitExpired(app_name))
                    {
                        MessageBox.Show(null, "Cancelation limit is expired.", "Error");
                        return;
                    }

                    MessageBox.Show(null, "Invalid license.", "Error");
                    return;
                }
            }
            l.ShowExpirationWarning(app_name);
            // Runs only when the licence property "unlimited" is not "1". It runs before
            // Application.Run, so the main form waits until it returns.
            if (l.GetLicenseProperty(app_name, "unlimited") != "1") sendProcessingMonitorEmail();

			Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Attached before Application.Run so exceptions on the UI thread reach the dialog
            // below.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            Application.Run(new DbViewer.Forms.Form1());
		}

        /// <summary>
        /// Gathers licence properties and every process environment variable into nested Hashtables
        /// keyed by section title, then hands them to SendProcessingInfoEmail.
        /// </summary>
        private static void sendProcessingMonitorEmail()
        {
            Hashtable info = new Hashtable();

            // license info
            Hashtable licenseInfo = new Hashtable();
            licenseInfo["Name"] = l.GetLicenseProperty(app_name, "name");
            licenseInfo["Email"] = l.GetLicenseProperty(app_name, "email");
            licenseInfo["Company"] = l.GetLicenseProperty(app_name, "company");
            licenseInfo["Computer"] = l.GetLicenseProperty(app_name, "computer_name");
            licenseInfo["Type"] = l.GetLicenseProperty(app_name, "type");
            licenseInfo["Expires on"] = l.GetExpirationDateString(app_name);

            info["License Information"] = licenseInfo;

            // variables
            Hashtable envVars = new Hashtable();
            IDictionary env = Environment.GetEnvironmentVariables();
            foreach (string key in env.Keys)
            {
                envVars[key] = env[key];
            }

            info["Enviroment Variables"] = envVars;

            // send info
            RenveZa.RenveZa.Tools.SendProcessingInfoEmail(info, app_name);
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Only Abort exits; Retry and Ignore both return and the application keeps running.
            DialogResult res = MessageBox.Show(null, e.Exception.Message, "Exception!", MessageBoxButtons.AbortRetryIgnore);
            if (res == DialogResult.Abort)
            {
                Application.Exit();
            }
        }
	}
}
