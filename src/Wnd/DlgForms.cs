/*
 * Fetches the sign-up forms from the server as JSON, lists them in lvForms, and lets the user act
 * on the selected row. The list loads when the dialog is first shown. Selecting a row enables the
 * buttons, and each button handler reads that row's subitems by position: 0 is ID, 1 name, 2 type,
 * 3 new entries, 4 target table and 5 field list. ShowImportButton and ShowRequestOptInButton
 * switch between an import mode and an open-the-form mode. The remaining actions open the form for
 * editing and edit the form's import rules through DlgFormFieldAssign.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using NewsletterAddIn.Classes;
using Cobra.Common.Database.Data;
using Cobra.Common;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace NewsletterAddIn.Wnd
{
    public partial class DlgForms : XtraForm
    {
        public DlgForms()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer sets the caption to a placeholder, so it is replaced here with the real
        /// product name each time the form loads.
        /// </summary>
        private void DlgForms_Load(object sender, EventArgs e)
        {
            this.Text = AlnedexHelper.GetProductName();
        }

        /// <summary>
        /// The import button and the open-form button sit at almost the same spot below the list,
        /// so only one of them is made visible. The heading and icon change with the mode.
        /// </summary>
        public void ShowImportButton()
        {
            bRequestOptIn.Visible = false;
            bImportData.Visible = true;
            label11.Text = "Einträge Importieren";
            pictureBox1.Image = Properties.Resources.FormSync2_32;
        }

        /// <summary>
        /// Opposite of ShowImportButton: shows the open-form button, hides the import button, and
        /// sets the matching heading and icon.
        /// </summary>
        public void ShowRequestOptInButton()
        {
            bRequestOptIn.Visible = true;
            bImportData.Visible = false;
            label11.Text = "Formular öffnen und ausfüllen";
            pictureBox1.Image = Properties.Resources.Signature_32;
        }

        /// <summary>
        /// Fills lvForms from the server. It gets a client and a login token, downloads the form
        /// list, parses it, and builds one row per form. The list and the rules button are revealed
        /// only after every row has been added.
        /// </summary>
        private void LoadSignUpFormList()
        {
            lvForms.Visible = false;
            lvForms.Items.Clear();
            LabelLoading.Visible = true; // lets show a message until all values are loaded.

            AlnedexHelper commonFunctions = new AlnedexHelper();
            AlnedexClient client = commonFunctions.GetAlnedexClient();

            // A null client ends the dialog. An empty LastError gets a generic connection message,
            // the value "cancel" closes silently, and any other text is shown as it stands.
            if (client == null)
            {
                if (commonFunctions.LastError == "")
                {
                    XtraMessageBox.Show("Keine Verbindung zum '" + AlnedexHelper.GetProductName() + "' Server möglich. Bitte probieren Sie es später noch einmal oder kontaktieren Sie den Support.",
                    AlnedexHelper.GetProductName());
                }
                else
                {
                    if (commonFunctions.LastError != "cancel")
                    {
                        XtraMessageBox.Show(commonFunctions.LastError,
                        AlnedexHelper.GetProductName());
                    }
                }
                Close();
                return;
            }
            try
            {
                // Without a token no request can be made, so the dialog closes without a message.
                string token = client.CreateLoginToken();
                if (string.IsNullOrEmpty(token))
                {
                    Close();
                    return;
                }
                string strResult;
                WebClient webClient = new WebClient();
                webClient.Encoding = System.Text.Encoding.UTF8;

                // The token is sent as a query parameter. removals=true is passed to the server
                // along with it.
                string url = new AlnedexHelper().GetAlnedexDomain() + "/GetData/GetForms.aspx?removals=true&tk=" + token;
                strResult = "";
                try
                {
                    strResult = webClient.DownloadString(url);
                }
                catch (Exception ex)
                {
                    // Errors whose text contains "resolve" get a hint to check the connection and
                    // firewall, and setting DialogResult ends the modal dialog. Other errors show
                    // the full exception text and return with the loading label still showing.
                    if (ex.ToString().Contains("resolve"))
                    {
                        XtraMessageBox.Show("Der Download der Formulardaten ist fehlgeschlagen. \r\n\r\nBitte prüfen Sie, ob eine Verbindung zu " +
                            new AlnedexHelper().GetAlnedexDomain() + " möglich ist. \r\n\r\nFalls nicht, überprüfen Sie Ihre Internetverbindung und ob möglicherweis Ihre Firewall oder " +
                            "Ihr Antivirusprogramm eine Verbindung unterbindet. ", AlnedexHelper.GetProductName());
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        return;
                    }
                    else
                    {
                        XtraMessageBox.Show(ex.ToString(),
                        AlnedexHelper.GetProductName());
                    }
                    return;
                }
                finally
                {
                    // Runs on success and on every catch path, so the WebClient is disposed either
                    // way.
                    webClient.Dispose();
                }
                // The reply is HTML-decoded before the login check and the JSON parse both read
                // it.
                strResult = WebUtility.HtmlDecode(strResult);

                // The text "login failed" anywhere in the reply is treated as bad credentials.
                if (strResult.IndexOf("login failed") > -1)
                {
                    Close();
                    XtraMessageBox.Show("DlgForms: Login fehlgeschlagen. Bitte überprüfen Sie in den Add-In Einstellungen Benutzername und Passwort.",
                        AlnedexHelper.GetProductName());
                    return;
                }
                // The reply must be a JSON object with a "forms" collection. A missing key or
                // invalid JSON throws and ends in the outer catch, which shows the exception and
                // leaves the list hidden.
                var jsonResult = JObject.Parse(strResult);
                var forms = jsonResult["forms"].Children().ToList();
                foreach (var form in forms)
                {
                    string formName = Convert.ToString(form["Name"]);
                    string categoryID = Convert.ToString(form["CategoryID"]);
                    string newSubscribers = Convert.ToString(form["NewSubscribers"]);
                    string subscriberCount = Convert.ToString(form["SubscriberCount"]);
                    string isDOI = Convert.ToString(form["IsDOI"]);
                    string isUnsubscribe = Convert.ToString(form["IsUnsubscribe"]);
                    string fields = Convert.ToString(form["Fields"]);
                    string lastUpdate = Convert.ToString(form["LastUpdate"]);
                    string responses = Convert.ToString(form["Responses"]);
                    // The server's "Removals" form is shown under a German name. Later handlers
                    // read this display name from subitem 1.
                    if (formName == "Removals")
                    {
                        formName = "Systemabmeldungen";
                    }
                    // Subitems are added in column order: ID as item text, then name, type, new
                    // entries, target table and fields. Every handler below reads them by these
                    // indexes, so this order and the column headers must stay in step.
                    var itemx = new ListViewItem(categoryID);
                    itemx.SubItems.Add(formName);
                    // Unsubscribe takes precedence over the DOI flag. For example, IsUnsubscribe
                    // "1" with IsDOI "1" gives "Abmeldungen", and both "0" gives "Anfrage".
                    if (isUnsubscribe == "1")
                    {
                        itemx.SubItems.Add("Abmeldungen");
                    }
                    else 
                    {
                        if (isDOI == "1")
                            itemx.SubItems.Add("Double Opt-In");
                        else
                            itemx.SubItems.Add("Anfrage");
                    }
                    itemx.SubItems.Add(newSubscribers);
                    // A rules dialog is created for each form only to load its stored rules and
                    // read TargetTable. Empty fields, type and extra argument are passed here,
                    // unlike in ShowAssignFieldsDialog.
                    DlgFormFieldAssign dlgff = new DlgFormFieldAssign();
                    dlgff.FormID = categoryID;
                    dlgff.FormName = formName;
                    dlgff.TargetTable = "";
                    dlgff.LoadRulesForForm(formName, categoryID, "", "", ""); // this loads the targettable.
                    string targetTable = dlgff.TargetTable;
                    // The stored value ADDRESSES is shown with a German label.
                    // ShowAssignFieldsDialog maps it back before editing.
                    if (targetTable == "ADDRESSES") targetTable = "Adresstabelle";

                    itemx.SubItems.Add(targetTable);
                    itemx.SubItems.Add(fields);
                    lvForms.Items.Add(itemx);
                }
                lvForms.Visible = true;
                LabelLoading.Visible = false;
                bFeldzuweisungen.Visible = true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.ToString(),
                        AlnedexHelper.GetProductName());
            }
        }
        private void bCreateForm_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// All action buttons are disabled first and re-enabled only when exactly one row is
        /// selected. Import also needs a new-entries text other than "0". Any other text, including
        /// an empty one, enables it.
        /// </summary>
        private void lvForms_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                bEditForm.Enabled = false;
                bImportData.Enabled = false;
                bRequestOptIn.Enabled = false;
                bFeldzuweisungen.Enabled = false;

                if (lvForms.SelectedItems.Count == 1)
                {
                    var lvi = lvForms.SelectedItems[0];
                    string name = lvi.Text;
                    string newSignUps = lvi.SubItems[3].Text;
                    bEditForm.Enabled = true;
                    if (newSignUps != "0")
                    {
                        bImportData.Enabled = true;
                    }
                    bFeldzuweisungen.Enabled = true;
                    bRequestOptIn.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Fehler in Modul lvJobs_SelectedIndexChanged: " + ex.ToString(), AlnedexHelper.GetProductName());
            }
        }

        /// <summary>
        /// Opens the selected form's editor by ID. With no selection, SelectedItems[0] throws and
        /// the catch shows the error.
        /// </summary>
        private void bEditForm_Click(object sender, EventArgs e)
        {
            try 
            {
                var lvi = lvForms.SelectedItems[0];
                string id = lvi.Text;
                string title = lvi.SubItems[1].Text;
                AlnedexBrowser browser = new AlnedexBrowser();
                browser.EditForm(id);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Fehler in Modul bEditForm_Click: " + ex.ToString(), AlnedexHelper.GetProductName());
            }
        }

        /// <summary>
        /// Runs the import for the selected row. It checks for new entries, requires saved import
        /// rules, loads the submissions into DlgFormAddressImport, shows it modally, and closes
        /// this dialog when it returns OK.
        /// </summary>
        private void bImportData_Click(object sender, EventArgs e)
        {
            if (lvForms.SelectedItems.Count > 0)
            {
                var lvi = lvForms.SelectedItems[0];
                string newSignUps = lvi.SubItems[3].Text;
                if (newSignUps == "0")
                {
                    XtraMessageBox.Show("Das Formular '" + lvi.SubItems[1].Text + "' enthält keine neuen Anmeldungen.", AlnedexHelper.GetProductName());
                    return;
                }
                // Only the type "Anfrage" counts as non-DOI, so "Abmeldungen" rows are passed as
                // DOI.
                bool isDOI = true;
                if (lvi.SubItems[2].Text == "Anfrage") isDOI = false;
                DlgFormAddressImport dlgfa = new DlgFormAddressImport { FormID = lvi.Text, FormName = lvi.SubItems[1].Text, FormFields = lvi.SubItems[5].Text, FormType = lvi.SubItems[2].Text, IsDOI = isDOI };

                // the import needs rules defined for this form.
                DlgFormFieldAssign dlgff = new DlgFormFieldAssign { FormID = lvi.Text, FormName = lvi.SubItems[1].Text };
                dlgff.LoadFormImportRules();
                FormImportSettings importsettings = dlgff.GetImportSettingsForCurrentForm();
                // A null result means no rules have been saved for this form, and without rules
                // the import is refused.
                if (importsettings == null)
                {
                    XtraMessageBox.Show("Bitte definieren Sie für dieses Formular Importregeln.", AlnedexHelper.GetProductName());
                    return;
                }
                dlgfa.LoadFormSubmissions();
                // A dialog opened with ShowDialog is not disposed when it closes, so it is
                // disposed here once its result has been read.
                var dr = dlgfa.ShowDialog();
                dlgfa.Dispose();
                if (dr == DialogResult.OK)
                {
                    Close();
                }
            }
            else
            {
                XtraMessageBox.Show("Bitte wählen Sie ein Formular, dessen Anmeldungen Sie importieren möchten", AlnedexHelper.GetProductName());
            }
        }

        /// <summary>
        /// DoEvents lets the form paint, including the loading label, before the synchronous
        /// download blocks the UI thread.
        /// </summary>
        private void DlgForms_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();
            LoadSignUpFormList();
        }

        /// <summary>
        /// Builds a query string from the form's import rules and the current address, then opens
        /// the form with that string in the browser.
        /// </summary>
        private void bRequestOptIn_Click(object sender, EventArgs e)
        {
            try
            {
                var lvi = lvForms.SelectedItems[0];
                string formID = lvi.Text;
                string title = lvi.SubItems[1].Text;
                string queryString = "?";
                AlnedexBrowser browser;

                // The current view data is bound to the Addresses table, so GetValue reads fields
                // of the address being viewed. The ID is cast to int for externalRecordID.
                using (var rv = CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.ICurrentViewData>())
                {
                    rv.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);
                    int addressID = (int)(rv.GetValue("ID"));
                    var av = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey<AddressView>(addressID);

                    DlgFormFieldAssign dlgff = new DlgFormFieldAssign();
                    dlgff.LoadFormImportRules();
                    string serrules = dlgff.GetSerializedRulesForForm(formID);
                    // An empty serialized rule string means no rules exist yet. The user is sent
                    // to the import rules button.
                    if (serrules == "")
                    {
                        XtraMessageBox.Show("Es gibt noch keine Importregeln für dieses Formular.\r\n\r\nBitte klicken Sie auf 'Importregeln...' um entsprechende Regeln für den Import festzulegen.", AlnedexHelper.GetProductName());
                        return;
                    }
                    // Entries are separated by ';' and each one is split as
                    // FieldName,ExportFieldName,Action. Empty entries, such as one after a
                    // trailing ';', are skipped. An entry with fewer than three parts throws
                    // outside the inner try, so the outer catch reports it.
                    string[] ruleEntries = serrules.Split(';');
                    foreach (var item in ruleEntries)
                    {
                        if (item != "")
                        {
                            string[] ruleParts = item.Split(',');
                            FormFieldImportRule rule = new FormFieldImportRule();
                            rule.FieldName = ruleParts[0];
                            rule.ExportFieldName = ruleParts[1];
                            rule.Action = ruleParts[2];
                            try
                            {
                                // The address attribute is the text starting two characters after
                                // the last '-', trimmed. For example, "Ort - CITY" has its '-' at
                                // index 4, so the substring from index 6 gives "CITY".
                                string attrib = rule.ExportFieldName.Substring(rule.ExportFieldName.LastIndexOf('-') + 2).Trim();
                                // Each value is URL-encoded and followed by '&'. A field whose
                                // attribute lookup or string cast throws is skipped silently, so
                                // the form opens with the fields that did resolve.
                                queryString += rule.FieldName + "=" + WebUtility.UrlEncode((String)rv.GetValue(attrib)) + "&";
                            }
                            catch (Exception)
                            {
                            }

                        }
                    }
                    // The address ID is appended last with no trailing '&'. A result looks like
                    // "?Field1=value&externalRecordID=42".
                    queryString += "externalRecordID=" + addressID.ToString();

                }
                browser = new AlnedexBrowser();
                // The form is opened by its displayed title, and this dialog closes afterwards.
                browser.ExecuteForm(title, queryString);
                Close();

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Fehler in Modul bRequestOptIn_Click: " + ex.ToString(), AlnedexHelper.GetProductName());
            }
        }

        private void bFeldzuweisungen_Click(object sender, EventArgs e)
        {
            ShowAssignFieldsDialog();

        }
        /// <summary>
        /// Shows the import rule dialog for the selected form. Returns true if the rules were confirmed and saved.
        /// </summary>
        /// <returns></returns>
        private bool ShowAssignFieldsDialog()
        {
            // Reads the selected row and maps the displayed target-table label back to its stored
            // value, so the rules dialog receives what LoadRulesForForm reported.
            var lvi = lvForms.SelectedItems[0];
            string formID = lvi.Text;
            string formName = lvi.SubItems[1].Text;
            string doubleOptIn = lvi.SubItems[2].Text;
            string targetTable = lvi.SubItems[4].Text;
            if (targetTable == "Adresstabelle") targetTable = "ADDRESSES";
            string strFields = lvi.SubItems[5].Text;
            // The raw field name OptInChecked is given a readable German label before the field
            // list is passed to the rules dialog.
            strFields = strFields.Replace("OptInChecked", "Double Opt-In erteilt");

            DlgFormFieldAssign dlgff = new DlgFormFieldAssign();
            dlgff.FormID = formID;
            dlgff.FormName = formName;
            dlgff.FormType = doubleOptIn;
            dlgff.TargetTable = targetTable;
            dlgff.LoadRulesForForm(formName, formID, strFields, doubleOptIn, "");
            try
            {
                var result = dlgff.ShowDialog();
                // Resetting DialogResult to None keeps this dialog open after the child dialog
                // closes.
                DialogResult = DialogResult.None;
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Rules are saved only when the child dialog returns OK. Cancel discards the
                    // edits.
                    dlgff.SaveRulesForCurrentForm();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Error in DlgFormAddressImport.BAssignFields: " + ex.ToString(), AlnedexHelper.GetProductName());
                return false;
            }
            finally
            {
                // Runs on every path, including after an exception, so each rules dialog is
                // disposed once.
                dlgff.Dispose();
            }
        }

        private void label11_Click(object sender, EventArgs e)
        {

        }

    }
}
