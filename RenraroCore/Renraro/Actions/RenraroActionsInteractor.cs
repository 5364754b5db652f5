using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Pims;
using Pims.Api.Queries;
using Renraro.Api;

namespace Renraro.Actions
{
    /// <summary>Gives the actions stored in the database to the part of the product that runs them.</summary>
    public class RenraroActionsInteractor
    {
        readonly IRenraroApiEx api;
        readonly Invoker invoker;

        public RenraroActionsInteractor(IRenraroApiEx api, Invoker invoker)
        {
            this.api = api;
            this.invoker = invoker;
        }

        /// <summary>The data source holding the items an action runs on (column ItemId).</summary>
        public const string InputItemIdsDataSourceName = "InputItemIds";

        /// <summary>
        /// Gives the action its input items: the given ids, else the items the query finds, as the
        /// data source InputItemIds; the user who ordered the run is kept with it.
        /// </summary>
        public static void AddItemIdInputToAction(List<int> inputItemIds, XDocument inputItemIdsFromQuery, string executingOrderedByUserId, ISesInfo sesInfo, PActions actions)
        {
            IEnumerable<int> itemIds = inputItemIds ?? Enumerable.Empty<int>();
            if (!itemIds.Any() && inputItemIdsFromQuery?.Root != null)
                itemIds = sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(inputItemIdsFromQuery)).Rows.Where(r => r.InFocus).Select(r => r.ItemID).ToList();

            var table = new DataTable(InputItemIdsDataSourceName);
            table.Columns.Add("ItemId", typeof(int));
            foreach (int itemId in itemIds.Distinct())
                table.Rows.Add(itemId);
            table.ExtendedProperties["ExecutingOrderedByUserId"] = executingOrderedByUserId;
            actions.DataSources[InputItemIdsDataSourceName] = table;
        }

        public PActions GetActionsForRenraro()
        {
            return new PActions(api.SesInfo.DAL.Actions, invoker);
        }
    }
}
