namespace Renraro.Api.Import
{
    /// <summary>The importer of import type Action.</summary>
    public interface IRenraroActionImporter : IRenraroImporter
    {
    }
}
