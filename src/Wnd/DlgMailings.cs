/*
 * Shows a dialog that lists mailing jobs fetched from the server and lets the user act on the
 * selected one. On load, the title is set and LoadMailingsList fills the list view. Each row holds
 * the job id as item text, with subject, recipient count, German status text and submit date as
 * sub-items. Selecting a row decides which action buttons are visible and enabled, based on that
 * status text, so the texts written in LoadMailingsList and the cases in
 * lvJobs_SelectedIndexChanged must stay in step. Stop and resume call the server and then reload
 * the whole list.
 */
using Cobra.Common;
using Newtonsoft.Json.Linq;
using NewsletterAddIn.Classes;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace NewsletterAddIn.Wnd {
	public class DlgMailings : XtraForm {
        #region "Variable"
        /// <summary>
        /// The column order JobID, Subject, RecipientCount, Status, SubmitDate fixes the sub-item
        /// indexes: 2 is the recipient count and 3 is the status text, and the handlers read both
        /// by position.
        /// </summary>
        private ListView lvJobs;
        private Button bViewDeliveryReport;
        private Button BLog;
        private Button BStopMailing;
        private Button BSync;
        private Label label1;
        private ColumnHeader JobID;
        private ColumnHeader RecipientCount;
        private ColumnHeader Status;
        private ColumnHeader SubmitDate;
        private Button BResumeMailing;
        private Button BRecherche;
        private ColumnHeader Subject;
        private PictureBox pictureBox1;
        private Label label7;
        private IContainer components = null;
        #endregion "Variable"
        #region "Procedures"

        public DlgMailings() {
            InitializeComponent();
        }

        #endregion "Procedures"
        #region "Ereignise"

        /// <summary>
        /// The title is set here at runtime; the designer only holds a placeholder text.
        /// </summary>
        private void DlgMailings_Load(object sender, EventArgs e) {
            Text = AlnedexHelper.GetProductName();  //Productname beim Start erkennen
            LoadMailingsList();
        }

        /// <summary>
        /// Rebuilds the list from scratch on every call, so it serves both for the first fill and
        /// for refreshing after stop or resume.
        /// </summary>
        private void LoadMailingsList() {
            lvJobs.Items.Clear();
            AlnedexHelper clTmpHelper = new AlnedexHelper();
            AlnedexClient clTmpClient = clTmpHelper.GetAlnedexClient();

            // A null client means no connection. With an empty LastError a generic message is
            // shown, with "cancel" nothing is shown, and otherwise LastError itself is shown; in
            // every case the dialog closes.
            if (clTmpClient == null) {
                if (clTmpHelper.LastError == "")
                    XtraMessageBox.Show("Keine Verbindung zum '" + AlnedexHelper.GetProductName() + "' Server möglich. Bitte probieren Sie es später noch einmal oder kontaktieren Sie den Support."
                        , AlnedexHelper.GetProductName());
                else {
                    if (clTmpHelper.LastError != "cancel") XtraMessageBox.Show(clTmpHelper.LastError, AlnedexHelper.GetProductName());
                }
                Close();
            } else {
                try {
                    // A null result means the call failed, and the client then holds the error
                    // that ShowErrorMessage displays.
                    JArray oJobs = clTmpClient.RetrieveJobs(50);
                    if (oJobs == null) {
                        clTmpClient.ShowErrorMessage();
                        this.DialogResult = DialogResult.None;
                        // Close during Load ends the dialog before it is shown, as above; the
                        // caller sees Cancel.
                        Close();
                        return;
                    }
                    // Each child is cast to JObject, and a missing key makes ToString fail on
                    // null. Either failure ends the loop in the catch below, and rows already
                    // added stay in the list.
                    foreach (JObject oTmpToken in oJobs.Children()) {
                        ListViewItem LvItem = new ListViewItem(oTmpToken.GetValue("JobID").ToString());
                        string Status = oTmpToken.GetValue("Status").ToString();

                        // Server status names are replaced by German display text, and an unknown
                        // status is kept as sent. For example, "Paused" becomes "Pausiert", which
                        // later shows the resume button.
                        switch (Status) {
                            case "Finished":
                                Status = "Versendet";
                                break;

                            case "Delivering":
                                Status = "Im Versand";
                                break;

                            case "Waiting":
                                Status = "Wartestatus";
                                break;

                            case "Paused":
                                Status = "Pausiert";
                                break;

                            case "Scheduled":
                                Status = "Eingetragen";
                                break;

                            case "Canceled":
                                Status = "Abgebrochen";
                                break;

                            case "Ready to go":
                                Status = "Terminiert";
                                break;

                            default:
                                break;
                        }

                        string Subject = oTmpToken.GetValue("Subject").ToString();
                        LvItem.SubItems.Add(Subject);

                        LvItem.SubItems.Add(oTmpToken.GetValue("Recipients").ToString());
                        // Status is added after subject and recipients, so it lands at sub-item
                        // index 3, where lvJobs_SelectedIndexChanged reads it.
                        LvItem.SubItems.Add(Status);
                        LvItem.SubItems.Add(oTmpToken.GetValue("SubmitDate").ToString());
                        lvJobs.Items.Add(LvItem);
                    }
                } catch (Exception ex) {
                    // Any failure while filling shows the full exception text but leaves the
                    // dialog open with whatever rows were added so far.
                    string sError = ex.ToString();
                    XtraMessageBox.Show("Fehler in Modul LoadMailingsList: " + sError, AlnedexHelper.GetProductName());
                }
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected; the job id is taken from the item text.
        /// </summary>
        private void bViewDeliveryReport_Click(object sender, EventArgs e) {
            try {
                if (lvJobs.SelectedItems.Count == 1) {
                    ListViewItem LvItem = lvJobs.SelectedItems[0];
                    string jobId = LvItem.Text;
                    AlnedexBrowser clTmpBrowser = new AlnedexBrowser();
                    clTmpBrowser.ShowReportForJob(jobId);
                }
            } catch (Exception ex) {
                XtraMessageBox.Show("Fehler beim Anzeigen des Versandberichts: " + ex.ToString(), AlnedexHelper.GetProductName());
            }
        }

        private void BLog_Click(object sender, EventArgs e) {
            if (lvJobs.SelectedItems.Count == 1) {
                ListViewItem LvItem = lvJobs.SelectedItems[0];
                string jobId = LvItem.Text;
                AlnedexBrowser clTmpBrowser = new AlnedexBrowser();
                clTmpBrowser.ShowLogForJob(jobId);
            }
        }

        /// <summary>
        /// Runs only for exactly one selected row. When the selection is cleared, the buttons keep
        /// their last state, so each click handler checks the count again.
        /// </summary>
        private void lvJobs_SelectedIndexChanged(object sender, EventArgs e) {
            ListViewItem LvItem;
            try {
                if (lvJobs.SelectedItems.Count == 1) {
                    LvItem = lvJobs.SelectedItems[0];
                    string jobId = LvItem.Text;
                    string sStatus = LvItem.SubItems[3].Text;
                    // Import is disabled first so that only the "Versendet" case turns it back on.
                    BSync.Enabled = false;
                    // Matches display text, not server status names. Statuses without a case here,
                    // such as "Wartestatus" or "Abgebrochen", hide stop and resume and disable
                    // research.
                    switch (sStatus) {
                        case "Versendet": // = Finished
                            BStopMailing.Visible = false;
                            BResumeMailing.Visible = false;
                            BSync.Enabled = true;
                            BRecherche.Enabled = true;
                            break;

                        case "Im Versand": // = Delivering
                            // Stop and resume sit at the same location, so each case shows at most
                            // one of them.
                            BStopMailing.Visible = true;
                            BStopMailing.Enabled = true;
                            BResumeMailing.Visible = false;
                            BRecherche.Enabled = true;
                            break;

                        case "Pausiert": // = Paused
                            BStopMailing.Visible = false;
                            BResumeMailing.Visible = true;
                            BResumeMailing.Enabled = true;
                            BRecherche.Enabled = true;
                            break;

                        case "Terminiert": //Ready To Go
                            BStopMailing.Visible = true;
                            BStopMailing.Enabled = true;
                            BResumeMailing.Visible = false;
                            BRecherche.Enabled = false;
                            break;

                        default:
                            BStopMailing.Visible = false;
                            BResumeMailing.Visible = false;
                            BRecherche.Enabled = false;
                            break;
                    }
                    // Report and log become enabled for any single selection, whatever its status.
                    bViewDeliveryReport.Enabled = true;
                    BLog.Enabled = true;
                }
            } catch (Exception ex) {
                XtraMessageBox.Show("Fehler in Modul lvJobs_SelectedIndexChanged: " + ex.ToString(), AlnedexHelper.GetProductName());
            }
        }

        /// <summary>
        /// The list is reloaded whatever the resume call returns, so the row shows the server's
        /// current status afterwards. A null client skips the call, and the reload then makes its
        /// own connection attempt.
        /// </summary>
        private void BResumeMailing_Click(object sender, EventArgs e) {
            if (lvJobs.SelectedItems.Count == 1) {
                AlnedexClient clTmpClient = new AlnedexHelper().GetAlnedexClient();
                if (clTmpClient != null && !clTmpClient.ResumeMailing(lvJobs.SelectedItems[0].Text)) clTmpClient.ShowErrorMessage();
                LoadMailingsList();
            }
        }

        /// <summary>
        /// Same flow as resume, but calls CancelMailing; the reload afterwards refreshes the status
        /// text and the button state depends on the new selection.
        /// </summary>
        private void BStopMailing_Click(object sender, EventArgs e) {
            if (lvJobs.SelectedItems.Count == 1) {
                AlnedexClient clTmpClient = new AlnedexHelper().GetAlnedexClient();
                if (clTmpClient != null && !clTmpClient.CancelMailing(lvJobs.SelectedItems[0].Text)) clTmpClient.ShowErrorMessage();
                LoadMailingsList();
            }
        }

        private void BSync_Click(object sender, EventArgs e) {
            try {
                if (lvJobs.SelectedItems.Count == 1) {
                    ListViewItem LvItem = lvJobs.SelectedItems[0];
                    string sJobID = LvItem.Text;
                    // Convert.ToInt32 throws on non-numeric text, which lands in the catch below.
                    string sRecipientCount = LvItem.SubItems[2].Text;
                    // The recipient count comes from the row text. For example, "1200" becomes
                    // 1200, while empty or non-numeric text throws.
                    DlgErgebnisImport dlg = new DlgErgebnisImport(sJobID, Convert.ToInt32(sRecipientCount));
                    // The import dialog is owned by the main form, and its result is not used
                    // here.
                    DialogResult result = dlg.ShowDialog(CobraMain.MainForm);
                    // Disposed explicitly because a form shown with ShowDialog is not disposed
                    // when it closes.
                    dlg.Dispose();
                }
            } catch (Exception ex) {
                XtraMessageBox.Show("Fehler in Modul BSync_Click: " + ex.ToString(), AlnedexHelper.GetProductName());
            }
        }

        private void BRecherche_Click(object sender, EventArgs e) {
            try {
                if (lvJobs.SelectedItems.Count == 1) {
                    ListViewItem LvItem = lvJobs.SelectedItems[0];
                    string sJobID = LvItem.Text;
                    // Shown without an owner. An OK result also closes this dialog, unlike the
                    // import dialog.
                    DlgErgebnisRecherche dlg = new DlgErgebnisRecherche(sJobID);
                    DialogResult result = dlg.ShowDialog();
                    if (result == DialogResult.OK) {Close();}
                }
            } catch (Exception ex) {
                XtraMessageBox.Show("Fehler in Modul  BRecherche_Click: " + ex.ToString(), AlnedexHelper.GetProductName());
            }
        }
        #endregion "Ereignise"



        /// <summary>
        /// Releases designer components only when disposing is true, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
				if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        ///  Erforderliche Methode für die Designerunterstützung.
        ///  Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
			this.lvJobs = new System.Windows.Forms.ListView();
			this.JobID = new System.Windows.Forms.ColumnHeader();
			this.Subject = new System.Windows.Forms.ColumnHeader();
			this.RecipientCount = new System.Windows.Forms.ColumnHeader();
			this.Status = new System.Windows.Forms.ColumnHeader();
			this.SubmitDate = new System.Windows.Forms.ColumnHeader();
			this.bViewDeliveryReport = new System.Windows.Forms.Button();
			this.BLog = new System.Windows.Forms.Button();
			this.BStopMailing = new System.Windows.Forms.Button();
			this.BSync = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.BResumeMailing = new System.Windows.Forms.Button();
			this.BRecherche = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label7 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lvJobs
			// 
			this.lvJobs.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvJobs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.JobID,
            this.Subject,
            this.RecipientCount,
            this.Status,
            this.SubmitDate});
			this.lvJobs.FullRowSelect = true;
			this.lvJobs.GridLines = true;
			this.lvJobs.HideSelection = false;
			this.lvJobs.Location = new System.Drawing.Point(12, 83);
			this.lvJobs.Name = "lvJobs";
			this.lvJobs.Size = new System.Drawing.Size(609, 269);
			this.lvJobs.TabIndex = 0;
			this.lvJobs.UseCompatibleStateImageBehavior = false;
			this.lvJobs.View = System.Windows.Forms.View.Details;
			this.lvJobs.SelectedIndexChanged += new System.EventHandler(this.lvJobs_SelectedIndexChanged);
			// 
			// JobID
			// 
			this.JobID.Text = "Job ID";
			this.JobID.Width = 120;
			// 
			// Subject
			// 
			this.Subject.Text = "Betreff";
			this.Subject.Width = 168;
			// 
			// RecipientCount
			// 
			this.RecipientCount.Text = "Empfänger";
			this.RecipientCount.Width = 100;
			// 
			// Status
			// 
			this.Status.Text = "Status";
			this.Status.Width = 100;
			// 
			// SubmitDate
			// 
			this.SubmitDate.Text = "Datum";
			this.SubmitDate.Width = 100;
			// 
			// bViewDeliveryReport
			// 
			this.bViewDeliveryReport.Enabled = false;
			this.bViewDeliveryReport.Location = new System.Drawing.Point(12, 358);
			this.bViewDeliveryReport.Name = "bViewDeliveryReport";
			this.bViewDeliveryReport.Size = new System.Drawing.Size(107, 33);
			this.bViewDeliveryReport.TabIndex = 1;
			this.bViewDeliveryReport.Text = "Bericht...";
			this.bViewDeliveryReport.UseVisualStyleBackColor = true;
			this.bViewDeliveryReport.Click += new System.EventHandler(this.bViewDeliveryReport_Click);
			// 
			// BLog
			// 
			this.BLog.Enabled = false;
			this.BLog.Location = new System.Drawing.Point(127, 358);
			this.BLog.Name = "BLog";
			this.BLog.Size = new System.Drawing.Size(107, 33);
			this.BLog.TabIndex = 2;
			this.BLog.Text = "Versandprotokoll...";
			this.BLog.UseVisualStyleBackColor = true;
			this.BLog.Visible = false;
			this.BLog.Click += new System.EventHandler(this.BLog_Click);
			// 
			// BStopMailing
			// 
			this.BStopMailing.Enabled = false;
			this.BStopMailing.Location = new System.Drawing.Point(240, 358);
			this.BStopMailing.Name = "BStopMailing";
			this.BStopMailing.Size = new System.Drawing.Size(107, 33);
			this.BStopMailing.TabIndex = 3;
			this.BStopMailing.Text = "Stornieren";
			this.BStopMailing.UseVisualStyleBackColor = true;
			this.BStopMailing.Visible = false;
			this.BStopMailing.Click += new System.EventHandler(this.BStopMailing_Click);
			// 
			// BSync
			// 
			this.BSync.Enabled = false;
			this.BSync.Location = new System.Drawing.Point(399, 358);
			this.BSync.Name = "BSync";
			this.BSync.Size = new System.Drawing.Size(107, 33);
			this.BSync.TabIndex = 4;
			this.BSync.Text = "Ergebnisimport...";
			this.BSync.UseVisualStyleBackColor = true;
			this.BSync.Click += new System.EventHandler(this.BSync_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(334, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Für folgende Newsletter liegen Versandberichte und Ergebnisse vor:";
			// 
			// BResumeMailing
			// 
			this.BResumeMailing.Enabled = false;
			this.BResumeMailing.Location = new System.Drawing.Point(240, 358);
			this.BResumeMailing.Name = "BResumeMailing";
			this.BResumeMailing.Size = new System.Drawing.Size(107, 33);
			this.BResumeMailing.TabIndex = 6;
			this.BResumeMailing.Text = "Fortsetzen";
			this.BResumeMailing.UseVisualStyleBackColor = true;
			this.BResumeMailing.Visible = false;
			this.BResumeMailing.Click += new System.EventHandler(this.BResumeMailing_Click);
			// 
			// BRecherche
			// 
			this.BRecherche.Enabled = false;
			this.BRecherche.Location = new System.Drawing.Point(512, 358);
			this.BRecherche.Name = "BRecherche";
			this.BRecherche.Size = new System.Drawing.Size(107, 33);
			this.BRecherche.TabIndex = 7;
			this.BRecherche.Text = "Recherche...";
			this.BRecherche.UseVisualStyleBackColor = true;
			this.BRecherche.Click += new System.EventHandler(this.BRecherche_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::NewsletterAddIn.Properties.Resources.Reports;
			this.pictureBox1.Location = new System.Drawing.Point(13, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(38, 28);
			this.pictureBox1.TabIndex = 26;
			this.pictureBox1.TabStop = false;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("Tahoma", 16F);
			this.label7.Location = new System.Drawing.Point(52, 18);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(169, 27);
			this.label7.TabIndex = 25;
			this.label7.Text = "Versandberichte";
			// 
			// DlgMailings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(633, 400);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.BRecherche);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.BSync);
			this.Controls.Add(this.BLog);
			this.Controls.Add(this.bViewDeliveryReport);
			this.Controls.Add(this.lvJobs);
			this.Controls.Add(this.BResumeMailing);
			this.Controls.Add(this.BStopMailing);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgMailings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ProductName";
			this.Load += new System.EventHandler(this.DlgMailings_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        #endregion Vom Windows Form-Designer generierter Code
    }
}
