/*
 * Drives the result dialogs for job 1001 against the fixture data. DlgErgebnisRecherche turns a
 * chosen result category into a set of address IDs; the grid controller receives them and the host
 * window's list shows them. DlgMailings opens that dialog from the selected job, and
 * DlgErgebnisImport writes contact notes, keywords and unsubscribes back to the addresses. Field
 * and Call from CrmTest reach the dialogs' named controls and click handlers.
 */
using System.Linq;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.GridControls.Interfaces;
using NewsletterAddIn.Wnd;
using Xunit;

namespace NewsletterAddIn.Tests
{
    public class ResultTests : CrmTest
    {
        [Fact]
        public void EachResearchChoiceLeavesExactlyTheServicesAddressesInTheHostWindow()
        {
            // Each case gives the radio button to choose, the link to select (empty if none) and
            // the address IDs expected for that choice.
            var cases = new[]
            {
                ("RBOpens", "", new[] { 1, 2, 3 }),
                ("RBNotOpened", "", new[] { 5 }),
                ("RBClicksOnAnyLink", "", new[] { 1, 2 }),
                ("RBClicksOnLink", "https://www.example.com/angebot", new[] { 1 }),
                ("RBRemovals", "", new[] { 3 })
            };
            // One host window serves all cases, so each research must replace the previous one
            // instead of adding to it.
            using (var window = new CobraHost.MainWindow(new AddIn()))
            {
                foreach (var choice in cases)
                {
                    using (var dlg = new DlgErgebnisRecherche("1001"))
                    {
                        dlg.Show();
                        // The link list holds the clicked links the service reports for the job,
                        // in this order.
                        Assert.Equal(new object[] { "https://www.example.com/angebot", "https://www.example.com/kontakt" }, Field<ComboBox>(dlg, "LLinks").Items.Cast<object>());
                        Field<RadioButton>(dlg, choice.Item1).Checked = true;
                        if (choice.Item2 != "") Field<ComboBox>(dlg, "LLinks").SelectedItem = choice.Item2;
                        // The OK handler is called directly; on success it closes the dialog with
                        // DialogResult.OK.
                        Call(dlg, "Bok_Click");
                        Assert.Equal(DialogResult.OK, dlg.DialogResult);
                    }
                    Assert.Equal(choice.Item3, CobraMain.Container.ResolveType<IGridController>().ResearchRecordIDs);
                    // The host window's ListView must show exactly the same IDs as text, in the
                    // same order.
                    Assert.Equal(choice.Item3.Select(i => i.ToString()), window.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text));
                }
            }
        }

        [Fact]
        public void ResearchFromTheMailingsListClosesBothDialogsAndAsksForALink()
        {
            // The handler runs when the research dialog opens from the mailings list. The first
            // OK, with no link chosen, only shows a prompt; switching to removals then completes
            // the research.
            WhenShown<DlgErgebnisRecherche>(d =>
            {
                Field<RadioButton>(d, "RBClicksOnLink").Checked = true;
                Call(d, "Bok_Click");
                Assert.Equal("Bitte wählen Sie einen Link.", Messages.Last());
                Field<RadioButton>(d, "RBRemovals").Checked = true;
                Call(d, "Bok_Click");
            });
            using (var dlg = new DlgMailings())
            {
                dlg.Show();
                Field<ListView>(dlg, "lvJobs").Items.Cast<ListViewItem>().Single(i => i.Text == "1001").Selected = true;
                Call(dlg, "BRecherche_Click");
                // After a successful research, the mailings dialog is hidden as well.
                Assert.False(dlg.Visible);
            }
            Assert.Equal(new[] { 3 }, CobraMain.Container.ResolveType<IGridController>().ResearchRecordIDs);
        }

        [Fact]
        public void ResultImportWritesNotesKeywordsAndUnsubscribesOnce()
        {
            // The import runs twice, so the assertions below check that repeating it duplicates no
            // note, keyword link or unsubscribe.
            for (int i = 0; i < 2; i++)
            {
                using (var dlg = new DlgErgebnisImport("1001", 4))
                {
                    dlg.Show();
                    Call(dlg, "Bok_Click");
                    Assert.Equal(DialogResult.OK, dlg.DialogResult);
                }
            }
            // Each of addresses 1, 2, 3 and 5 holds exactly one note for the job; address 4 gets
            // none.
            Assert.Equal(new[] { 1, 2, 3, 5 }, Ids("SELECT SUPERID FROM CONTACTS WHERE NOTES0 = @p0 ORDER BY SUPERID", "Newsletter erhalten (Job 1001)"));
            // Links are matched through the job's parent keyword "Newsletter 1001" and the child
            // name passed as @p0.
            const string linked = "SELECT l.RECORDID FROM KEYWORDLINKS l JOIN KEYWORDS k ON k.ID = l.KEYWORDID JOIN KEYWORDS p ON p.ID = k.PARENTID WHERE p.NAME = 'Newsletter 1001' AND k.NAME = @p0 ORDER BY 1";
            Assert.Equal(new[] { 1, 2, 3 }, Ids(linked, "Geöffnet"));
            Assert.Equal(new[] { 1, 2 }, Ids(linked, "Link geklickt"));
            // Address 3 is unsubscribed by the import; address 4 was already unsubscribed in the
            // fixture.
            Assert.Equal(new[] { 3, 4 }, Ids("SELECT ID FROM ADDRESSES WHERE NEWSLETTER = 0 ORDER BY ID"));
            Assert.Empty(Messages);
        }
    }
}
