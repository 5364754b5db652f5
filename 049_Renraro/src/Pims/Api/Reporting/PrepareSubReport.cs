/*
 * Callback taking a DevExpress XRSubreport and returning nothing, so any effect falls on the
 * subreport passed.
 */
using DevExpress.XtraReports.UI;

namespace Pims.Api.Reporting
{
    public delegate void PrepareSubReport(XRSubreport subReport);
}
