using Norrovia.Data;
using Norrovia.DataPortability.DataProviders.Sql;
using Norrovia.Security.UserManagement;
using System.Collections.Generic;

namespace Norrovia.DataPortability.DataProviders.UserManagement
{
	/// <summary>
	/// SQL data provider for retrieving user external login records.
	/// </summary>
	public sealed class UserExternalLoginDataProvider : SqlDataProviderBase
	{
		/// <summary>
		/// Provides implementation for retrieving data about the given user.
		/// </summary>
		/// <param name="user">The user.</param>
		public override IEnumerable<DataItem> GetDataByUser(User user)
		{
			var dataItems = new List<DataItem>();

			// "Id" must match a selected column; record keys are compared case-insensitively.
			string tableKeyColumnName = "Id";

			var commandBuilder = new CommandBuilder();
			// The CommandBuilder fills {0} with user.ID as a value rather than as SQL text. This
			// path skips the base class's default-value check, so an ID of 0 still runs the query.
			commandBuilder.Add("SELECT [Id], [ProviderUserName], [ProviderKey], [ProviderName], [ProviderType] FROM [AccessUserExternalLogin] JOIN [ExternalLoginProvider] ON [AccessUserExternalLogin].[ProviderID] = [ExternalLoginProvider].[ProviderID] WHERE [UserId] = {0}", user.ID);

			// Records are produced as the loop reads them, so the query runs inside the loop
			// below.
			var records = GetData(commandBuilder);

			foreach (var record in records)
			{
				var dataItem = ConvertToDataItem(record, tableKeyColumnName);

				dataItems.Add(dataItem);
			}

			return dataItems;
		}
	}
}
