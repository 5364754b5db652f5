/*
 * Reads and writes action parameters, each stored as a table row whose parent is its command row.
 * Insert and Update follow one path: load the command and parameter rows with the base class
 * query, copy the parameter's fields into its row with updatePTable, then saveParameter writes the
 * table, records the parameter's sort position within its action and rebuilds the parameter from
 * the saved row through create. When no transaction is given, both methods open and close their
 * own connection and roll back on any exception; a transaction passed in is left to the caller.
 * GetValidParameters is the single table of which parameter types each command type accepts, and
 * validate applies it every time create builds a parameter.
 */
using Renraro.Data;
using Renraro.Lib.Exceptions;
using Renraro.Localization;
using Renraro.Model;
using Renraro.Model.Actions;
using Renraro.Model.SupplierPortal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pims;
using Pims.Api;
using Pims.Dal;
using Pims.Dal.Stats;
using Pims.Dal.Update;

namespace Renraro.Actions.DataAccess
{
    /// <summary>
    /// Relies on the base class for the session, the API and the query that loads a command row and
    /// a parameter row together.
    /// </summary>
    public class ActionParameterRepository : ActionRepositoryBase
    {
        public ActionParameterRepository(ISesInfo sesInfo)
            : base(sesInfo)
        {
        }

        /// <summary>
        /// Saves a parameter under an existing command and returns it as read back from the saved
        /// row, or null when saveParameter cannot find that row after the write. If the parameter
        /// already has an Id, updatePTable edits that row instead of adding one.
        /// </summary>
        public ActionParameter Insert(ActionParameter actionParameter, IDbTransaction transaction = null)
        {
            ArgumentValidation.ThrowIfNull(actionParameter, nameof(actionParameter));
            var dbu = SesInfo.DAL.Table.DBU;
            // Records whether this call opened the connection, because only then does it roll back
            // on failure and close in the finally block; a caller's transaction stays open for the
            // caller to finish.
            bool ownCurrentTransaction = transaction == null;
            if (transaction == null) transaction = dbu.OpenConnection(SesInfo.CommonUserInfo.UserId);
            try
            {
                // The query returns rows whose id is the command id or the parameter id, with -1
                // in place of a null Id, so a new parameter brings back only its command row.
                var pTable = getPTableByItemId(actionParameter.Id, actionParameter.CommandId, transaction);
                // Rejects the insert unless the command row itself came back, meaning CommandId
                // names an existing item.
                if (!pTable.Rows.Any(r => r.ItemID == actionParameter.CommandId))
                {
                    throw new ActionCommandNotImplementedException($"The Command with Id {actionParameter.CommandId} doesn't exist");
                }

                // Takes the Actions value of the first returned row as actionId, which
                // saveParameter uses as the owner of the sort list the parameter goes into; the
                // check above guarantees at least one row, so First cannot fail on an empty table.
                int actionId = pTable.Rows.First().GetValue(pTable.Columns["Actions"]).AsValueSingle.Item.Value;
                updatePTable(actionParameter, SesInfo, pTable);
                return saveParameter(actionParameter, SesInfo, pTable, actionId, transaction);
            }
            catch (Exception)
            {
                // Rolls back only a connection this call opened; the exception is rethrown
                // unchanged either way.
                if (ownCurrentTransaction) dbu.Rollback();
                throw;
            }
            finally
            {
                if (ownCurrentTransaction) dbu.CloseConnection();
            }
        }



        /// <summary>
        /// Follows the same path as Insert, but the existence check is on the parameter's own row
        /// rather than on the command row.
        /// </summary>
        public ActionParameter Update(ActionParameter actionParameter, IDbTransaction transaction = null)
        {
            ArgumentValidation.ThrowIfNull(actionParameter, nameof(actionParameter));
            var dbu = SesInfo.DAL.Table.DBU;
            bool ownCurrentTransaction = transaction == null;
            if (transaction == null) transaction = dbu.OpenConnection(SesInfo.CommonUserInfo.UserId);
            try
            {
                var pTable = getPTableByItemId(actionParameter.Id, actionParameter.CommandId, transaction);
                // The parameter must already be saved, and the command row alone does not satisfy
                // this check.
                if (!pTable.Rows.Any(r => r.ItemID == actionParameter.Id))
                {
                    throw new ActionParameterNotImplementedException($"The Paramter with Id {actionParameter.Id} doesn't exist");
                }

                // As in Insert, the first row's Actions value names the action whose sort list
                // holds the parameter, and the check above ensures a row exists.
                int actionId = pTable.Rows.First().GetValue(pTable.Columns["Actions"]).AsValueSingle.Item.Value;
                updatePTable(actionParameter, SesInfo, pTable);
                return saveParameter(actionParameter, SesInfo, pTable, actionId, transaction);
            }
            catch (Exception)
            {
                if (ownCurrentTransaction) dbu.Rollback();
                throw;
            }
            finally
            {
                if (ownCurrentTransaction) dbu.CloseConnection();
            }
        }

        /// <summary>
        /// Returns the parameter types a command type accepts, as a new list on each call, so
        /// callers may change it freely. Example: Timer gives only Timer_Milliseconds, while
        /// AddValue and ModifyValue both give Value, AddValue_To, AddValue_RespectOrder and Items.
        /// Command types such as Reset or EndIf get an empty list, which validate treats as an
        /// error, and a type with no case throws ActionsCommandIsNotDefinedException.
        /// </summary>
        public static List<ActionParameterType> GetValidParameters(ActionCommandType type)
        {
            switch (type)
            {
                case ActionCommandType.Timer:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Timer_Milliseconds
                    };
                case ActionCommandType.ClearData:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.ClearData_Items,
                        ActionParameterType.ClearData_All
                    };
                // Case labels grouped together share one list, so adding a command type to a group
                // gives it exactly that group's parameters.
                case ActionCommandType.CreateItem:
                case ActionCommandType.CreateChildItem:
                case ActionCommandType.CreateItemTransient:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.CreateItem_LinkType
                    };
                // Wherever Result_Variable appears in these lists, Result_Append appears with it,
                // and the reverse holds too.
                case ActionCommandType.CreateItemAssetRel:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.CreateItem_LinkType,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.GetChildNodes:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.GetChildNodes_StartAtParentID,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.AddValue:
                case ActionCommandType.ModifyValue:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Value,
                        ActionParameterType.AddValue_To,
                        ActionParameterType.AddValue_RespectOrder,
                        ActionParameterType.Items
                    };
                case ActionCommandType.Execute:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Title,
                        ActionParameterType.Value,
                        ActionParameterType.Execute_MapScript,
                        ActionParameterType.Execute_MapAction_Id,
                        ActionParameterType.Execute_MapCommand_Id,
                        ActionParameterType.Execute_MapAction_Title
                    };
                case ActionCommandType.ImportData:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Title,
                        ActionParameterType.SupportJob_Parameter,
                        ActionParameterType.SupportJob_Asynchronously,
                        ActionParameterType.SupportJob_ImportOutput,
                        ActionParameterType.SupportJob_DataFilter,
                        ActionParameterType.SupportJob_Native,
                        ActionParameterType.SupportJob_Source,
                        ActionParameterType.SupportJob_LogFile,
                        ActionParameterType.SupportJob_FiOldFormat,
                        ActionParameterType.SupportJob_FiLoOldFormat,
                        ActionParameterType.SupportJob_FiHiOldFormat,
                        ActionParameterType.SupportJob_FiWosSubExtraction,
                        ActionParameterType.SupportJob_FiXmlExtraction,
                        ActionParameterType.SupportJob_DataLanguages,
                        ActionParameterType.SupportJob_DescriptionLanguages,
                        ActionParameterType.SupportJob_ClassificationLanguages
                    };
                case ActionCommandType.ExportData:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Title,
                        ActionParameterType.SupportJob_Parameter,
                        ActionParameterType.Items,
                        ActionParameterType.ExportData_Format,
                        ActionParameterType.ExportData_Languages,
                        ActionParameterType.ExportData_FileName
                    };
                case ActionCommandType.DeleteValue:
                case ActionCommandType.DeleteValueMulti:
                case ActionCommandType.DeleteItem:
                case ActionCommandType.DeleteChildItems:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.DeleteValue_Feature,
                        ActionParameterType.DeleteValue_Language
                    };
                case ActionCommandType.Analysis:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Analysis_Id,
                        ActionParameterType.Analysis_Title,
                        ActionParameterType.Analysis_Type,
                        ActionParameterType.Analysis_Method,
                        ActionParameterType.Analysis_From,
                        ActionParameterType.Analysis_To
                    };
                case ActionCommandType.GetParentNodes:
                case ActionCommandType.GetItemIds:
                case ActionCommandType.GetRelatedItems:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.Publish:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.Publish_ReportName,
                        ActionParameterType.Publish_Format,
                        ActionParameterType.Publish_TemplateFileName,
                        ActionParameterType.Title,
                        ActionParameterType.Publish_FilePlacement,
                        ActionParameterType.Publish_AddAttachment,
                        ActionParameterType.Publish_AttachmentItemId,
                        ActionParameterType.Publish_VariantFilter,
                        ActionParameterType.Language
                    };
                case ActionCommandType.GetValue:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.Feature,
                        ActionParameterType.GetValue_ValueType,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.GetItem:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.Id,
                        ActionParameterType.GetItem_Features,
                        ActionParameterType.Language,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.GetParents:
                case ActionCommandType.GetBrand:
                case ActionCommandType.GetItemName:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.Id,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.GetItemText:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.Id,
                        ActionParameterType.Language,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.SendEmail:
                    {
                        return new List<ActionParameterType>()
                        {
                            ActionParameterType.SendMail_Smtp,
                            ActionParameterType.SendMail_To,
                            ActionParameterType.SendMail_Subject,
                            ActionParameterType.SendMail_Body,
                            ActionParameterType.SendMail_Cc,
                            ActionParameterType.SendMail_Bcc
                        };
                    }
                case ActionCommandType.Filter:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.Title,
                        ActionParameterType.Filter_XML,
                        ActionParameterType.Filter_Language
                    };
                case ActionCommandType.Lookup:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.Feature,
                        ActionParameterType.Lookup_Key,
                        ActionParameterType.Lookup_Default,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.WriteFile:
                    return new List<ActionParameterType>()
                    {
                        ActionParameterType.WriteFile_Id,
                        ActionParameterType.WriteFile_File,
                        ActionParameterType.WriteFile_Par
                    };
                case ActionCommandType.SupportJob:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.SupportJob_Type
                    };
                case ActionCommandType.StartAction:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Title,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.GetImage:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Id,
                        ActionParameterType.GetImage_Format,
                        ActionParameterType.Result_Variable,
                        ActionParameterType.Result_Append
                    };
                case ActionCommandType.SelectFromTable:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.SelectFromTable_Table,
                        ActionParameterType.Columns,
                        ActionParameterType.SelectFromTable_Where,
                        ActionParameterType.SelectFromTable_JoinTable,
                        ActionParameterType.SelectFromTable_JoinMode,
                        ActionParameterType.SelectFromTable_JoinType,
                        ActionParameterType.SelectFromTable_LeftKey,
                        ActionParameterType.SelectFromTable_RightKey,
                        ActionParameterType.SelectFromTable_OrderBy
                    };
                case ActionCommandType.AiGenerateText:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Id,
                        ActionParameterType.Language,
                        ActionParameterType.Ai_Prompt,
                        ActionParameterType.Ai_Result
                    };
                case ActionCommandType.AiGenerateFeatureText:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Ai_Template,
                        ActionParameterType.Id,
                        ActionParameterType.Feature,
                        ActionParameterType.Ai_Prompt,
                        ActionParameterType.Ai_Result
                    };
                case ActionCommandType.AiTranslate:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Ai_Source,
                        ActionParameterType.Ai_TargetLanguages,
                        ActionParameterType.Columns,
                        ActionParameterType.Language,
                        ActionParameterType.Ai_Result
                    };
                case ActionCommandType.AiDescribeImage:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Id,
                        ActionParameterType.Ai_Prompt,
                        ActionParameterType.Language,
                        ActionParameterType.Ai_Result
                    };
                case ActionCommandType.AiSummarize:
                case ActionCommandType.AiClassify:
                    return new List<ActionParameterType>
                    {
                        ActionParameterType.Ai_Result
                    };
                // These command types take no parameters; because validate rejects an empty list,
                // any parameter given to one of them fails instead of passing.
                case ActionCommandType.Reset:
                case ActionCommandType.ResetVariables:
                case ActionCommandType.ResetTags:
                case ActionCommandType.Stop:
                case ActionCommandType.Continue:
                case ActionCommandType.Comment:
                case ActionCommandType.Else:
                case ActionCommandType.Return:
                case ActionCommandType.Commit:
                case ActionCommandType.EndIf:
                    return new List<ActionParameterType>();
                // Any ActionCommandType without a case here, including a new enum member, throws
                // with localized text.
                default:
                    throw new ActionsCommandIsNotDefinedException(LOC.TEXT(LOC.ID.ACT_TYPE_SWITCH_NOT_DEFINED));
            }
        }

        /// <summary>
        /// Builds an ActionParameter from a stored row and validates it, throwing
        /// ActionsArgumentException when the parameter type does not fit the command type. Id and
        /// CommandId come from the row's ItemID and ParentID, while Order, Parameter and
        /// CommandType come from the caller, so the row's ActionMapTo value is not read here.
        /// </summary>
        internal static ActionParameter create(PRow row, int order, ActionParameterType parameter, ActionCommandType commandType)
        {
            ArgumentValidation.ThrowIfNull(row, nameof(row));
            // Missing values become null through the ?. operator, and a missing ActionIgnore
            // becomes false, which matches updatePTable deleting that value instead of storing
            // false.
            ActionParameter actionParameter = new ActionParameter
            {
                Id = row.ItemID,
                CommandId = row.ParentID,
                Value = row.GetValue(row.Table.Columns["ActionMapFrom"])?.AsValueSingle.String,
                ExecuteScript = row.GetValue(row.Table.Columns["ActionMapScript"])?.AsValueSingle.Text,
                Note = row.GetValue(row.Table.Columns["ActionMapNote"])?.AsValueSingle.Text,
                Ignore = row.GetValue(row.Table.Columns["ActionIgnore"])?.AsValueSingle.Boolean ?? false,
                Order = order,
                Parameter = parameter,
                CommandType = commandType
            };
            // Every parameter returned by create has passed validate, and that includes the ones
            // Insert and Update return.
            validate(actionParameter);
            return actionParameter;
        }

        /// <summary>
        /// Copies a parameter's fields into its row in pTable, using the existing row when Id is
        /// set and otherwise adding a new row whose parent is the command; saveParameter then
        /// writes the table.
        /// </summary>
        private static void updatePTable(ActionParameter actionParameter, ISesInfo sesInfo, PTable pTable)
        {
            ArgumentValidation.ThrowIfNull(actionParameter, nameof(actionParameter));
            ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
            ArgumentValidation.ThrowIfNull(pTable, nameof(pTable));

            // BeginUpdate and EndUpdate enclose only finding or adding the row; the value changes
            // below come after EndUpdate.
            pTable.BeginUpdate();

            IFeature from = pTable.Columns["ActionMapFrom"];
            IFeature to = pTable.Columns["ActionMapTo"];
            IFeature ignore = pTable.Columns["ActionIgnore"];


            // With an Id, First throws InvalidOperationException if the query did not return that
            // row; without one, a new row is added with CommandId as parent and the session's user
            // id.
            PRow row = actionParameter.Id.HasValue
                ? pTable.Rows.First(r => r.ItemID == actionParameter.Id)
                : pTable.AddNewRow(-1, actionParameter.CommandId, null, default(SupplierItemStatus), null, from, null, default(ItemBrand), 0, sesInfo.CommonUserInfo.UserId, sesInfo.CommonUserInfo.UserId);

            pTable.EndUpdate();

            // Each string goes through updateString, so a null or empty value removes the feature
            // from the row instead of storing an empty string.
            updateString(actionParameter.Value, from, row);
            // ActionMapTo holds the parameter type as "@" plus the enum member name; for example,
            // ActionParameterType.Timer_Milliseconds is stored as "@Timer_Milliseconds".
            updateString($"@{actionParameter.Parameter}", to, row);
            updateString(actionParameter.Note, pTable.Columns["ActionMapNote"], row);
            updateString(actionParameter.ExecuteScript, pTable.Columns["ActionMapScript"], row);

            // Only true is stored and false deletes the value; create reads a missing value as
            // false, so both states come back unchanged.
            if (actionParameter.Ignore) row.SetValue(new ValueSingle(ignore, actionParameter.Ignore));
            else row.DeleteValue(ignore);
        }

        /// <summary>
        /// Sets or clears one string feature. For example, a Note of "" or null deletes
        /// ActionMapNote, so after a save it is not kept as an empty string.
        /// </summary>
        private static void updateString(string stringValue, IFeature feature, PRow row)
        {
            if (string.IsNullOrEmpty(stringValue)) row.DeleteValue(feature);
            else
            {
                row.SetValue(new ValueSingle(feature, stringValue));
            }
        }

        /// <summary>
        /// Throws ActionsArgumentException when the command type accepts no parameters at all, or
        /// when its list lacks this parameter type; an undefined command type has already thrown
        /// inside GetValidParameters. Example: Timer_Milliseconds passes for CommandType Timer but
        /// fails for ClearData.
        /// </summary>
        private static void validate(ActionParameter actionParameter)
        {
            List<ActionParameterType> validParameters = GetValidParameters(actionParameter.CommandType);
            if (!validParameters.Any())
            {
                throw new ActionsArgumentException(LOC.TEXT(LOC.ID.ACT_NO_VALID_PARAMETERS_FOR_COMMAND_TYPE, actionParameter.CommandType));
            }

            if (!validParameters.Contains(actionParameter.Parameter))
            {
                throw new ActionsArgumentException(LOC.TEXT(LOC.ID.ACT_NOT_A_VALID_PARAMETER_FOR_COMMAND_TYPE, actionParameter.Parameter, actionParameter.CommandType));
            }
        }

        /// <summary>
        /// Writes pTable, finds the saved parameter row, records its sort position and returns it
        /// rebuilt through create, or returns null if that row is not in pTable after the write.
        /// </summary>
        private ActionParameter saveParameter(ActionParameter parameter, ISesInfo sesInfo, PTable pTable, int actionId, IDbTransaction transaction)
        {
            // The ItemIdMap reports the ids given to added rows; the query statistics are thrown
            // away.
            sesInfo.DAL.Table.Update(pTable, out ItemIdMap itemIdMap, out TableQueryStats _, transaction);

            // An existing parameter keeps its Id; a new one takes the first resolved id, and since
            // updatePTable adds at most one row, the parameter's own, that id belongs to it.
            int parameterId = parameter.Id.HasValue
                ? parameter.Id.Value
                : itemIdMap.GetFirstResolvedId();

            var savedRow = pTable.Rows.FirstOrDefault(r => r.ItemID == parameterId);
            if (savedRow is null) return null;

            // Places the row at parameter.Order in the list keyed by the Actions feature id and
            // actionId, and InsertOrUpdateItemOrder also receives the row's ParentID, the command
            // id.
            var listSorting = new ListSorting(pTable.Columns["Actions"].ID, actionId, savedRow.ItemID, parameter.Order);
            sesInfo.DAL.ListSorting.InsertOrUpdateItemOrder(listSorting, savedRow.ParentID, transaction);
            // create validates again here, after the table and sort order have been written; if it
            // throws, the exception reaches Insert or Update, which roll back only a connection
            // they opened themselves.
            return create(savedRow, parameter.Order, parameter.Parameter, parameter.CommandType);
        }
    }
}
