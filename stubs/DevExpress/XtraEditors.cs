// Stand-in for DevExpress.XtraEditors: the dialogs' base form and the message box, handed on to Windows Forms.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// When set (by a test), messages go here instead of a modal box that would wait for a user.
        /// </summary>
        public static Func<string, string, MessageBoxButtons, DialogResult> Handler;

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            if (Handler != null) return Handler(text, caption, buttons);
            return MessageBox.Show(text, caption, buttons);
        }
    }
}
