using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Npgsql;
using Pims;
using static Renraro.Api.ImportExportLogger;

namespace Renraro.Api.Export
{
    /// <summary>
    /// Exports stored actions to an XML file (Actions/Action with caption and definition), with
    /// their ids when ExportWithIds is set (so an import replaces them), else without.
    /// </summary>
    public class ActionExporter : RenraroExporterBase, IRenraroActionExporter
    {
        private XDocument result;

        public ActionExporter(ISesInfo sesInfo, string context) : base(sesInfo, context)
        {
        }

        public bool ExportWithIds { get; set; }

        /// <summary>The actions to export (empty = all).</summary>
        public List<int> ActionIds { get; set; } = new List<int>();

        public override void Export()
        {
            Status = ExportStatus.Running;
            var root = new XElement("Actions");
            var found = new HashSet<int>();
            using (var connection = new NpgsqlConnection(SesInfo.ConnectionString))
            {
                connection.Open();
                using var command = new NpgsqlCommand("SELECT Id, Caption, Definition FROM Actions WHERE cardinality(@ids) = 0 OR Id = ANY(@ids) ORDER BY Id", connection);
                command.Parameters.AddWithValue("ids", (ActionIds ?? new List<int>()).ToArray());
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    if (StopRequested)
                    {
                        Status = ExportStatus.Stopped;
                        return;
                    }
                    int id = reader.GetInt32(0);
                    found.Add(id);
                    root.Add(new XElement("Action",
                        ExportWithIds ? new XAttribute("id", id) : null,
                        reader.IsDBNull(1) ? null : new XAttribute("caption", reader.GetString(1)),
                        new XElement("Definition", reader.GetString(2))));
                }
            }
            foreach (int missing in (ActionIds ?? new List<int>()).Where(id => !found.Contains(id)))
                LogError("The action does not exist.", missing.ToString());
            result = new XDocument(root);
            Status = found.Count == (ActionIds?.Count > 0 ? ActionIds.Distinct().Count() : found.Count) ? ExportStatus.Succeeded : ExportStatus.Failed;
            Log(ImportExportLogType.Information, $"{found.Count} actions exported ({Context})");
        }

        public override void SaveDataToStream(Stream stream, string fileName)
        {
            result.Save(stream);
        }
    }
}
