// Stand-in for DevExpress XtraEditors' Localizer: holds the active localizer the editors take their texts from.
namespace DevExpress.XtraEditors.Controls
{
    public class Localizer
    {
        public static Localizer Active { get; set; }
    }
}
