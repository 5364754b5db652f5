using System.Windows.Forms;

namespace Pims.Controls
{
    /// <summary>The start-up form of the PLM start mode.</summary>
    public class SpecialStartupForm : Form
    {
    }
}
