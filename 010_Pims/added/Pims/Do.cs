using System;
using System.Windows.Forms;
using Renraro.Logging;

namespace Pims
{
    public class Do
    {
        /// <summary>Shows the error in a message box: a user error its message as a warning, any other its type and message.</summary>
        /// <param name="log">Writes the error to the log as well.</param>
        public static void ShowException(Exception ex, bool isUserError, bool log)
        {
            if (log)
                LoggerFactory.Instance.CreateLogger<Do>().Error(ex, "{Message:l}", ex.Message);

            string text = isUserError ? ex.Message : ex.GetType().FullName + ": " + ex.Message;
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, isUserError ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
        }
    }
}
