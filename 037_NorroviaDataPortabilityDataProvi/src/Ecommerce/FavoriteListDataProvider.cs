/*
 * Collects the rows of EcomCustomerFavoriteLists whose AccessUserId equals the user's ID and turns
 * each row into a DataItem identified by its Id column. A second pass then runs one query per item
 * to attach the matching EcomCustomerFavoriteProducts rows. The lists are gathered into a List
 * before that pass, because the pass needs every item and its Id.
 */
using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.Ecommerce
{
	/// <summary>
	/// SQL data provider for retrieving favorite list records.
	/// </summary>
	public sealed class FavoriteListDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "EcomCustomerFavoriteLists";
			string[] tableColumnNames = new string[] { "Id", "Name", "Description", "Type", "IsDefault", "IsPublished", "PublishedToDate", "PublishedId" };
			string tableLookupColumnName = "AccessUserId";
			string tableKeyColumnName = "Id";

			var records = GetData(tableName, tableColumnNames, tableLookupColumnName, user.ID);

			foreach (var record in records)
			{
				var dataItem = ConvertToDataItem(record, tableKeyColumnName);

				dataItems.Add(dataItem);
			}

			// Runs only after all lists are loaded; a user with no lists triggers no product
			// queries.
			AddFavoriteProductsData(dataItems);

			return dataItems;
		}

		private void AddFavoriteProductsData(IList<DataItem> dataItems)
		{
			string tableName = "EcomCustomerFavoriteProducts";
			string[] tableColumnNames = new string[] { "ProductId", "ProductLanguageId", "ProductVariantId", "Note", "ProductReferenceUrl", "Quantity", "SortOrder" };
			string tableLookupColumnName = "FavoriteListId";

			foreach (var dataItem in dataItems)
			{
				// Id holds the text of the list's Id column, so it is parsed back to int to match
				// FavoriteListId; text that is not an integer makes Convert.ToInt32 throw, and a
				// value of 0 makes GetData return no rows without querying.
				var records = GetData(tableName, tableColumnNames, tableLookupColumnName, Convert.ToInt32(dataItem.Id));
				// The stored value is the lazy sequence from GetData, so the product query runs
				// only when this property is enumerated, and again on each enumeration.
				dataItem.Properties.Add(tableName, records);
			}
		}
	}
}
