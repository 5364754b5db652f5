using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using Pims.Dal;

namespace Renraro.Api.Import
{
    /// <summary>An import: parameters, a file, then Import.</summary>
    public interface IRenraroImporter
    {
        event EventHandler<RenraroImportLogEventArgs> LogEvent;

        void SetParameters(XDocument parameters);

        void LoadFile(string path);

        Task Import(SecurityHandling securityHandling);

        void Stop();

        ImportStatus GetStatus();
    }
}
