/*
 * Opens pages of a web service in the default browser by starting a process with a URL built on a
 * domain read in the constructor. Most page methods first call GetLoginToken, which reads the
 * stored user name and password. While either one is empty, it shows the settings dialog until the
 * values are filled in or the dialog is cancelled. The token is then appended to the query string.
 * Without a token no page opens, and some methods show a message box. The help and terms pages use
 * registry values with fallback URLs.
 */
using DevExpress.XtraEditors;
using Microsoft.Win32;
using NewsletterAddIn.Wnd;
using System.Diagnostics;
using System.Windows.Forms;

namespace NewsletterAddIn.Classes
{
    class AlnedexBrowser
    {

        /// <summary>
        /// Base URL that every page link starts with; the constructor reads it from the helper once
        /// per instance.
        /// </summary>
        public string AlnedexDomain { get; set; }

        public AlnedexBrowser()
        {
            AlnedexHelper helper = new AlnedexHelper();
            this.AlnedexDomain = helper.GetAlnedexDomain();
        }

        /// <summary>
        /// With token T and category 3 the browser opens domain + "/?tk=T&amp;selectlist=3". If no
        /// token could be made, a German message asks the user to check the internet connection and
        /// the credentials.
        /// </summary>
        public void CreateEmail(int  aRecipientCategory)
        {               
                string sLoginToken = GetLoginToken();

                if (!string.IsNullOrEmpty(sLoginToken))
                {
                    string s = "tk=" + sLoginToken + "&selectlist=" + aRecipientCategory.ToString();
                    Process.Start(this.AlnedexDomain + "/?" + s);
                }
                else
                {
                    XtraMessageBox.Show("Login nicht möglich, bitte prüfen Sie, ob eine Verbindung zum Internet besteht und ob der angegebene Benutzername und das Password gültig sind.", AlnedexHelper.GetProductName());
                }            
        }

        public void ShowDrafts()
        {
            string sLoginToken = GetLoginToken();

            if (!string.IsNullOrEmpty(sLoginToken))
            {
                // Same login flow as CreateEmail, but the query carries a mode value instead of a
                // recipient list.
                string s = "mode=loaddraft&tk=" + sLoginToken;
                Process.Start(this.AlnedexDomain + "/?" + s);
            }
            else
            {
                XtraMessageBox.Show("Login nicht möglich, bitte prüfen Sie, ob eine Verbindung zum Internet besteht und ob der angegebene Benutzername und das Password gültig sind.", AlnedexHelper.GetProductName());
            }
        }

        public void ShowHelp()
        {

            // Registry.GetValue returns the given default when the value is missing, but null when
            // the key itself does not exist, so the fallback is applied again below.
            string key = @"HKEY_LOCAL_MACHINE\Software\mineFen";
            object o = Registry.GetValue(key, "cobraPlugInManualUrl","http://downloads.vendor-docs.example/pdf/manual.pdf");
            if (o == null)
                o = "http://downloads.vendor-docs.example/pdf/manual.pdf";
            Process.Start(o.ToString());

        }

      
        /// <summary>
        /// The job ID is appended as given, so it must already be valid inside a URL query.
        /// </summary>
        public void ShowLogForJob(string aJobID)
        {
            string sLoginToken = GetLoginToken();

            if (!string.IsNullOrEmpty(sLoginToken))
            {
                Process.Start(this.AlnedexDomain + "/reporting/default.aspx?tk=" + sLoginToken + "&j=" + aJobID + "&r=1");
            }
            else
            {
                XtraMessageBox.Show("Login nicht möglich, bitte prüfen Sie, ob eine Verbindung zum Internet besteht und ob der angegebene Benutzername und das Password gültig sind.", AlnedexHelper.GetProductName());
            }
        }

        /// <summary>
        /// Unlike CreateEmail, a failed login here opens nothing and shows no message.
        /// </summary>
        public void CreateForm(string aHeading, string aFields)
        {
            string sLoginToken = GetLoginToken();
            if (!string.IsNullOrEmpty(sLoginToken))
            {
                Process.Start(this.AlnedexDomain + "/default.aspx?tk=" + sLoginToken + "&p=createform");
            }
        }

        public void EditForm(string aFormID)
        {
            string sLoginToken = GetLoginToken();
            if (!string.IsNullOrEmpty(sLoginToken))
            {
                Process.Start(this.AlnedexDomain + "/formeditor.aspx?tk=" + sLoginToken + "&mode=edit&id=" + aFormID);
            }
        }

        /// <summary>
        /// Needs only the user ID, not a token. aParameter is appended right after ".html", so a
        /// query must bring its own leading "?". If the dialog is cancelled the ID is "", and the
        /// path then contains "//".
        /// </summary>
        public void ExecuteForm(string aFormName, string aParameter)
        {
            string alnedexUserID = GetAlnedexUserID();
            Process.Start(this.AlnedexDomain + "/user_images/" + alnedexUserID + "/publishedforms/"+ aFormName + ".html"+ aParameter);
        }

        public void ShowReportForJob(string aJobID)
        {
            string sLoginToken = GetLoginToken();
            if (!string.IsNullOrEmpty(sLoginToken))
            {
                Process.Start(this.AlnedexDomain + "/?tk=" + sLoginToken + "&p=job_" + aJobID);
            }
        }

        public void ShowReports()
        {
            string sLoginToken = GetLoginToken();
            if (!string.IsNullOrEmpty(sLoginToken))
            {
                Process.Start(this.AlnedexDomain + "/?tk=" + sLoginToken + "&p=reporting");
            }
        }

        /// <summary>
        /// User ID and password come from separate calls, and each of them can show the settings
        /// dialog while credentials are missing. A new client gets both values and is asked for the
        /// token. The method returns "" when no user ID is available, for example after a cancel.
        /// </summary>
        private string GetLoginToken()
        {
            string alnedexUserID = GetAlnedexUserID();
            string alnedexPassword = GetAlnedexPassword();
            if (!string.IsNullOrEmpty(alnedexUserID))
            {
                AlnedexHelper helper = new AlnedexHelper();
                AlnedexClient client = helper.GetAlnedexClient();
                client.UserName = alnedexUserID;
                client.Password = alnedexPassword;
                return client.CreateLoginToken();
            }
            return "";
        }

        public void ShowConditions()
        {
            string key = @"HKEY_LOCAL_MACHINE\Software\mineFen";
            object o = Registry.GetValue(key, "cobraPlugInTermsUrl", "http://downloads.vendor-docs.example/terms.htm");
            if (o == null)
                o = "http://downloads.vendor-docs.example/terms.htm";
            Process.Start(o.ToString());
        }

        /// <summary>
        /// The account-creation and password-reset pages need no login, so they skip the token.
        /// </summary>
        public void ShowAccountCreationForm()
        {
            Process.Start(this.AlnedexDomain + "/?mode=trial");
        }

        public void ShowResetPasswordForm()
        {
            Process.Start(this.AlnedexDomain + "/?mode=resetpwd");
        }

        /// <summary>
        /// Loops until both the stored name and password are non-empty, re-reading the helper after
        /// each dialog so that values saved there are picked up. Only Cancel ends the loop early
        /// with ""; any other result with a field still empty shows the dialog again.
        /// </summary>
        private string GetAlnedexUserID()
        {
            AlnedexHelper helper = new AlnedexHelper();
            string alnedexUserID = helper.GetUserName();
            string alnedexPassword = helper.GetPassword();
            while (string.IsNullOrEmpty(alnedexUserID) || (string.IsNullOrEmpty(alnedexPassword)))
            {
                DlgSettings ds = new DlgSettings();
                DialogResult r = ds.ShowDialog();
                if (r == DialogResult.Cancel)
                   return "";
                alnedexUserID = helper.GetUserName();
                alnedexPassword = helper.GetPassword();
            }

            return alnedexUserID;
        }

        /// <summary>
        /// Same loop as GetAlnedexUserID but returns the password; Cancel yields "".
        /// </summary>
        private string GetAlnedexPassword()
        {
            AlnedexHelper helper = new AlnedexHelper();
            string alnedexUserID = helper.GetUserName();
            string alnedexPassword = helper.GetPassword();
            while (string.IsNullOrEmpty(alnedexUserID) || (string.IsNullOrEmpty(alnedexPassword)))
            {
                DlgSettings ds = new DlgSettings();
                DialogResult r = ds.ShowDialog();
                if (r == DialogResult.Cancel)
                    return "";
                alnedexUserID = helper.GetUserName();
                alnedexPassword = helper.GetPassword();
            }
            return alnedexPassword;
        }

    }
}
