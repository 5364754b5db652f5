// Stand-in for DevExpress XtraReports: a subreport control of a report (named by delegates only).
namespace DevExpress.XtraReports.UI
{
    public class XRSubreport
    {
        public string Name { get; set; }
    }
}
