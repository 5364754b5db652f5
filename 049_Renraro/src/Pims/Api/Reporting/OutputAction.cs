/*
 * Seven output actions with fixed values 0 to 6, including application-server variants of View and
 * Export.
 */
namespace Pims.Api.Reporting
{
    public enum OutputAction
    {
        View = 0,
        Design = 1,
        Export = 2,
        Cancel = 3,
        PublishChapter = 4,
        ViewApplicationServer = 5,
        ExportApplicationServer = 6
    }
}
