/*
 * Bundles a report's content stream with its content type and file name.
 */
using Newtonsoft.Json;
using System.IO;

namespace Renraro.ClientAPI.Models
{
    public class ReportsResult
    {
        public MemoryStream Report;
        public string ContentType;
        public string Filename;
    }
}
