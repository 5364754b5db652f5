using System.Windows.Forms;

namespace Pims
{
    /// <summary>The client's dialog for a context.</summary>
    public class AppDialog : Form
    {
        public enum ContextType
        {
            Default
        }

        public AppDialog(ContextType context)
        {
        }
    }
}
