using System.Windows.Forms;

namespace Pims.Controls
{
    /// <summary>The drop form.</summary>
    public class DropForm : Form
    {
    }
}
