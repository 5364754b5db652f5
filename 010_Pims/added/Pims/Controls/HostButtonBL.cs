using System.Windows.Forms;

namespace Pims.Controls
{
    /// <summary>The forms the client starts with instead of the main window.</summary>
    public class HostButtonBL
    {
        /// <summary>The start-up form of the PLM start mode.</summary>
        public Form ShowSpecialStartupForm()
        {
            return new SpecialStartupForm();
        }

        /// <summary>The drop form, opened when the user has no access to the main window.</summary>
        public Form ShowDropForm()
        {
            return new DropForm();
        }
    }
}
