/*
 * Hands out exporters by passing an ExportType, the context and the connection to
 * RenraroExporterBase.GetExporter. The typed getters fix the ExportType and cast the result to the
 * matching interface, and no state is kept between calls.
 */
using Pims;
using Renraro.Api.Export;
using System;

namespace Renraro.Integration.Export
{
    public class ExporterFactory
    {
        public static IRenraroExporter GetExporter(ExportType exportType, string context, SesInfo connection)
        {
            return RenraroExporterBase.GetExporter(exportType, context, connection);
        }

        public static IRenraroFeatureDefinitionExporter GetFeatureDefinitionExporter(string context, SesInfo connection)
        {
            // A null result passes through the cast as null, while an object that does not
            // implement this interface makes the cast throw InvalidCastException.
            return (IRenraroFeatureDefinitionExporter)GetExporter(ExportType.FeatureDefinition, context, connection);
        }

        public static IRenraroFeatureConfigurationExporter GetFeatureConfigurationExporter(string context, SesInfo connection)
        {
            return (IRenraroFeatureConfigurationExporter)GetExporter(ExportType.FeatureConfiguration, context, connection);
        }

        public static IRenraroActionExporter GetActionExporter(string context, SesInfo connection)
        {
            return (IRenraroActionExporter)GetExporter(ExportType.Action, context, connection);
        }

        public static IRenraroRelatedSortOrderExporter GetRelatedSortOrderExporter(string context, SesInfo connection)
        {
            return (IRenraroRelatedSortOrderExporter)GetExporter(ExportType.RelatedSortOrder, context, connection);
        }
    }
}
