using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal.Dashboards
{
    /// <summary>
    /// The dashboard widgets (tables DashboardWidgets and DashboardWidgets_txt): a widget's settings
    /// are stored as the XML DashboardWidgetSettings.GetAsXml gives, its result cache as text.
    /// </summary>
    public class DashboardWidgets : DalBase
    {
        public DashboardWidgets(string connectionString) : base(connectionString)
        {
        }

        public IDashboardWidgetAdmin GetWidget(int widgetId, ISesInfo sesInfo)
        {
            using var connection = Open();
            var texts = new List<DashboardWidget_txt>();
            using (var command = new NpgsqlCommand("SELECT Id, Language, Title, SubTitle FROM DashboardWidgets_txt WHERE WidgetId = @id", connection))
            {
                command.Parameters.AddWithValue("id", widgetId);
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    texts.Add(new DashboardWidget_txt(reader.GetInt32(0), widgetId, reader.GetString(1), reader.GetString(2), reader.GetString(3)));
                }
            }

            using (var command = new NpgsqlCommand("SELECT Type, WidgetType, Settings, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate, ResultCacheTimestamp, ResultCache, RefreshMode FROM DashboardWidgets WHERE Id = @id", connection))
            {
                command.Parameters.AddWithValue("id", widgetId);
                using var reader = command.ExecuteReader();
                if (!reader.Read())
                {
                    throw new ArgumentException($"Dashboard widget {widgetId} does not exist.", nameof(widgetId));
                }

                var widget = new DashboardWidgetAdmin(widgetId, (DashboardType)reader.GetInt16(0), new DashboardWidget_txtList(texts),
                    reader.IsDBNull(1) ? null : (DashboardWidgetTypes?)reader.GetInt32(1), ReadSettings(reader.GetString(2)),
                    reader.GetString(3), reader.GetDateTime(4), reader.GetString(5), reader.GetDateTime(6),
                    reader.IsDBNull(7) ? null : reader.GetDateTime(7), null, (DashboardWidgetRefreshMode)reader.GetInt32(9),
                    null, sesInfo?.CommonUserInfo?.DataLanguage ?? "");
                widget.ResultCache = reader.IsDBNull(8) ? null : new DashboardWidgetData(widget, reader.GetString(8));
                return widget;
            }
        }

        /// <summary>Stores the widget's result cache and its timestamp.</summary>
        public void UpdateResultCache(IDashboardWidget widget)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE DashboardWidgets SET ResultCache = @cache, ResultCacheTimestamp = @timestamp WHERE Id = @id", connection);
            command.Parameters.AddWithValue("cache", (object)widget.ResultCache?.Data ?? DBNull.Value);
            command.Parameters.AddWithValue("timestamp", widget.ResultCacheTimestamp);
            command.Parameters.AddWithValue("id", widget.Id.Value);
            command.ExecuteNonQuery();
        }

        private static DashboardWidgetSettings ReadSettings(string xml)
        {
            XElement settings = XDocument.Parse(xml).Root;
            string value(string name) => string.IsNullOrEmpty(settings.Element(name)?.Value) ? null : settings.Element(name).Value;
            int? number(string name) => value(name) == null ? null : int.Parse(value(name));

            return new DashboardWidgetSettings(
                value(nameof(DashboardWidgetSettings.Action)) == null ? DashboardWidgetActions.NotSelected : (DashboardWidgetActions)Enum.Parse(typeof(DashboardWidgetActions), value(nameof(DashboardWidgetSettings.Action))),
                settings.Element(nameof(DashboardWidgetSettings.BaseFeatureIDs))?.Elements("ID").Select(id => int.Parse(id.Value)).ToList(),
                number(nameof(DashboardWidgetSettings.FeatureID)),
                number(nameof(DashboardWidgetSettings.FilterItemID)),
                value(nameof(DashboardWidgetSettings.ViewType)) == null ? null : (GridViewType)Enum.Parse(typeof(GridViewType), value(nameof(DashboardWidgetSettings.ViewType))),
                value(nameof(DashboardWidgetSettings.SystemView)),
                value(nameof(DashboardWidgetSettings.GroupGuidView)) == null ? null : Guid.Parse(value(nameof(DashboardWidgetSettings.GroupGuidView))),
                number(nameof(DashboardWidgetSettings.PersonalizedViewID)),
                value(nameof(DashboardWidgetSettings.HideIfNoResult)) == "true");
        }
    }
}
