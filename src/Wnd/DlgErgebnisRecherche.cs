/*
 * A dialog for one job's results: on load it fills the drop-down with the job's clicked links from
 * the service. When the user confirms, it sends the query that matches the checked option, with
 * the chosen link for the single-link case. It then passes the returned address IDs to the grid
 * controller as the new research. Both service calls build a fresh client with the stored
 * credentials and return an empty string after an error, and callers treat that as "nothing to
 * do".
 */
using Cobra.Common;
using Cobra.Common.GridControls.Interfaces;
using DevExpress.XtraEditors;
using NewsletterAddIn.Classes;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows.Forms;

namespace NewsletterAddIn.Wnd
{
    public partial class DlgErgebnisRecherche : XtraForm
    {
        public string JobID { get; private set; }

        public DlgErgebnisRecherche(string aJobID)
        {
            InitializeComponent();
            JobID = aJobID;
            LJobID.Text = JobID;
        }

        /// <summary>
        /// An empty JSON string means the download failed, so both link options are disabled and a
        /// placeholder entry fills the drop-down.
        /// </summary>
        private void LoadLinklist(string aJobID)
        {
            LLinks.Items.Clear();
            string lJson = DownloadLinks(aJobID);

            if (string.IsNullOrEmpty(lJson))
            {
                // These are disabled before SelectedIndex is set below, because that assignment
                // raises LLinks_SelectedIndexChanged, which would otherwise check RBClicksOnLink
                // for the placeholder.
                RBClicksOnLink.Enabled = false;
                RBClicksOnAnyLink.Enabled = false;
                LLinks.Items.Add("Keine Daten vorhanden");
                LLinks.SelectedIndex = 0;
                LLinks.Enabled = false;

            }
            else
            {
                JArray linklist = JArray.Parse(lJson);
                // An empty array only disables the drop-down; the link options stay enabled, and
                // choosing RBClicksOnLink then fails the empty-selection check in Bok_Click.
                if (linklist.Count == 0)
                {
                    LLinks.Enabled = false;
                }
                else
                {
                    LLinks.Enabled = true;
                }

                foreach (JToken link in linklist)
                {
                    // The entry is the token's "type" value cut at its first "?", so "page?j=42"
                    // becomes "page".
                    string href = Convert.ToString(link["type"]);
                    if (href.Contains("?")) href = href.Substring(0, href.IndexOf("?"));
                    href = href.Replace("?j=" + aJobID, "");
                    href = href.Replace("?job=" + aJobID, "");
                    href = href.Replace("?job=", "");
                    href = href.Replace("?j=", "");
                    LLinks.Items.Add(href);
                }
            }
        }

        /// <summary>
        /// Asks the service for the job's clicked links with the "GetClickedLinks" query and an
        /// empty link argument. After an error it shows the client's message and returns "".
        /// </summary>
        private string DownloadLinks(string aJobID)
        {
            LLinks.Items.Clear();
            AlnedexHelper lAlnedexHelper = new AlnedexHelper();
            string lUserName = lAlnedexHelper.GetUserName();
            string lPassword = lAlnedexHelper.GetPassword();
            string lDomain = new AlnedexHelper().GetAlnedexDomain();
            AlnedexClient lClient = new AlnedexHelper().GetAlnedexClient();
            lClient.UserName = lUserName;
            lClient.Password = lPassword;

            JArray lLinks = lClient.RetrieveSpecialQuery(aJobID, "GetClickedLinks", "");

            if (lClient.HasError())
            {
                lClient.ShowErrorMessage(); return "";
            }
            else
                return lLinks.ToString();
        }

        #region Event-Handling

        /// <summary>
        /// The wait cursor covers the blocking link download.
        /// </summary>
        private void DlgErgebnisRecherche_Load(object sender, EventArgs e)
        {
            this.Text = AlnedexHelper.GetProductName();
            this.Cursor = Cursors.WaitCursor;
            LoadLinklist(JobID);
            this.Cursor = Cursors.Default; 
        }

        /// <summary>
        /// Bok has no DialogResult of its own, so the dialog closes only when PerformRecherche
        /// succeeds. Cancelling the warning, a missing link selection or a service error all leave
        /// it open.
        /// </summary>
        private void Bok_Click(object sender, EventArgs e)
        {
            DialogResult lResult = XtraMessageBox.Show("Achtung: Die bestehende Recherche wird aufgehoben.",
                                                       AlnedexHelper.GetProductName(), MessageBoxButtons.OKCancel);

            if (lResult == DialogResult.Cancel)
                return;

            // The options are tested in a fixed order, and the first checked one decides the query
            // name sent to the service.
            if (RBOpens.Checked)
            {
                PerformRecherche("CobraViewsResult", "");
                return;
            }
            if (RBNotOpened.Checked)
            {
                PerformRecherche("CobraNotViewedResult", "");
                return;
            }

            if(RBClicksOnAnyLink.Checked)
            { 
                PerformRecherche("CobraClicksOnAnyLink", "");
                return; 
            }

            if (RBClicksOnLink.Checked)
            {
                string lLink = Convert.ToString(LLinks.SelectedItem);

                // An empty or absent selection is refused before any service call is made.
                if(string.IsNullOrEmpty(lLink))
                {
                    XtraMessageBox.Show("Bitte wählen Sie einen Link.", AlnedexHelper.GetProductName());
                    return;
                }
                else
                {
                    PerformRecherche("CobraClicksOnLink", lLink);
                    return;
                }                
            }

            if (RBRemovals.Checked)
            {
                PerformRecherche("CobraRemovals", "");
                return;
            }
        }

        /// <summary>
        /// Works like DownloadLinks, but takes the query name and link from the caller and returns
        /// the JSON array text, or "" after an error.
        /// </summary>
        private string DownloadLogFile(string aJobID, string aType, string aLink)
        {
            AlnedexHelper lAlnedexHelper = new AlnedexHelper();
            string lUserName = lAlnedexHelper.GetUserName();
            string lPassword = lAlnedexHelper.GetPassword();
            AlnedexClient lClient = new AlnedexHelper().GetAlnedexClient();
            lClient.UserName = lUserName;
            lClient.Password = lPassword;

            JArray lJson = lClient.RetrieveSpecialQuery(aJobID, aType, aLink);

            if (lClient.HasError())
            {
                lClient.ShowErrorMessage(); return "";
            }
            else
                return lJson.ToString();
        }

        /// <summary>
        /// Replaces the CRM's current research with the addresses that the service names for the query, then
        /// closes with OK. After a service error the dialog stays open.
        /// </summary>
        private void PerformRecherche(string aQueryName, string aLink)
        {
            this.Cursor = Cursors.WaitCursor;
            string lJson = DownloadLogFile(JobID, aQueryName, aLink);
            this.Cursor = Cursors.Default;
            if (string.IsNullOrEmpty(lJson))
                return;

            // Each array element is cast to int, so "[12,57]" sets a research of IDs 12 and 57. An
            // empty array "[]" is not an empty string and so passes the earlier check, which sets
            // an empty research.
            CobraMain.Container.ResolveType<IGridController>().SetResearch(JArray.Parse(lJson).Select(lID => (int)lID));
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Picking a link also selects the single-link option, unless that option was disabled
        /// because the link download failed.
        /// </summary>
        private void LLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RBClicksOnLink.Enabled)
                RBClicksOnLink.Checked = true;
        }

        #endregion
    }
}
