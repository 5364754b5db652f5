/*
 * Hands out importers by passing an ImportType, the invoker, the context and the connection to
 * RenraroImporterBase.GetImporter. Each typed getter fixes the ImportType and casts the returned
 * IRenraroImporter to its own interface. Nothing is stored, so calls can come in any order.
 */
using Pims;
using Renraro.Api.Import;

namespace Renraro.Integration.Import
{
    /// <summary>
    /// Thin static front over RenraroImporterBase.GetImporter, so callers can ask for a typed
    /// importer without naming the base class.
    /// </summary>
    public class ImporterFactory
    {
        public static IRenraroImporter GetImporter(ImportType importType, Invoker invoker, string context, SesInfo connection)
        {
            // All four arguments are forwarded unchanged, so how null or unknown values are
            // handled rests with RenraroImporterBase.GetImporter.
            return RenraroImporterBase.GetImporter(importType, invoker, context, connection);
        }

        public static IRenraroFeatureDataImporter GetFeatureDataImporter(Invoker invoker, string context, SesInfo connection)
        {
            // As with the other typed getters, a null from the base passes the cast as null, but
            // an object of another importer type raises InvalidCastException here.
            return (IRenraroFeatureDataImporter)GetImporter(ImportType.FeatureData, invoker, context, connection);
        }

        public static IRenraroFeatureDefinitionImporter GetFeatureDefinitionImporter(Invoker invoker, string context, SesInfo connection)
        {
            return (IRenraroFeatureDefinitionImporter)GetImporter(ImportType.FeatureDefinition, invoker, context, connection);
        }

        public static IRenraroFeatureConfigurationImporter GetFeatureConfigurationImporter(Invoker invoker, string context, SesInfo connection)
        {
            return (IRenraroFeatureConfigurationImporter)GetImporter(ImportType.FeatureConfiguration, invoker, context, connection);
        }

        public static IRenraroActionImporter GetActionImporter(Invoker invoker, string context, SesInfo connection)
        {
            return (IRenraroActionImporter)GetImporter(ImportType.Action, invoker, context, connection);
        }

        public static IRenraroRelatedSortOrderImporter GetRelatedSortOrderImporter(Invoker invoker, string context, SesInfo connection)
        {
            return (IRenraroRelatedSortOrderImporter)GetImporter(ImportType.RelatedSortOrder, invoker, context, connection);
        }

    }
}
