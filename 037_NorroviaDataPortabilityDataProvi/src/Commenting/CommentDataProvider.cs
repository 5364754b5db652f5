using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.Commenting
{
	/// <summary>
	/// SQL data provider for retrieving comment records.
	/// </summary>
	public sealed class CommentDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "Comment";
			// Only these columns are exported. CommentId must stay, because it supplies the
			// identifier.
			string[] tableColumnNames = new string[] { "CommentId", "CommentParentId", "CommentActive", "CommentEmail", "CommentIp", "CommentItemId", "CommentItemType", "CommentName", "CommentRating", "CommentText", "CommentWebsite" };
			// Comments are matched on the creator column, not on the name or email the commenter
			// entered.
			string tableLookupColumnName = "CommentCreatedBy";
			string tableKeyColumnName = "CommentId";

			// An ID of 0 returns no comments.
			var records = GetData(tableName, tableColumnNames, tableLookupColumnName, user.ID);

			foreach (var record in records)
			{
				var dataItem = ConvertToDataItem(record, tableKeyColumnName);

				dataItems.Add(dataItem);
			}

			return dataItems;
		}
	}
}
