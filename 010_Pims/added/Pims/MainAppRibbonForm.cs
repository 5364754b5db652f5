using System.Windows.Forms;

namespace Pims
{
    /// <summary>The client's main window.</summary>
    public class MainAppRibbonForm : Form
    {
    }
}
