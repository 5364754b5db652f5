using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal.Dashboards
{
    /// <summary>
    /// Works out a widget's result from the item store and keeps it as the widget's result cache.
    /// The items counted are those of the widget's base features (all when none is chosen), the
    /// supplier items on a supplier dashboard and the others on a Renraro dashboard. The result is a
    /// JSON list of { Value, Count }: one entry with the total (TotalCount), the items with and
    /// without a value of the feature (HasValue: true/false), or the items per value of the feature
    /// in the user's data language or language-invariant (GroupBy; null for items with none).
    /// </summary>
    public static class DashboardWidgetLogic
    {
        public static void UpdateCacheAndReloadData(IDashboardWidgetAdmin widget, ISesInfo sesInfo)
        {
            if (widget.FilterItemId.HasValue)
            {
                throw new NotSupportedException($"Dashboard widget {widget.Id}: filter items (saved item queries) are not part of this build.");
            }

            if (widget.Action == DashboardWidgetActions.NotSelected)
            {
                widget.ClearCache();
            }
            else
            {
                widget.ResultCache = new DashboardWidgetData(widget, JsonConvert.SerializeObject(ReadResult(widget, sesInfo)));
            }
            widget.ResultCacheTimestamp = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
            sesInfo.DAL.DashboardWidgets.UpdateResultCache(widget);
        }

        private static List<WidgetResultRow> ReadResult(IDashboardWidget widget, ISesInfo sesInfo)
        {
            const string items = "SELECT Id FROM Items WHERE (cardinality(@bases) = 0 OR BaseFeatureId = ANY(@bases)) AND (SupplierId IS NOT NULL) = @supplier";
            const string values = "SELECT DISTINCT v.ItemId, v.Value FROM ItemValues v WHERE v.FeatureId = @feature AND v.Language IN ('', @language) AND coalesce(v.Value, '') <> ''";
            string sql;
            switch (widget.Action)
            {
                case DashboardWidgetActions.TotalCount:
                    sql = $"SELECT NULL, count(*) FROM ({items}) i";
                    break;
                case DashboardWidgetActions.HasValue:
                    sql = $"SELECT (v.ItemId IS NOT NULL)::text, count(*) FROM ({items}) i LEFT JOIN (SELECT DISTINCT ItemId FROM ({values}) x) v ON v.ItemId = i.Id GROUP BY 1 ORDER BY 1 DESC";
                    break;
                default:
                    sql = $"SELECT v.Value, count(DISTINCT i.Id) FROM ({items}) i LEFT JOIN ({values}) v ON v.ItemId = i.Id GROUP BY v.Value ORDER BY 2 DESC, 1";
                    break;
            }

            var result = new List<WidgetResultRow>();
            using var connection = new NpgsqlConnection(sesInfo.ConnectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            command.Parameters.AddWithValue("bases", widget.BaseFeatureIds?.ToArray() ?? Array.Empty<int>());
            command.Parameters.AddWithValue("supplier", widget.Type == DashboardType.Supplier);
            command.Parameters.AddWithValue("feature", widget.FeatureId ?? 0);
            command.Parameters.AddWithValue("language", sesInfo.CommonUserInfo?.DataLanguage ?? "");
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                result.Add(new WidgetResultRow { Value = reader.IsDBNull(0) ? null : reader.GetString(0), Count = reader.GetInt64(1) });
            }
            return result;
        }

        private class WidgetResultRow
        {
            public string Value { get; set; }
            public long Count { get; set; }
        }
    }
}
