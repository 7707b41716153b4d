/*
 * Turns the CRM host's commands into newsletter actions, one public method per command.
 * NewNewsletter does the real work: it reads the address IDs of the current research, walks them
 * with a Receiver cursor to collect subscribed e-mail addresses, gets a client from AlnedexHelper
 * and imports the list to the service. It then opens the browser on the category the import
 * returns. The other commands open a modal dialog owned by the host's main form, or a browser
 * page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.GridControls.Interfaces;
using DevExpress.XtraEditors;
using NewsletterAddIn.Classes;
using NewsletterAddIn.Wnd;
using Newtonsoft.Json.Linq;

namespace NewsletterAddIn
{
    /// <summary>
    /// The add-in's entry class: the CRM host creates it once and calls one method per command.
    /// </summary>
    public class AddIn
    {
        public AddIn()
        {
            // Runs once, when the host creates the add-in, so it comes before any command builds a
            // Receiver.
            Receiver.InitKeywordContainer();
        }

        /// <summary>
        /// Sends the subscribed addresses of the current research to the service as a new recipient list
        /// and opens the newsletter editor for it.
        /// </summary>
        public void NewNewsletter()
        {
            List<int> addressIDs = CobraMain.Container.ResolveType<IGridController>().ResearchRecordIDs;
            // An empty research stops here, before any connection to the service is tried.
            if (addressIDs.Count == 0)
            {
                XtraMessageBox.Show("Die aktuelle Recherche enthält keine Adressen.", AlnedexHelper.GetProductName());
                return;
            }
            JArray recipients = new JArray();
            // Receiver works as a cursor over the ID list: IsEOF ends the loop and MoveNext moves
            // to the next address.
            for (Receiver receiver = new Receiver(addressIDs); !receiver.IsEOF; receiver.MoveNext())
            {
                // Unsubscribed addresses and those without a newsletter address are skipped. For
                // example, three addresses with one unsubscribed and one blank give one recipient.
                // If every address is skipped, an empty list is still imported.
                if (!receiver.HasUnsubscribed && receiver.NewsletterRecipientAddress != "")
                    recipients.Add(new JObject { ["Email"] = receiver.NewsletterRecipientAddress, ["RecordID"] = receiver.CurrentAddressID });
            }

            AlnedexHelper helper = new AlnedexHelper();
            AlnedexClient client = helper.GetAlnedexClient();
            if (client == null)
            {
                // An empty LastError means the service could not be reached. "cancel" means the
                // user closed the settings dialog, so no message is shown.
                if (helper.LastError == "")
                    XtraMessageBox.Show("Keine Verbindung zum '" + AlnedexHelper.GetProductName() + "' Server möglich. Bitte probieren Sie es später noch einmal oder kontaktieren Sie den Support.", AlnedexHelper.GetProductName());
                else if (helper.LastError != "cancel")
                    XtraMessageBox.Show(helper.LastError, AlnedexHelper.GetProductName());
                return;
            }
            // The list name has minute precision, so two imports in the same minute get the same
            // name.
            ContactImportResult result = client.ImportContacts("CRM-Recherche " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), recipients);
            // ImportContacts gives an empty result instead of null on failure, so only this check
            // keeps CreateEmail from getting a default category ID.
            if (client.HasError())
            {
                client.ShowErrorMessage();
                return;
            }
            // Opens the editor for the category that the service created for the imported list.
            new AlnedexBrowser().CreateEmail(result.ImportFileCategoryID);
        }

        public void ShowDrafts()
        {
            new AlnedexBrowser().ShowDrafts();
        }

        public void ShowReports()
        {
            new AlnedexBrowser().ShowReports();
        }

        public void ShowMailings()
        {
            using (DlgMailings dlg = new DlgMailings())
                dlg.ShowDialog(CobraMain.MainForm);
        }

        public void ImportFormEntries()
        {
            using (DlgForms dlg = new DlgForms())
            {
                // DlgForms serves two commands; which button it shows decides the mode, here
                // importing form entries.
                dlg.ShowImportButton();
                dlg.ShowDialog(CobraMain.MainForm);
            }
        }

        public void OpenFormForCurrentAddress()
        {
            using (DlgForms dlg = new DlgForms())
            {
                // Same dialog as ImportFormEntries, but showing the button that requests an
                // opt-in.
                dlg.ShowRequestOptInButton();
                dlg.ShowDialog(CobraMain.MainForm);
            }
        }

        public void ShowSettings()
        {
            using (DlgSettings dlg = new DlgSettings())
                dlg.ShowDialog(CobraMain.MainForm);
        }

        public void ShowHelp()
        {
            new AlnedexBrowser().ShowHelp();
        }

        public void ShowConditions()
        {
            new AlnedexBrowser().ShowConditions();
        }

        public void CreateTrialAccount()
        {
            new AlnedexBrowser().ShowAccountCreationForm();
        }

        public void ResetPassword()
        {
            new AlnedexBrowser().ShowResetPasswordForm();
        }
    }
}
