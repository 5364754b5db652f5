/*
 * Callback taking a DevExpress designer panel and a subreport, returning nothing.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;

namespace Pims.Api.Reporting
{
    public delegate void UpdateSubReport(XRDesignPanel panel, XRSubreport subReport);
}
