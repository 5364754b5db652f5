/*
 * Base for action repositories: holds the session and a RenraroApi created only when first needed,
 * and loads action map rows with one XML query. getPTableByItemId fetches rows matching either of
 * two ids, so a command and one of its parameters can come back in one table, and DeleteActionItem
 * uses it to remove a single item.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Renraro.Api;
using Renraro.Lib.Exceptions;
using Pims;
using Pims.Api;
using Pims.Dal;

namespace Renraro.Actions.DataAccess
{
    public class ActionRepositoryBase
    {
        private readonly Lazy<IRenraroApiEx> _renraroApi;
        private ISesInfo _sesInfo;

        protected ActionRepositoryBase(ISesInfo sesInfo)
        {
            ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
            _sesInfo = sesInfo;
            // The API is built the first time Api is read, not in the constructor, so a repository
            // that never queries never creates one.
            _renraroApi = new Lazy<IRenraroApiEx>(() => new RenraroApi(SesInfo));
        }

        protected ISesInfo SesInfo => _sesInfo;


        protected IRenraroApiEx Api => _renraroApi.Value;

        public void DeleteActionItem(int itemId, IDbTransaction transaction = null)
        {
            var pTable = getPTableByItemId(itemId, -1, transaction); // We don't need the commandId
            var row = pTable.Rows.FirstOrDefault(r => r.ItemID == itemId);
            // An id that is not found leads to no delete and no write.
            if (row is not null)
            {
                row.Delete();
                SesInfo.DAL.Table.Update(pTable, transaction);  
            }
        }


        /// <summary>
        /// Builds a query that selects the action map features in the session's data language for
        /// items whose id is commandId or id, with -1 taking id's place when id is null; for
        /// example, commandId 12 and a null id give IN (12, -1).
        /// </summary>
        protected PTable getPTableByItemId(int? id, int commandId, IDbTransaction transaction)
        {
            XDocument query = new(
                new XElement("Query",
                    new XElement("Select",
                        new XAttribute("languages", SesInfo.CommonUserInfo.DataLanguage),
                        new XElement("Feature", new XAttribute("Id", "ActionMapFrom")),
                        new XElement("Feature", new XAttribute("Id", "ActionMapTo")),
                        new XElement("Feature", new XAttribute("Id", "ActionMapScript")),
                        new XElement("Feature", new XAttribute("Id", "ActionIgnore")),
                        new XElement("Feature", new XAttribute("Id", "ActionTitle")),
                        new XElement("Feature", new XAttribute("Id", "ActionMapAction")),
                        new XElement("Feature", new XAttribute("Id", "ActionMapCommand")),
                        new XElement("Feature", new XAttribute("Id", "Actions")),
                        new XElement("Feature", new XAttribute("Id", "ActionMapNote"))),
                    new XElement("From", new XAttribute("id", "ActionMapFrom")),
                    new XElement("Where",
                        new XElement("Clause",
                            new XAttribute("id", "id"),
                            new XAttribute("operator", "IN"),
                            new XElement("Value", commandId),
                            new XElement("Value", id is not null ? id.Value : -1)))));
            return Api.ExecuteQuery(query.ToString(), transaction: transaction);
        }
    }
}
