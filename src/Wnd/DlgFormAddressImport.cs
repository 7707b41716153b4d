/*
 * Imports the entries of one web form into the CRM. The caller sets FormID, FormName and
 * FormFields, then calls LoadFormSubmissions. That call fills the list with the new entries, keeps
 * each entry's JSON in the item's Tag and creates the client that bImport_Click later reuses.
 * bImport_Click loads the form's import rules through DlgFormFieldAssign and passes every listed
 * entry to ImportIntoAddress or ImportIntoTable, depending on the target table. It then sends the
 * IDs of the imported entries back to the service. GetValue and GetLogicalName turn each rule into
 * a source value and a target field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Database.Interfaces;
using DevExpress.XtraEditors;
using NewsletterAddIn.Classes;
using Newtonsoft.Json.Linq;

namespace NewsletterAddIn.Wnd
{
    /// <summary>
    /// Lists the new entries of a form and imports them by the form's rules, into addresses or into a new
    /// record of another table. Imported entries are reported to the service, which then no longer lists
    /// them as new.
    /// </summary>
    public partial class DlgFormAddressImport : XtraForm
    {
        /// <summary>
        /// Set by LoadFormSubmissions; bImport_Click uses it to report imported IDs, so loading
        /// must come first.
        /// </summary>
        private AlnedexClient mClient;

        public string FormID { get; set; }
        public string FormName { get; set; }
        /// <summary>
        /// Comma-separated names, for example "Name,Vorname", giving the columns Zeit, E-Mail,
        /// Name, Vorname. They are not trimmed, so each must match a key of the entry's Fields
        /// object exactly.
        /// </summary>
        public string FormFields { get; set; }
        public string FormType { get; set; }
        public bool IsDOI { get; set; }

        public DlgFormAddressImport()
        {
            InitializeComponent();
        }

        private void DlgFormAddressImport_Load(object sender, EventArgs e)
        {
            Text = AlnedexHelper.GetProductName();
        }

        /// <summary>
        /// Lists the form's new entries: time, e-mail, then one column per form field.
        /// </summary>
        public void LoadFormSubmissions()
        {
            lFormName.Text = "Neue Einträge des Formulars '" + FormName + "'";
            // Clearing items and columns lets the method run again without doubling the list.
            lvSubmissions.Items.Clear();
            lvSubmissions.Columns.Clear();
            lvSubmissions.Columns.Add("Zeit", 120);
            lvSubmissions.Columns.Add("E-Mail", 180);
            string[] fields = FormFields.Split(',');
            foreach (string field in fields)
            {
                lvSubmissions.Columns.Add(field, 100);
            }

            mClient = new AlnedexHelper().GetAlnedexClient();
            if (mClient == null)
            {
                XtraMessageBox.Show("Keine Verbindung zum '" + AlnedexHelper.GetProductName() + "' Server möglich.", AlnedexHelper.GetProductName());
                return;
            }
            // An empty ID array marks nothing as imported, so this call only fetches.
            JArray submissions = mClient.RetrieveFormSubmissions(FormID, new JArray());
            if (mClient.HasError())
            {
                mClient.ShowErrorMessage();
                return;
            }
            foreach (JObject submission in submissions)
            {
                ListViewItem item = new ListViewItem((string)submission["SubmissionTime"]);
                item.SubItems.Add((string)submission["Email"]);
                foreach (string field in fields)
                {
                    item.SubItems.Add((string)submission["Fields"][field]);
                }
                // bImport_Click reads the entry back from the Tag, so the list is the only source
                // of entries to import.
                item.Tag = submission;
                lvSubmissions.Items.Add(item);
            }
        }

        private void bImport_Click(object sender, EventArgs e)
        {
            // The rules come from the field-assignment dialog, which is built but never shown
            // here.
            DlgFormFieldAssign dlgff = new DlgFormFieldAssign { FormID = FormID };
            dlgff.LoadFormImportRules();
            FormImportSettings settings = dlgff.GetImportSettingsForCurrentForm();
            // Null means no rules are stored for this form, and nothing is imported.
            if (settings == null)
            {
                XtraMessageBox.Show("Bitte definieren Sie für dieses Formular Importregeln.", AlnedexHelper.GetProductName());
                return;
            }

            // The IDs of the entries imported so far are reported even when a later one fails.
            JArray importedIDs = new JArray();
            string error = "";
            try
            {
                // Every listed item is imported, not just the selected ones.
                foreach (ListViewItem item in lvSubmissions.Items)
                {
                    JObject submission = (JObject)item.Tag;
                    if (settings.TargetTable == "ADDRESSES")
                        ImportIntoAddress(settings, submission);
                    else
                        ImportIntoTable(settings, submission);
                    // An entry's ID is added only after its import returned, so an entry that
                    // throws is not reported and stays new.
                    importedIDs.Add((string)submission["ID"]);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            if (importedIDs.Count > 0)
            {
                // The service marks the sent IDs as imported and returns the remaining list, which
                // is not used here.
                mClient.RetrieveFormSubmissions(FormID, importedIDs);
                if (mClient.HasError())
                {
                    mClient.ShowErrorMessage();
                    // A reporting error leaves the dialog open, and any import error is not shown.
                    return;
                }
            }
            if (error != "")
            {
                XtraMessageBox.Show("Der Import ist fehlgeschlagen: " + error, AlnedexHelper.GetProductName());
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The entry's value for the rule's form field; the rules name the opt-in field by its German label.
        /// </summary>
        private static string GetValue(JObject aSubmission, FormFieldImportRule aRule)
        {
            // For example, a rule with FieldName "Double Opt-In erteilt" reads
            // Fields["OptInChecked"].
            string field = aRule.FieldName == "Double Opt-In erteilt" ? "OptInChecked" : aRule.FieldName;
            // Convert.ToString turns a field that is missing from Fields into "".
            return Convert.ToString(aSubmission["Fields"][field]);
        }

        /// <summary>
        /// The logical field name of "DisplayName - LOGICALNAME".
        /// </summary>
        private static string GetLogicalName(string anExportFieldName)
        {
            // Takes the text after the last " - ", so "Vorname - FIRSTNAME" gives "FIRSTNAME",
            // even if the display name itself contains " - ".
            return anExportFieldName.Substring(anExportFieldName.LastIndexOf(" - ") + 3);
        }

        /// <summary>
        /// Updates the address that externalRecordID names, or a new one when there is none, and adds a
        /// contact note for the entry.
        /// </summary>
        private void ImportIntoAddress(FormImportSettings aSettings, JObject aSubmission)
        {
            string time = (string)aSubmission["SubmissionTime"];
            int addressID;
            // A missing or non-numeric externalRecordID leaves addressID at 0, which counts as no
            // address.
            int.TryParse((string)aSubmission["externalRecordID"], out addressID);
            // The lookup means an ID of an address that no longer exists also leads to a new
            // address.
            bool exists = addressID > 0 && CobraMain.UnitOfWorkProvider.DefaultUnitOfWork
                .ExecuteQuery("SELECT ID FROM ADDRESSES WHERE ID = @p0", addressID).ResultSet[0].Rows.Length > 0;

            Receiver receiver;
            if (exists)
            {
                receiver = new Receiver(addressID);
            }
            else
            {
                receiver = new Receiver(0);
                receiver.CreateNewAddress();
            }

            foreach (FormFieldImportRule rule in aSettings.Rules)
            {
                string value = GetValue(aSubmission, rule);
                // Actions match by their German names, and any other action is ignored. Übernehmen
                // writes a field, Kontaktvermerk adds a note with the entry's time, Stichwort uses
                // the value as the keyword, and Abmelden unsubscribes when the value is not empty.
                switch (rule.Action)
                {
                    case "Übernehmen":
                        receiver.SetFieldValue(GetLogicalName(rule.ExportFieldName), value);
                        break;
                    case "Kontaktvermerk":
                        receiver.AddKontaktvermerk(rule.FieldName + ": " + value, "EA", time);
                        break;
                    case "Stichwort":
                        receiver.AddKeyword(value);
                        break;
                    case "Abmelden":
                        if (value != "") receiver.UnsubscribeFromNewsletter();
                        break;
                }
            }
            // The form's own note comes after the rules' changes, and one SaveRecord stores them
            // together.
            receiver.AddKontaktvermerk("Formular '" + FormName + "' vom " + time, "EA", time);
            receiver.SaveRecord();
        }

        /// <summary>
        /// Creates a record of the target table with the values of the "Übernehmen" rules, converted as
        /// Receiver.SetFieldValue does for addresses.
        /// </summary>
        private void ImportIntoTable(FormImportSettings aSettings, JObject aSubmission)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (FormFieldImportRule rule in aSettings.Rules)
            {
                // Only value rules apply to other tables; notes, keywords and unsubscribes are
                // address-only.
                if (rule.Action != "Übernehmen") continue;
                string field = GetLogicalName(rule.ExportFieldName);
                string value = GetValue(aSubmission, rule);
                // A logical name containing YESNO gets true for "on", "true" in any case, or "1".
                // For example, "On" gives true and "yes" gives false.
                if (field.Contains("YESNO"))
                    values[field] = value.ToLower() == "on" || value.ToLower() == "true" || value == "1";
                else if (field.Contains("DATE"))
                    values[field] = DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                else
                    values[field] = value;
            }
            // One new record per entry; an exception here ends the whole loop in bImport_Click.
            CobraMain.Container.ResolveType<IRecordServiceProvider>().Create(aSettings.TargetTable, values);
        }
    }
}
