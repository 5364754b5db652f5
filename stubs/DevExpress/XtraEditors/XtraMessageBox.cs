// Stand-in for DevExpress XtraEditors' XtraMessageBox: shows the Windows Forms message box (net48 only: Windows Forms).
#if NETFRAMEWORK
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
#endif
