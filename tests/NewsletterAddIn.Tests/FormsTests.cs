using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NewsletterAddIn.Classes;
using NewsletterAddIn.Properties;
using NewsletterAddIn.Wnd;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NewsletterAddIn.Tests
{
    public class FormsTests : CrmTest
    {
        /// <summary>
        /// Stores the rules of one form; each rule is "FieldName,ExportFieldName,Action".
        /// </summary>
        private static void StoreRules(string aFormID, string aTable, params string[] aRules)
        {
            // Appends one FormImportSettings to whatever is stored, so two calls for one form ID
            // store two entries. Each rule is split on commas and only parts 0 to 2 are used:
            // "Vorname,Vorname - FIRSTNAME,Übernehmen" gives field Vorname, export field "Vorname
            // - FIRSTNAME" and action Übernehmen; fewer than three parts throws.
            var settings = new FormImportSettings { FormID = aFormID, TargetTable = aTable };
            foreach (string[] p in aRules.Select(r => r.Split(',')))
                settings.Rules.Add(new FormFieldImportRule { FieldName = p[0], ExportFieldName = p[1], Action = p[2] });
            var all = JsonConvert.DeserializeObject<FormImportSettings[]>(Settings.Default.FormImportRules) ?? new FormImportSettings[0];
            Settings.Default.FormImportRules = JsonConvert.SerializeObject(all.Concat(new[] { settings }));
        }

        private static DlgForms OpenForms(bool anImport, string aFormID)
        {
            var dlg = new DlgForms();
            if (anImport) dlg.ShowImportButton(); else dlg.ShowRequestOptInButton();
            dlg.Show();
            Call(dlg, "LoadSignUpFormList");
            // Selects the item whose first column equals the form ID; First throws when no such
            // form is listed, and null selects nothing.
            if (aFormID != null) Items(dlg).First(i => i.Text == aFormID).Selected = true;
            return dlg;
        }

        private static ListViewItem[] Items(DlgForms aDlg)
        {
            return Field<ListView>(aDlg, "lvForms").Items.Cast<ListViewItem>().ToArray();
        }

        /// <summary>
        /// Imports the new entries of the form; returns whether the import dialog took it for Double Opt-In.
        /// </summary>
        private static bool Import(string aFormID)
        {
            bool isDOI = false;
            using (var dlg = OpenForms(true, aFormID))
            {
                // Registered before bImportData_Click, which shows DlgFormAddressImport modally
                // and returns only once it closes; the Idle handler runs inside that modal loop,
                // reads IsDOI before importing, then presses the import button.
                WhenShown<DlgFormAddressImport>(d =>
                {
                    isDOI = d.IsDOI;
                    Call(d, "bImport_Click");
                    if (d.DialogResult != DialogResult.OK) d.Close(); // a failed import leaves it open
                });
                Call(dlg, "bImportData_Click");
                Assert.False(dlg.Visible);
            }
            return isDOI;
        }

        [Fact]
        public void FormListShowsTypeNewEntriesAndTargetTable()
        {
            // Form 13 gets no rules, so its target-table column stays empty; ADDRESSES is shown as
            // Adresstabelle, CALLBACKS by its logical name. The fourth column counts new entries:
            // 2 for form 11, 1 for the others.
            StoreRules("11", "ADDRESSES", "Vorname,Vorname - FIRSTNAME,Übernehmen");
            StoreRules("12", "CALLBACKS", "Firma,Firma - COMPANY,Übernehmen");
            using (var dlg = OpenForms(true, null))
                Assert.Equal(new[] { "11|Newsletter-Anmeldung|Double Opt-In|2|Adresstabelle", "12|Rückrufbitte|Anfrage|1|CALLBACKS", "13|Systemabmeldungen|Abmeldungen|1|" },
                    Items(dlg).Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(5).Select(s => s.Text))));
        }

        [Fact]
        public void SavedRulesLoadAgainAndSerializeForDlgForms()
        {
            string rows = "";
            using (var dlg = OpenForms(true, "12"))
            {
                WhenShown<DlgFormFieldAssign>(d =>
                {
                    // Exceptions are caught into rows so the assertion below shows them, and bOk
                    // is still clicked afterwards so the modal dialog closes and
                    // bFeldzuweisungen_Click can return.
                    try
                    {
                        var grid = Field<DataGridView>(d, "dgvRules");
                        rows = string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                        Field<ComboBox>(d, "cbTargetTable").SelectedItem = "Rückrufe";
                        grid.Rows[1].Cells[1].Value = "Firma - COMPANY";
                        grid.Rows[3].Cells[1].Value = "Rückruf am - CALLDATE";
                    }
                    catch (Exception ex) { rows = ex.Message; }
                    Field<Button>(d, "bOk").PerformClick();
                });
                Call(dlg, "bFeldzuweisungen_Click");
            }
            Assert.Equal("Email,Firma,Nachname,Rueckruf", rows);

            var dlgff = new DlgFormFieldAssign { TargetTable = "" };
            dlgff.LoadFormImportRules();
            // Rules are joined by ";" as Field,ExportField,Action; Email and Nachname, left
            // without an export field, were not stored, and the target table chosen as Rückrufe
            // comes back as CALLBACKS.
            Assert.Equal("Firma,Firma - COMPANY,Übernehmen;Rueckruf,Rückruf am - CALLDATE,Übernehmen", dlgff.GetSerializedRulesForForm("12"));
            dlgff.LoadRulesForForm("Rückrufbitte", "12", "Email,Rueckruf", "Anfrage", "");
            Assert.Equal("CALLBACKS", dlgff.TargetTable);
            var cells = Field<DataGridView>(dlgff, "dgvRules").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value);
            Assert.Equal(new object[] { "", "Rückruf am - CALLDATE" }, cells);

            // An action that needs no field is kept without one; a row with neither is still left out.
            using (var dlg = OpenForms(true, "11"))
            {
                WhenShown<DlgFormFieldAssign>(d =>
                {
                    var grid = Field<DataGridView>(d, "dgvRules");
                    grid.Rows[0].Cells[1].Value = "E-Mail - EMAIL1";
                    grid.Rows[3].Cells[2].Value = "Kontaktvermerk";
                    Field<Button>(d, "bOk").PerformClick();
                });
                Call(dlg, "bFeldzuweisungen_Click");
            }
            dlgff.LoadFormImportRules();
            // The row that has only an action is kept with an empty middle part, while rows 1 and
            // 2, having neither, are left out.
            Assert.Equal("Email,E-Mail - EMAIL1,Übernehmen;Double Opt-In erteilt,,Kontaktvermerk", dlgff.GetSerializedRulesForForm("11"));
            dlgff.LoadRulesForForm("Newsletter-Anmeldung", "11", "Email,Double Opt-In erteilt", "Double Opt-In", "");
            var actions = Field<DataGridView>(dlgff, "dgvRules").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value);
            Assert.Equal(new object[] { "Übernehmen", "Kontaktvermerk" }, actions);
            Import("11");
            // Form 11 has two new entries, and the Kontaktvermerk rule writes one contact note per
            // entry, made of the field name, ": " and the submitted value "on", so two notes
            // match.
            Assert.Equal(2L, Query("SELECT COUNT(*) FROM CONTACTS WHERE NOTES0 = 'Double Opt-In erteilt: on'"));
        }

        [Fact]
        public void ImportCreatesAndUpdatesAddressesAndClearsNewEntries()
        {
            StoreRules("11", "ADDRESSES", "Email,E-Mail - EMAIL1,Übernehmen", "Vorname,Vorname - FIRSTNAME,Übernehmen",
                "Nachname,Nachname - LASTNAME,Übernehmen", "Double Opt-In erteilt,Keine E-Mail-Werbung - YESNO1,Übernehmen");
            Import("11");

            // The sample database holds 5 addresses; one entry creates a sixth and the other
            // updates address 2 (last name Schulz-Hartmann, YESNO1 set), so 5 + 1 = 6.
            Assert.Equal(6L, Query("SELECT COUNT(*) FROM ADDRESSES"));
            Assert.Equal(true, Query("SELECT YESNO1 FROM ADDRESSES WHERE EMAIL1 = 'frank.neumann@example.com' AND FIRSTNAME = 'Frank' AND LASTNAME = 'Neumann'"));
            Assert.Equal("Schulz-Hartmann", Query("SELECT LASTNAME FROM ADDRESSES WHERE ID = 2 AND YESNO1"));
            // Each imported entry leaves one contact of type EA on its address, whose text names
            // the form and the submission time as yyyy-MM-dd HH:mm:ss and whose DATECREATE is that
            // same time.
            string note = "SELECT COUNT(*) FROM CONTACTS c JOIN ADDRESSES a ON a.ID = c.SUPERID WHERE a.LASTNAME = @p0 AND ART = 'EA' AND NOTES0 = @p1 AND DATECREATE = @p2";
            Assert.Equal(1L, Query(note, "Neumann", "Formular 'Newsletter-Anmeldung' vom 2025-12-01 14:22:10", new DateTime(2025, 12, 1, 14, 22, 10)));
            Assert.Equal(1L, Query(note, "Schulz-Hartmann", "Formular 'Newsletter-Anmeldung' vom 2025-12-03 09:05:44", new DateTime(2025, 12, 3, 9, 5, 44)));
            Assert.Empty(new AlnedexHelper().GetAlnedexClient().RetrieveFormSubmissions("11", new JArray()));
        }

        [Theory]
        [InlineData("ADDRESSES", "Company - COMPANY", "Anmeldedatum - DATE1", "SELECT DATE1 FROM ADDRESSES WHERE COMPANY = 'Hoffmann Bau GmbH'")]
        [InlineData("CALLBACKS", "Firma - COMPANY", "Rückruf am - CALLDATE", "SELECT CALLDATE FROM CALLBACKS WHERE COMPANY = 'Hoffmann Bau GmbH'")]
        public void ImportConvertsDatesForAddressesAndOtherTables(string aTable, string aCompany, string aDate, string aQuery)
        {
            StoreRules("12", aTable, "Firma," + aCompany + ",Übernehmen", "Rueckruf," + aDate + ",Übernehmen");
            // Form 12's type is Anfrage, so the import dialog must not treat it as Double Opt-In;
            // the same submitted date must land as a DateTime in DATE1 or CALLDATE.
            Assert.False(Import("12"));
            Assert.Equal(new DateTime(2026, 12, 20, 10, 0, 0), Query(aQuery));
        }

        [Fact]
        public void OptInOpensFormWithValuesOfCurrentAddress()
        {
            StoreRules("11", "ADDRESSES", "Email,E-Mail - EMAIL1,Übernehmen", "Vorname,Vorname - FIRSTNAME,Übernehmen", "Firma,Company - COMPANY,Übernehmen");
            // Mono's Process.Start finds no browser here, but runs a program at the relative path that the
            // URL names; only the expected URL finds one, any other fails with an error message.
            string url = ServiceUrl + "/user_images/demo/publishedforms/Newsletter-Anmeldung.html?Email=anna.berger%40example.com&Vorname=Anna&Firma=Berger+Bau+GmbH&externalRecordID=1";
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), old = Environment.CurrentDirectory;
            // Replacing "//" turns the URL into the relative path
            // "http:/localhost:18765/user_images/...", query string included, so the script under
            // dir runs only when Process.Start receives exactly that URL.
            string page = Path.Combine(dir, url.Replace("//", "/"));
            Directory.CreateDirectory(Path.GetDirectoryName(page));
            File.WriteAllText(page, "#!/bin/sh\n");
            Process.Start("chmod", "+x \"" + page + "\"").WaitForExit();
            try
            {
                // The relative path resolves against the current directory, which is process-wide,
                // hence the restore and the removal of the temporary tree in finally.
                Environment.CurrentDirectory = dir;
                using (var dlg = OpenForms(false, "11"))
                {
                    // The expected URL carries the current address's values for the three rule
                    // fields in rule order, @ escaped as %40 and spaces as +, plus
                    // externalRecordID=1; no recorded message means the script was found.
                    Call(dlg, "bRequestOptIn_Click");
                    Assert.Empty(Messages);
                    Assert.False(dlg.Visible);
                }
            }
            finally
            {
                Environment.CurrentDirectory = old;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ImportWithoutRulesAsksForRules()
        {
            // CrmTest reset the settings and nothing is stored here, so form 12 has no rules and
            // the click only records this message.
            using (var dlg = OpenForms(true, "12"))
                Call(dlg, "bImportData_Click");
            Assert.Equal(new[] { "Bitte definieren Sie für dieses Formular Importregeln." }, Messages);
        }
    }
}
