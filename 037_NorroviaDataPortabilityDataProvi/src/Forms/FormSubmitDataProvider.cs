/*
 * Loads the user's FormSubmit rows by FormSubmitUserId and identifies each by FormSubmitID. Each
 * submit then gets its FormSubmitData rows, folded into a field-name-to-value dictionary. Because
 * the submits are loaded first, one extra query runs per submit.
 */
using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.Forms
{
	/// <summary>
	/// SQL data provider for retrieving form submit records.
	/// </summary>
	public sealed class FormSubmitDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "FormSubmit";
			string[] tableColumnNames = new string[] { "FormSubmitID", "FormSubmitFormID", "FormSubmitDate", "FormSubmitIp", "FormSubmitPageId", "FormSubmitSessionId" };
			string tableLookupColumnName = "FormSubmitUserId";
			string tableKeyColumnName = "FormSubmitID";

			var records = GetData(tableName, tableColumnNames, tableLookupColumnName, user.ID);

			foreach (var record in records)
			{
				var dataItem = ConvertToDataItem(record, tableKeyColumnName);

				dataItems.Add(dataItem);
			}

			AddFormSubmitData(dataItems);

			return dataItems;
		}

		private void AddFormSubmitData(IList<DataItem> dataItems)
		{
			string tableName = "FormSubmitData";
			// Each FormSubmitData row is one field: this column becomes the dictionary key and the
			// value column becomes its value.
			string tableKeyColumnName = "FormSubmitDataFieldname";
			string tableValueColumnName = "FormSubmitDataValue";
			string tableLookupColumnName = "FormSubmitDataSubmitID";

			foreach (var dataItem in dataItems)
			{
				// For rows (Email, x) and (Name, y) this gives {Email: x, Name: y}; a field name
				// repeated within one submit makes Dictionary.Add throw. Unlike GetData, the query
				// runs at once.
				var formSubmitData = GetKeyValueData(tableName, tableKeyColumnName, tableValueColumnName, tableLookupColumnName, Convert.ToInt32(dataItem.Id));
				dataItem.Properties.Add(tableName, formSubmitData);
			}
		}
	}
}
