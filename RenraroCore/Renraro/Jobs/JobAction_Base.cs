using System;
using System.Collections.Generic;

namespace Renraro.Jobs
{
    /// <summary>
    /// One action of a job. ActionType says which worker runs it and which class holds its
    /// parameters.
    /// </summary>
    public abstract class JobAction_Base
    {
        static readonly Dictionary<JobActionType, Type> classForActionType = new Dictionary<JobActionType, Type>
        {
            { JobActionType.Ping, typeof(JobAction_Ping) },
            { JobActionType.Test_LogEverySecond, typeof(JobAction_TestJob_LogsEveryXSecondsInYSeconds) },
            { JobActionType.Test_FailAfterXSec_OnlyFirstYAttempts, typeof(JobAction_TestJob_FailsAfterXSec) },
            { JobActionType.Test_ByteArrayInput, typeof(JobAction_TestJob_ByteArray) },
            { JobActionType.Test_CountNoOfBytes, typeof(JobAction_TestJob_CountNoOfBytes) },
            { JobActionType.ExecuteAction, typeof(JobAction_ExecuteAction) },
            { JobActionType.Import, typeof(JobAction_Import) },
            { JobActionType.SupplierItemsImport, typeof(JobAction_SupplierItemsImport) },
            { JobActionType.StandardItemsImport, typeof(JobAction_StandardItemsImport) },
            { JobActionType.SupplierItemsExport, typeof(JobAction_SupplierItemsExport) },
            { JobActionType.RenraroQuery, typeof(JobAction_RenraroQuery) },
            { JobActionType.ActionExport, typeof(JobAction_ExportActions) },
            { JobActionType.ExportReportData, typeof(JobAction_ExportReportData) },
            { JobActionType.Report, typeof(JobAction_Report) },
            { JobActionType.NativeExcelReport, typeof(JobAction_Report_Native) },
            { JobActionType.PublicationExportTask, typeof(JobAction_Publication) },
            { JobActionType.SendEmail, typeof(JobAction_SendOrganizationUserEmail) },
            { JobActionType.Test_SendTestEmail, typeof(JobAction_SendTestEmail) },
            { JobActionType.AssetDownload, typeof(AssetDownloadJobAction) },
            { JobActionType.ExecuteAiTemplate, typeof(JobAction_ExecuteAiTemplate) },
        };

        protected JobAction_Base(JobActionType actionType)
        {
            ActionType = actionType;
        }

        public JobActionType ActionType { get; set; }

        public static Type GetClassForActionType(JobActionType actionType)
        {
            if (!classForActionType.TryGetValue(actionType, out var type))
            {
                throw new JobNoNeedToRetryException($"{nameof(ActionType)} '{actionType}' has no known parameters.");
            }
            return type;
        }
    }
}
