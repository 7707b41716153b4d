using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using NewsletterAddIn.Classes;
using NewsletterAddIn.Properties;

namespace NewsletterAddIn.Wnd
{
    /// <summary>
    /// Asks for the user name and password of the delivery service; OK stores them in the settings,
    /// Cancel stores nothing.
    /// </summary>
    public partial class DlgSettings : XtraForm
    {
        public DlgSettings()
        {
            InitializeComponent();
        }

        private void DlgSettings_Load(object sender, EventArgs e)
        {
            Text = AlnedexHelper.GetProductName();
            tbUserName.Text = Settings.Default.AlnedexUserName;
            tbPassword.Text = Settings.Default.AlnedexPassword;
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            Settings.Default.AlnedexUserName = tbUserName.Text.Trim();
            Settings.Default.AlnedexPassword = tbPassword.Text;
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
