// Stand-in for DevExpress XtraReports: the report designer panel (named by delegates only).
namespace DevExpress.XtraReports.UserDesigner
{
    public class XRDesignPanel
    {
    }
}
