// Stand-in for the Norrovia host API: an OData v4 endpoint as data-integration destination
// (<Url>, <EntitySet>, <KeyColumn>, <ModifiedColumn>, <DeleteMissingRows>). Rows are POSTed as
// JSON; rows modified before LastDateModified are skipped; with DeleteMissingRows, endpoint
// records whose key is not among the source rows are deleted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using Norrovia.DataIntegration.Integration;
using Norrovia.Logging;

namespace Norrovia.DataIntegration.Providers.ODataProvider
{
    public class ODataProvider : BaseProvider
    {
        public string Url { get; set; }

        public string EntitySet { get; set; }

        public string KeyColumn { get; set; }

        public string ModifiedColumn { get; set; }

        public DateTime LastDateModified { get; set; }

        public bool DeleteMissingRows { get; set; }

        public override void Load(XElement settings)
        {
            Url = (string)settings.Element("Url");
            EntitySet = (string)settings.Element("EntitySet");
            KeyColumn = (string)settings.Element("KeyColumn");
            ModifiedColumn = (string)settings.Element("ModifiedColumn");
            DeleteMissingRows = (bool?)settings.Element("DeleteMissingRows") ?? false;
        }

        public override bool Write(IEnumerable<Dictionary<string, string>> rows, ILogger logger)
        {
            string setUrl = Url.TrimEnd('/') + "/" + EntitySet;
            var sourceKeys = new HashSet<string>();
            int sent = 0;
            using (var client = new HttpClient())
            {
                foreach (Dictionary<string, string> row in rows)
                {
                    sourceKeys.Add(row.TryGetValue(KeyColumn, out var key) ? key : null);
                    if (LastDateModified > DateTime.MinValue && !string.IsNullOrEmpty(ModifiedColumn)
                        && DateTime.Parse(row[ModifiedColumn], CultureInfo.InvariantCulture) <= LastDateModified)
                    {
                        continue;
                    }

                    var values = row.Where(c => c.Key != "table").ToDictionary(c => c.Key, c => c.Value);
                    client.PostAsync(setUrl, new StringContent(JsonSerializer.Serialize(values), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
                    sent++;
                }

                logger.Log("Sent " + sent + " rows to " + setUrl + ".");
                if (DeleteMissingRows)
                {
                    using (JsonDocument existing = JsonDocument.Parse(client.GetStringAsync(setUrl + "?$select=" + KeyColumn).Result))
                    {
                        foreach (JsonElement record in existing.RootElement.GetProperty("value").EnumerateArray())
                        {
                            string key = record.GetProperty(KeyColumn).ToString();
                            if (!sourceKeys.Contains(key))
                            {
                                client.DeleteAsync(setUrl + "('" + Uri.EscapeDataString(key) + "')").Result.EnsureSuccessStatusCode();
                                logger.Log("Deleted " + key + ".");
                            }
                        }
                    }
                }
            }

            return true;
        }
    }
}
