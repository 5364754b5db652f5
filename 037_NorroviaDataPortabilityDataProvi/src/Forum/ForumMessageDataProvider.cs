using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.Forum
{
	/// <summary>
	/// SQL data provider for retrieving forum message records.
	/// </summary>
	public sealed class ForumMessageDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			string tableName = "ForumMessage";
			// Only these columns are exported. The key column must stay in the list for
			// ConvertToDataItem.
			string[] tableColumnNames = new string[] { "ForumMessageId", "ForumMessageName", "ForumMessageBody", "ForumMessageCreated", "ForumMessageAuthor", "ForumMessageAuthorEmail", "ForumMessageNotifyAuthor", "ForumMessageIsSticky", "ForumMessageIsAnswer", "ForumMessageAnswerVotes", "ForumMessageIsActive" };
			// Messages are matched by author ID, not by the author name or email columns.
			string tableLookupColumnName = "ForumMessageAuthorId";
			string tableKeyColumnName = "ForumMessageId";

			// An ID of 0 returns no messages.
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
