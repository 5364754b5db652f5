using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Pims;

namespace Renraro.ImageFixTool
{
    /// <summary>
    /// Opens a session on the configured database (RENRARO_CONN; the licence check) and the
    /// tool's window; a refused session ends with its message.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main()
        {
            Application.EnableVisualStyles();
            SesInfo conn;
            try
            {
                conn = (SesInfo)SesInfoFactory.CreateSesInfoNoAuth();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.GetType().FullName + ": " + ex.Message, "Invalid image repair tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }
            Application.Run(new FixInvalidImagesForm(conn));
            return 0;
        }
    }
}
