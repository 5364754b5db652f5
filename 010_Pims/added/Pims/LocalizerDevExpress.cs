using DevExpress.XtraEditors.Controls;

namespace Pims
{
    /// <summary>The client's localizer for the DevExpress editors (made active at start-up).</summary>
    public class LocalizerDevExpress : Localizer
    {
    }
}
