// Stand-in for the CRM host's main window: lists the addresses of the current research (the selected row
// is the current record) and has one button for each command of the add-in.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.GridControls.Interfaces;

namespace CobraHost
{
    public class MainWindow : Form
    {
        private readonly GridController mGrid = (GridController)CobraMain.Container.ResolveType<IGridController>();
        private readonly ListView mAddresses = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        public NewsletterAddIn.AddIn AddIn { get; private set; }

        public MainWindow(NewsletterAddIn.AddIn anAddIn)
        {
            AddIn = anAddIn;
            CobraMain.MainForm = this;
            Text = "CRM - Adressen";
            Size = new Size(1000, 520);
            foreach (string column in new[] { "ID", "Firma", "Vorname", "Nachname", "E-Mail", "E-Mail 2", "Newsletter" })
                mAddresses.Columns.Add(column, column == "ID" ? 40 : 150);
            mAddresses.SelectedIndexChanged += (s, e) =>
            {
                if (mAddresses.SelectedItems.Count == 1) mGrid.SelectedRecordID = (int)mAddresses.SelectedItems[0].Tag;
            };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            AddButton(buttons, "Neuer Newsletter", AddIn.NewNewsletter);
            AddButton(buttons, "Entwürfe", AddIn.ShowDrafts);
            AddButton(buttons, "Berichte", AddIn.ShowReports);
            AddButton(buttons, "Versandberichte", AddIn.ShowMailings);
            AddButton(buttons, "Formulare", AddIn.ImportFormEntries);
            AddButton(buttons, "Formular für Adresse", AddIn.OpenFormForCurrentAddress);
            AddButton(buttons, "Einstellungen", AddIn.ShowSettings);
            AddButton(buttons, "Hilfe", AddIn.ShowHelp);
            AddButton(buttons, "AGB", AddIn.ShowConditions);
            AddButton(buttons, "Testzugang", AddIn.CreateTrialAccount);
            AddButton(buttons, "Passwort vergessen", AddIn.ResetPassword);
            Controls.Add(mAddresses);
            Controls.Add(buttons);

            mGrid.Changed += (s, e) => LoadAddresses();
            LoadAddresses();
        }

        private static void AddButton(Control aPanel, string aText, Action aCommand)
        {
            var button = new Button { Text = aText, AutoSize = true };
            button.Click += (s, e) =>
            {
                try
                {
                    aCommand();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, aText);
                }
            };
            aPanel.Controls.Add(button);
        }

        public void LoadAddresses()
        {
            mAddresses.Items.Clear();
            var rows = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQuery(
                "SELECT ID, COMPANY, FIRSTNAME, LASTNAME, EMAIL1, EMAIL2, NEWSLETTER FROM ADDRESSVIEW WHERE ID = ANY(@p0)", mGrid.ResearchRecordIDs.ToArray()).ResultSet[0].Rows;
            foreach (var id in mGrid.ResearchRecordIDs)
            {
                var row = rows.FirstOrDefault(r => (int)r.Values[0] == id);
                if (row == null) continue;
                var item = new ListViewItem(row.Values.Select(v => Convert.ToString(v)).ToArray()) { Tag = id };
                mAddresses.Items.Add(item);
                item.Selected = id == mGrid.SelectedRecordID;
            }
        }
    }
}
