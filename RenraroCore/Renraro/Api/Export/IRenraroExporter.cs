using System;
using System.IO;

namespace Renraro.Api.Export
{
    /// <summary>An export: Export, then SaveDataToStream.</summary>
    public interface IRenraroExporter
    {
        event EventHandler<RenraroExportLogEventArgs> LogEvent;

        void Export();

        void Stop();

        ExportStatus GetStatus();

        void SaveDataToStream(Stream stream, string fileName);
    }
}
