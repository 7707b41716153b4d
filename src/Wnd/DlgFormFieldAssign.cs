using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cobra.Common.Database.Schema;
using DevExpress.XtraEditors;
using NewsletterAddIn.Classes;
using NewsletterAddIn.Properties;
using Newtonsoft.Json;

namespace NewsletterAddIn.Wnd
{
    /// <summary>
    /// Edits the import rules of one form: for each form field a field of the target table and an action.
    /// The rules of all forms are stored as one JSON list in Settings.Default.FormImportRules.
    /// </summary>
    public partial class DlgFormFieldAssign : XtraForm
    {
        private const string AddressTable = "Adresstabelle";

        private List<FormImportSettings> mAllSettings = new List<FormImportSettings>();

        public string FormID { get; set; }
        public string FormName { get; set; }
        public string FormType { get; set; }

        /// <summary>
        /// The logical name of the target table, "ADDRESSES" for addresses; "" while the form has no rules.
        /// </summary>
        public string TargetTable { get; set; }

        public DlgFormFieldAssign()
        {
            InitializeComponent();
        }

        private void DlgFormFieldAssign_Load(object sender, EventArgs e)
        {
            Text = AlnedexHelper.GetProductName();
        }

        public void LoadFormImportRules()
        {
            mAllSettings = JsonConvert.DeserializeObject<List<FormImportSettings>>(Settings.Default.FormImportRules) ?? new List<FormImportSettings>();
        }

        public FormImportSettings GetImportSettingsForCurrentForm()
        {
            return mAllSettings.FirstOrDefault(s => s.FormID == FormID);
        }

        /// <summary>
        /// The rules of the form as "FieldName,ExportFieldName,Action;...", "" when it has none.
        /// </summary>
        public string GetSerializedRulesForForm(string aFormID)
        {
            FormImportSettings settings = mAllSettings.FirstOrDefault(s => s.FormID == aFormID);
            if (settings == null) return "";
            return string.Join(";", settings.Rules.Select(r => r.FieldName + "," + r.ExportFieldName + "," + r.Action));
        }

        /// <summary>
        /// Builds one row per field of aFields (comma-separated) with the stored rules preselected. A target
        /// table given in aTargetTable wins over TargetTable; when both are "", the stored rules give it.
        /// </summary>
        public void LoadRulesForForm(string aFormName, string aFormID, string aFields, string aFormType, string aTargetTable)
        {
            FormName = aFormName;
            FormID = aFormID;
            FormType = aFormType;
            if (aTargetTable != "") TargetTable = aTargetTable;
            lFormName.Text = "Importregeln für das Formular '" + aFormName + "'";

            LoadFormImportRules();
            FormImportSettings settings = GetImportSettingsForCurrentForm();
            if (settings != null && string.IsNullOrEmpty(TargetTable)) TargetTable = settings.TargetTable;

            CobraGenericTables tables = new CobraGenericTables();
            cbTargetTable.Items.Clear();
            cbTargetTable.Items.Add(AddressTable);
            foreach (string table in tables.GetListOfFreeAndAdditionalTables())
            {
                cbTargetTable.Items.Add(table);
                if (tables.GetLogicalNameOfTable(table) == TargetTable) cbTargetTable.SelectedItem = table;
            }
            if (cbTargetTable.SelectedIndex == -1) cbTargetTable.SelectedIndex = 0;

            dgvRules.Rows.Clear();
            foreach (string field in aFields.Split(','))
            {
                if (field == "") continue;
                int index = dgvRules.Rows.Add(field, "", "Übernehmen");
                FormFieldImportRule rule = settings == null ? null : settings.Rules.FirstOrDefault(r => r.FieldName == field);
                if (rule != null)
                {
                    // A stored field that the table no longer has is left unselected.
                    if (colField.Items.Contains(rule.ExportFieldName)) dgvRules.Rows[index].Cells[1].Value = rule.ExportFieldName;
                    dgvRules.Rows[index].Cells[2].Value = rule.Action;
                }
            }
        }

        /// <summary>
        /// Stores the rows with a chosen field, or with an action that needs none, as the form's rules; a form
        /// without any loses its entry.
        /// </summary>
        public void SaveRulesForCurrentForm()
        {
            TargetTable = GetSelectedTable();
            FormImportSettings settings = new FormImportSettings { FormID = FormID, FormName = FormName, FormType = FormType, TargetTable = TargetTable };
            foreach (DataGridViewRow row in dgvRules.Rows)
            {
                string exportField = Convert.ToString(row.Cells[1].Value);
                string action = Convert.ToString(row.Cells[2].Value);
                if (exportField != "" || action != "Übernehmen")
                    settings.Rules.Add(new FormFieldImportRule { FieldName = Convert.ToString(row.Cells[0].Value), ExportFieldName = exportField, Action = action });
            }

            LoadFormImportRules();
            mAllSettings.RemoveAll(s => s.FormID == FormID);
            if (settings.Rules.Count > 0) mAllSettings.Add(settings);
            Settings.Default.FormImportRules = JsonConvert.SerializeObject(mAllSettings);
            Settings.Default.Save();
        }

        /// <summary>
        /// The logical name of the table chosen in the combo.
        /// </summary>
        private string GetSelectedTable()
        {
            string table = Convert.ToString(cbTargetTable.SelectedItem);
            if (table == AddressTable) return "ADDRESSES";
            return new CobraGenericTables().GetLogicalNameOfTable(table);
        }

        private void cbTargetTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The choices are "DisplayName - LOGICALNAME"; the import reads the logical name after " - ".
            colField.Items.Clear();
            colField.Items.Add("");
            foreach (FieldInfo field in new CobraGenericTables().GetFieldsForTable(GetSelectedTable()))
            {
                colField.Items.Add(field.DisplayName + " - " + field.LogicalName);
            }
            foreach (DataGridViewRow row in dgvRules.Rows)
            {
                row.Cells[1].Value = "";
            }
        }
    }
}
