// Stand-in for the CRM host program: connects to the CRM database, shows its main window and creates the
// add-in's entry class. The database comes from the environment variable COBRA_DB (an Npgsql connection
// string).
using System;
using System.Windows.Forms;
using Cobra.Common;

namespace CobraHost
{
    public static class Program
    {
        public const string DefaultConnectionString = "Host=localhost;Database=cobra;Username=cobra;Password=cobra";

        [STAThread]
        public static void Main()
        {
            CobraMain.Init(Environment.GetEnvironmentVariable("COBRA_DB") ?? DefaultConnectionString);
            Application.Run(new MainWindow(new NewsletterAddIn.AddIn()));
        }
    }
}
