/*
 * Imports one finished job's results once the user confirms. The constructor keeps the job ID and
 * shows it with the recipient count. Bok_Click gets a client, runs four named queries on the
 * service for the job and then walks the IDs in the opened and not-opened results. For each ID it
 * builds a Receiver and applies the checked options: a contact note, keywords below the path
 * "<product>.Newsletter <JobID>.", and the unsubscribe.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using NewsletterAddIn.Classes;
using Newtonsoft.Json.Linq;

namespace NewsletterAddIn.Wnd
{
    /// <summary>
    /// Brings a finished job's results into the CRM: contact notes on the recipients' addresses, keywords for
    /// those who opened or clicked, and the unsubscribes.
    /// </summary>
    public partial class DlgErgebnisImport : XtraForm
    {
        public string JobID { get; private set; }

        public DlgErgebnisImport(string aJobID, int aRecipientCount)
        {
            InitializeComponent();
            JobID = aJobID;
            LJobID.Text = aJobID;
            LRecipientCount.Text = aRecipientCount.ToString();
        }

        private void DlgErgebnisImport_Load(object sender, EventArgs e)
        {
            // Replaces the designer's placeholder title with the product name.
            this.Text = AlnedexHelper.GetProductName();
        }

        private void Bok_Click(object sender, EventArgs e)
        {
            AlnedexHelper lAlnedexHelper = new AlnedexHelper();
            AlnedexClient lClient = lAlnedexHelper.GetAlnedexClient();
            if (lClient == null)
            {
                // A cancelled settings dialog ends the import quietly; every other null client is
                // reported as a connection failure.
                if (lAlnedexHelper.LastError != "cancel")
                    XtraMessageBox.Show("Keine Verbindung zum '" + AlnedexHelper.GetProductName() + "' Server möglich. Bitte probieren Sie es später noch einmal oder kontaktieren Sie den Support.", AlnedexHelper.GetProductName());
                return;
            }

            // Every recipient either opened the e-mail or did not.
            JArray lOpened = lClient.RetrieveSpecialQuery(JobID, "CobraViewsResult", "");
            JArray lNotOpened = lClient.RetrieveSpecialQuery(JobID, "CobraNotViewedResult", "");
            JArray lClicked = lClient.RetrieveSpecialQuery(JobID, "CobraClicksOnAnyLink", "");
            JArray lRemovals = lClient.RetrieveSpecialQuery(JobID, "CobraRemovals", "");
            if (lClient.HasError())
            {
                lClient.ShowErrorMessage();
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            // For job "123" this gives keywords such as "Alnedex.Newsletter 123.Geöffnet" and
            // "Alnedex.Newsletter 123.Link geklickt".
            string lKeywordPath = AlnedexHelper.GetProductName() + ".Newsletter " + JobID + ".";
            // Each query result is a JSON array of address IDs, cast to int here.
            foreach (int lID in lOpened.Concat(lNotOpened).Select(lToken => (int)lToken))
            {
                Receiver lReceiver = new Receiver(lID);
                // The contact note depends only on its checkbox, so it is added even when both
                // keyword options are off.
                if (CBContactNotes.Checked)
                    lReceiver.AddKontaktvermerk("Newsletter erhalten (Job " + JobID + ")");

                string lError = "";
                if (CBOpened.Checked && lOpened.Any(lToken => (int)lToken == lID))
                    lError = lReceiver.AddKeyword(lKeywordPath + "Geöffnet");
                // A click keyword is only tried when the opened keyword, if any, gave no error, so
                // each recipient brings up at most one message.
                if (lError == "" && CBClicked.Checked && lClicked.Any(lToken => (int)lToken == lID))
                    lError = lReceiver.AddKeyword(lKeywordPath + "Link geklickt");
                // AddKeyword's messages end with "Vorgang abbrechen?": Yes stops the import.
                if (lError != "" && XtraMessageBox.Show(lError, AlnedexHelper.GetProductName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    break;

                // Only recipients in the removals result are unsubscribed, and SaveRecord is
                // called just in this branch.
                if (CBRemovals.Checked && lRemovals.Any(lToken => (int)lToken == lID))
                {
                    lReceiver.UnsubscribeFromNewsletter();
                    lReceiver.SaveRecord();
                }
            }
            // Reached after a full pass or a break; the dialog closes with OK in both cases.
            this.Cursor = Cursors.Default;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
