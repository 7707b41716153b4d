/*
 * Covers the add-in's use of the delivery service that CrmTest provides at ServiceUrl. The tests
 * cover host startup and its command buttons, and the settings prompt when no password is stored.
 * They check the mailing list's German statuses and per-status buttons, cancelling and resuming
 * jobs, and the messages shown when the service refuses, cannot be reached or returns incomplete
 * data. They also check the recipient list a new newsletter sends, and that special characters
 * survive the request format. Settings.Default is shared state, so tests that change it set what
 * they need before opening a dialog.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.GridControls.Interfaces;
using NewsletterAddIn.Classes;
using NewsletterAddIn.Properties;
using NewsletterAddIn.Wnd;
using Xunit;

namespace NewsletterAddIn.Tests
{
    public class ServiceTests : CrmTest
    {
        [Fact]
        public void StartCreatesTheAddInAndListsTheResearchWithAButtonPerCommand()
        {
            using (var window = new CobraHost.MainWindow(new AddIn()))
            {
                window.Show();
                // Starting the add-in stores "System" as the keyword-storage setting.
                Assert.Equal("System", Settings.Default.StichwortSpeicher);
                Assert.Equal(5, window.Controls.OfType<ListView>().Single().Items.Count);
                var buttons = window.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ToList();
                Assert.Equal(11, buttons.Count);

                bool settingsShown = false;
                // The handler only records that the settings dialog appeared, then closes it.
                WhenShown<DlgSettings>(d => { settingsShown = true; d.Close(); });
                buttons.Single(b => b.Text == "Einstellungen").PerformClick();
                Assert.True(settingsShown);
            }
        }

        [Fact]
        public void MissingPasswordAsksForItAndCancelStopsTheCommandSilently()
        {
            // A first start: no settings stored yet.
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Deletes the per-user settings folders whose names start with the test assembly's
            // name, so Reload finds no stored values, as on a first start.
            foreach (string folder in Directory.GetDirectories(local).SelectMany(d => Directory.GetDirectories(d, "NewsletterAddIn.Tests*")))
                Directory.Delete(folder, true);
            Settings.Default.Reload();
            Settings.Default.AlnedexDomain = ServiceUrl;
            Settings.Default.AlnedexUserName = "demo";

            // Cancelling the password prompt stops loading without any message and leaves the
            // password empty.
            WhenShown<DlgSettings>(d => Field<Button>(d, "bCancel").PerformClick());
            using (var dlg = new DlgMailings())
            {
                dlg.Show();
                Assert.Empty(Messages);
                Assert.Equal("", Settings.Default.AlnedexPassword);
            }

            // Entering a password lets the list load. The following Reload proves that the
            // password was written to settings storage, and that Priority1EmailField holds EMAIL1.
            WhenShown<DlgSettings>(d => { Field<TextBox>(d, "tbPassword").Text = "demo123"; Field<Button>(d, "bOk").PerformClick(); });
            using (var dlg = new DlgMailings())
            {
                dlg.Show();
                Assert.Equal(4, Field<ListView>(dlg, "lvJobs").Items.Count);
            }
            Settings.Default.Reload();
            Assert.Equal("demo123", Settings.Default.AlnedexPassword);
            Assert.Equal("EMAIL1", Settings.Default.Priority1EmailField);
        }

        private static string Status(DlgMailings aDialog, string aJobID)
        {
            // Column 3 of a job row holds the German status text.
            return Field<ListView>(aDialog, "lvJobs").Items.Cast<ListViewItem>().Single(i => i.Text == aJobID).SubItems[3].Text;
        }

        private static void Select(DlgMailings aDialog, string aJobID)
        {
            // Every other row is deselected, so exactly one job is selected.
            foreach (ListViewItem item in Field<ListView>(aDialog, "lvJobs").Items)
                item.Selected = item.Text == aJobID;
        }

        [Fact]
        public void MailingsListShowsTheJobsInGermanAndEnablesButtonsPerStatus()
        {
            using (var dlg = new DlgMailings())
            {
                dlg.Show();
                Assert.Equal(new[] { "Terminiert", "Im Versand", "Pausiert", "Versendet" },
                    Field<ListView>(dlg, "lvJobs").Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));

                Select(dlg, "1001");
                // Job 1001 enables sync and research but shows neither stop nor resume; job 1004
                // shows stop and disables both; job 1003 shows resume.
                Assert.True(Field<Button>(dlg, "BSync").Enabled && Field<Button>(dlg, "BRecherche").Enabled);
                Assert.False(Field<Button>(dlg, "BStopMailing").Visible || Field<Button>(dlg, "BResumeMailing").Visible);
                Select(dlg, "1004");
                Assert.True(Field<Button>(dlg, "BStopMailing").Visible);
                Assert.False(Field<Button>(dlg, "BSync").Enabled || Field<Button>(dlg, "BRecherche").Enabled);
                Select(dlg, "1003");
                Assert.True(Field<Button>(dlg, "BResumeMailing").Visible);
            }
        }

        [Fact]
        public void CancelAndResumeChangeTheStatusTheListShows()
        {
            using (var dlg = new DlgMailings())
            {
                dlg.Show();
                Select(dlg, "1002");
                Call(dlg, "BStopMailing_Click");
                Assert.Equal("Abgebrochen", Status(dlg, "1002"));
                Select(dlg, "1003");
                Call(dlg, "BResumeMailing_Click");
                Assert.Equal("Im Versand", Status(dlg, "1003"));

                // Stopping job 1001 leaves its status "Versendet" and shows a single message that
                // names the job.
                Select(dlg, "1001");
                Call(dlg, "BStopMailing_Click");
                Assert.Equal("Versendet", Status(dlg, "1001"));
                Assert.Contains("1001", Messages.Single());
            }
        }

        [Fact]
        public void MailingsListShowsWhyTheServiceRefused()
        {
            // With a wrong password, the dialog closes itself with Cancel and shows the service's
            // refusal text.
            Settings.Default.AlnedexPassword = "falsch";
            using (var dlg = new DlgMailings())
                Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
            Assert.Equal("Anmeldung fehlgeschlagen: Benutzername oder Passwort ist falsch.", Messages.Single());

            // Nothing answers on port 1, so loading fails with a connection message.
            Settings.Default.AlnedexDomain = "http://localhost:1";
            using (var dlg = new DlgMailings())
                dlg.Show();
            Assert.StartsWith("Keine Verbindung zum 'Alnedex' Server", Messages.Last());

            // A service whose job entries lack their fields.
            var service = new HttpListener();
            // A local listener returns a jobs list whose only entry has just a JobID, so the
            // mailings list cannot fill in its columns.
            service.Prefixes.Add("http://localhost:18766/");
            service.Start();
            byte[] reply = Encoding.UTF8.GetBytes(new RDXMLResponse { ResponseString = ServerCommands.RD_LIST_OF_JOBS, Report = "[{\"JobID\": \"1001\"}]" }.ToCrudeString());
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // GetContext throws once the listener is closed, which ends the background
                        // loop.
                        HttpListenerContext context = service.GetContext();
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { } // the listener was closed
            }) { IsBackground = true }.Start();
            Settings.Default.AlnedexDomain = "http://localhost:18766";
            using (var dlg = new DlgMailings())
                dlg.Show();
            service.Close();
            // The failure is reported as an error in LoadMailingsList.
            Assert.StartsWith("Fehler in Modul LoadMailingsList", Messages.Last());
        }

        [Fact]
        public void NewNewsletterSendsTheSubscribedAddressesOfTheResearchAsANewList()
        {
            // Sets YESNO1 on address 3 and makes the research 5, 4, 3, 1.
            CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteNonQuery("UPDATE ADDRESSES SET YESNO1 = true WHERE ID = 3");
            CobraMain.Container.ResolveType<IGridController>().SetResearch(new[] { 5, 4, 3, 1 });
            try
            {
                new AddIn().NewNewsletter();
            }
            catch (Win32Exception)
            {
                // Mono's Process.Start opens no URL (see README).
            }
            Assert.Empty(Messages);
            // The category the service received is read from its private data. Only 5 and 1 reach
            // it, in research order, so 4 and 3 are left out.
            var list = Field<AlnedexService.ServiceData>(DeliveryService, "data").Categories.Single();
            Assert.Equal(new[] { 5, 1 }, list.Recipients.Select(r => r.RecordID));
            Assert.Equal(new[] { "eva.richter@example.com", "anna.berger@example.com" }, list.Recipients.Select(r => r.Email));
        }

        [Fact]
        public void ClientKeepsQuestionAndDegreeMarksThroughTheProtocol()
        {
            // The password contains '?' and a degree sign on both the service and the client side,
            // so logging in succeeds only if the client keeps both characters intact.
            Field<AlnedexService.ServiceData>(DeliveryService, "data").Users[0].Password = "20°C?";
            Settings.Default.AlnedexPassword = "20°C?";
            AlnedexClient client = new AlnedexHelper().GetAlnedexClient();
            // A link containing '?' comes back unchanged, and the client records no error.
            Assert.Contains("https://www.example.com/angebot?j=1001", client.RetrieveSpecialQuery("1001", "GetClickedLinks", "").Select(l => (string)l["type"]));
            Assert.False(client.HasError());
            // Asking for two jobs returns 1004, then 1002.
            Assert.Equal(new[] { "1004", "1002" }, client.RetrieveJobs(2).Select(j => (string)j["JobID"]));

            var response = new RDXMLResponse();
            // Serialising with ToCrudeString and parsing with CreateFromCrudeString keeps fields
            // that contain '?' and '°' unchanged.
            response.CreateFromCrudeString(new RDXMLResponse { MessageToUser = "Jetzt versenden?", UserName = "wer?", Pwd = "20°C?", JobID = "1001" }.ToCrudeString());
            Assert.Equal(new[] { "Jetzt versenden?", "wer?", "20°C?", "1001" }, new[] { response.MessageToUser, response.UserName, response.Pwd, response.JobID });
        }
    }
}
