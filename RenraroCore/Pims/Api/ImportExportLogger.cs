namespace Pims.Api
{
    /// <summary>The import and export log definitions, under the Pims.Api name.</summary>
    public class ImportExportLogger : Renraro.Api.ImportExportLogger
    {
    }
}
