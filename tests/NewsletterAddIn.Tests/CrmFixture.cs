using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cobra.Common;
using DevExpress.XtraEditors;
using NewsletterAddIn.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NewsletterAddIn.Tests
{
    /// <summary>
    /// Each test starts on the sample CRM database, a fresh delivery-service stand-in, the demo user's
    /// credentials, and message boxes that are recorded instead of shown.
    /// </summary>
    public abstract class CrmTest : IDisposable
    {
        public const string ServiceUrl = "http://localhost:18765";
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

        protected readonly List<string> Messages = new List<string>();

        protected CrmTest()
        {
            string connection = Environment.GetEnvironmentVariable("COBRA_DB") ?? CobraHost.Program.DefaultConnectionString;
            new DevExpress.Xpo.Session(connection).ExecuteNonQuery(File.ReadAllText(Path.Combine(Root, "stubs/database/crm-database.sql")));
            CobraMain.Init(connection);
            DeliveryService?.Stop();
            DeliveryService = new AlnedexService.DeliveryService(Path.Combine(Root, "stubs/AlnedexService/alnedex-data.json"));
            DeliveryService.Start(ServiceUrl + "/");
            Settings.Default.Reset();
            Settings.Default.AlnedexDomain = ServiceUrl;
            Settings.Default.AlnedexUserName = "demo";
            Settings.Default.AlnedexPassword = "demo123";
            XtraMessageBox.Handler = (text, caption, buttons) => { Messages.Add(text); return DialogResult.OK; };
        }

        public void Dispose()
        {
            XtraMessageBox.Handler = null;
        }

        protected static AlnedexService.DeliveryService DeliveryService { get; private set; }

        protected object Query(string aSql, params object[] aParameters)
        {
            var rows = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQuery(aSql, aParameters).ResultSet[0].Rows;
            return rows.Length == 0 ? null : rows[0].Values[0];
        }

        /// <summary>
        /// The first column of every row, as numbers.
        /// </summary>
        protected int[] Ids(string aSql, params object[] aParameters)
        {
            return CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQuery(aSql, aParameters).ResultSet[0].Rows.Select(r => Convert.ToInt32(r.Values[0])).ToArray();
        }

        protected static T Field<T>(object anObject, string aName)
        {
            return (T)anObject.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(anObject);
        }

        /// <summary>
        /// Calls a private handler or method of the add-in, as a click or the form's own code would.
        /// </summary>
        protected static object Call(object anObject, string aMethod, params object[] anArgs)
        {
            MethodInfo method = anObject.GetType().GetMethod(aMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return method.Invoke(anObject, method.GetParameters().Length == 2 && anArgs.Length == 0 ? new object[] { null, EventArgs.Empty } : anArgs);
        }

        /// <summary>
        /// Answers the next modal dialog of type T, once it is shown, with anAnswer.
        /// </summary>
        protected static void WhenShown<T>(Action<T> anAnswer) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                Application.Idle -= idle;
                anAnswer(form);
            };
            Application.Idle += idle;
        }
    }
}
