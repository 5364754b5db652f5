using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Npgsql;
using Pims;
using Pims.Dal;
using static Renraro.Api.ImportExportLogger;

namespace Renraro.Api.Import
{
    /// <summary>
    /// Imports stored actions from an action export file (Actions/Action with caption and
    /// definition). An action with an id replaces the stored action of that id; one without is
    /// added. All are written in one transaction.
    /// </summary>
    public class ActionImporter : RenraroImporterBase, IRenraroActionImporter
    {
        private List<XElement> actions;

        public ActionImporter(ISesInfo sesInfo, string context) : base(sesInfo, context)
        {
        }

        public override void LoadFile(string path)
        {
            XDocument document = XDocument.Load(path);
            if (document.Root?.Name.LocalName != "Actions")
                throw new FormatException("The file is not an action export (no Actions root).");
            actions = document.Root.Elements("Action").ToList();
        }

        public override async Task Import(SecurityHandling securityHandling)
        {
            if (actions == null)
                throw new InvalidOperationException("No file is loaded.");
            Status = ImportStatus.Running;
            Log(ImportExportLogType.Information, $"Importing {actions.Count} actions ({Context})");
            try
            {
                await using var connection = new NpgsqlConnection(SesInfo.ConnectionString);
                await connection.OpenAsync();
                await using var transaction = await connection.BeginTransactionAsync();
                foreach (XElement action in actions)
                {
                    if (StopRequested)
                    {
                        Status = ImportStatus.Stopped;
                        return;
                    }
                    int? id = (int?)action.Attribute("id");
                    string caption = (string)action.Attribute("caption");
                    string definition = action.Element("Definition")?.Value;
                    if (string.IsNullOrEmpty(definition))
                    {
                        LogError("The action has no definition.", caption);
                        Status = ImportStatus.Failed;
                        return;
                    }
                    using var command = id.HasValue
                        ? new NpgsqlCommand("INSERT INTO Actions (Id, Caption, Definition) VALUES (@id, @caption, @definition) " +
                            "ON CONFLICT (Id) DO UPDATE SET Caption = EXCLUDED.Caption, Definition = EXCLUDED.Definition", connection, transaction)
                        : new NpgsqlCommand("INSERT INTO Actions (Caption, Definition) VALUES (@caption, @definition)", connection, transaction);
                    if (id.HasValue)
                        command.Parameters.AddWithValue("id", id.Value);
                    command.Parameters.AddWithValue("caption", (object)caption ?? DBNull.Value);
                    command.Parameters.AddWithValue("definition", definition);
                    await command.ExecuteNonQueryAsync();
                }
                await transaction.CommitAsync();
                Status = ImportStatus.Succeeded;
                Log(ImportExportLogType.Information, $"{actions.Count} actions imported");
            }
            catch (PostgresException ex)
            {
                LogError(ex.MessageText, null);
                Status = ImportStatus.Failed;
            }
        }
    }
}
