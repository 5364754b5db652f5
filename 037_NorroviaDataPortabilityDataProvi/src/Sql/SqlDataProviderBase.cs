/*
 * Turns rows of one SQL table into DataItem objects for a per-user export. A caller names a table,
 * optional columns, a lookup column and a value. GetTableRecords builds a SELECT with
 * bracket-quoted names and streams the matching rows from one open reader, and GetData copies each
 * row into a case-insensitive dictionary before the reader advances. ConvertToDataItem copies that
 * dictionary into a DataItem, labelling it with key column values if asked. The schema helpers
 * check entered table and column names against the database and fill the dropdown options.
 */
using Norrovia.Data;
using Norrovia.Security.UserManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Norrovia.DataPortability.DataProviders.Sql
{
	/// <summary>
	/// Base class for SQL data providers for retrieving records.
	/// </summary>
	public abstract class SqlDataProviderBase : DataProvider
	{
		/// <summary>
		/// Builds an item with no identifier, for rows whose key columns are not known.
		/// </summary>
		internal DataItem ConvertToDataItem(IDictionary<string, object> record)
		{
			var dataItem = new DataItem();

			SetValues(dataItem.Properties, record);

			return dataItem;
		}

		internal DataItem ConvertToDataItem(IDictionary<string, object> record, params string[] keyColumnNames)
		{
			var dataItem = new DataItem(GetIdentifier(record, keyColumnNames));

			SetValues(dataItem.Properties, record);

			return dataItem;
		}

		/// <summary>
		/// Joins the key column values with '|' in the order given: OrderId=12 gives "12", and keys
		/// A=7, B=3 give "7|3". A database null becomes an empty fragment through Convert.ToString.
		/// </summary>
		private string GetIdentifier(IDictionary<string, object> record, string[] keyColumnNames)
		{
			var identifierFragments = new List<string>();

			foreach (var keyColumnName in keyColumnNames)
			{
				// The lookup ignores case on records from ConvertToDictionary; a key column
				// missing from the record makes the indexer throw.
				var identifierFragment = Convert.ToString(record[keyColumnName]);

				identifierFragments.Add(identifierFragment);
			}

			return string.Join("|", identifierFragments);
		}

		internal string GetColumnNameFromValue(string tableName, string value)
		{
			return GetColumnNamesFromValue(tableName, value).FirstOrDefault();
		}

		internal ICollection<string> GetColumnNamesFromValue(string tableName, string value)
		{
			// Ignores case, so 'id' matches a schema column 'Id' and repeats that differ only in
			// case collapse to one name.
			var columnNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			// Table name and value must be known.
			if (!string.IsNullOrWhiteSpace(tableName) && !string.IsNullOrWhiteSpace(value))
			{
				// Reads the table's columns from the database again on each call.
				var schemaColumnNames = new HashSet<string>(SqlSchemaHelper.GetColumns(tableName), StringComparer.OrdinalIgnoreCase);
				// Value might contain one or more columns names separated by delimiter.
				var columnNamesFromValue = value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

				// Check if the column is a part of the given table's schema.
				foreach (var columnNameFromValue in columnNamesFromValue)
				{
					// For schema {Id, Name}, the value 'Name, id,Bogus' keeps Name and id, in the
					// casing typed; an empty result later makes the query select every column.
					if (schemaColumnNames.Contains(columnNameFromValue))
					{
						columnNames.Add(columnNameFromValue);
					}
				}
			}

			return columnNames;
		}

		/// <summary>
		/// Runs a command built by the caller; nothing executes until the result is enumerated.
		/// </summary>
		internal IEnumerable<Dictionary<string, object>> GetData(CommandBuilder commandBuilder)
		{
			var tableRecords = GetTableRecords(commandBuilder);

			if (tableRecords != null)
			{
				foreach (var tableRecord in tableRecords)
				{
					var record = ConvertToDictionary(tableRecord);

					yield return record;
				}
			}
		}

		/// <summary>
		/// Yields nothing, without querying, when GetTableRecords rejects its inputs by returning
		/// null.
		/// </summary>
		internal IEnumerable<Dictionary<string, object>> GetData<T>(string tableName, IEnumerable<string> tableColumnNames, string tableLookupColumnName, T tableLookupValue)
		{
			var tableRecords = GetTableRecords(tableName, tableColumnNames, tableLookupColumnName, tableLookupValue);

			if (tableRecords != null)
			{
				foreach (var tableRecord in tableRecords)
				{
					var record = ConvertToDictionary(tableRecord);

					yield return record;
				}
			}
		}

		/// <summary>
		/// Reads only the key and value columns and maps the key column's text to the value
		/// column's object.
		/// </summary>
		internal Dictionary<string, object> GetKeyValueData<T>(string tableName, string tableKeyColumnName, string tableValueColumnName, string tableLookupColumnName, T tableLookupValue)
		{
			var valueByLookupKey = new Dictionary<string, object>();

			var tableColumnNames = new string[] { tableKeyColumnName, tableValueColumnName };
			var tableRecords = GetTableRecords(tableName, tableColumnNames, tableLookupColumnName, tableLookupValue);

			if (tableRecords != null)
			{
				foreach (var tableRecord in tableRecords)
				{
					// Both values are read from the current row before the loop advances the
					// shared reader.
					valueByLookupKey.Add(Convert.ToString(tableRecord[tableKeyColumnName]), tableRecord[tableValueColumnName]);
				}
			}

			return valueByLookupKey;
		}

		/// <summary>
		/// A blank table name gives an empty set; each column name is both key and label.
		/// </summary>
		internal Hashtable GetTableColumnOptions(string tableName)
		{
			var columnOptions = new Hashtable();

			if (!string.IsNullOrWhiteSpace(tableName))
			{
				foreach (var columnName in SqlSchemaHelper.GetColumns(tableName))
				{
					columnOptions.Add(columnName, columnName);
				}
			}

			return columnOptions;
		}

		/// <summary>
		/// Lists only columns whose type is assignable to T, as used with int for the user ID
		/// column dropdown.
		/// </summary>
		internal Hashtable GetTableColumnOptions<T>(string tableName)
		{
			var columnOptions = new Hashtable();

			if (!string.IsNullOrWhiteSpace(tableName))
			{
				foreach (var columnName in SqlSchemaHelper.GetColumns<T>(tableName))
				{
					columnOptions.Add(columnName, columnName);
				}
			}

			return columnOptions;
		}

		/// <summary>
		/// Returns the name in the casing entered when a table by that name exists, ignoring case;
		/// otherwise null, which makes GetTableRecords return no records.
		/// </summary>
		internal string GetTableNameFromValue(string value)
		{
			string tableName = null;

			// Value contains a string.
			if (!string.IsNullOrWhiteSpace(value))
			{
				var tableNameFromValue = value;
				var tableNames = new HashSet<string>(SqlSchemaHelper.GetTables(), StringComparer.OrdinalIgnoreCase);

				// Table name exists in the database.
				if (tableNames.Contains(tableNameFromValue))
				{
					tableName = tableNameFromValue;
				}
			}

			return tableName;
		}

		internal Hashtable GetTableOptions()
		{
			Hashtable tableOptions = new Hashtable();

			foreach (var tableName in SqlSchemaHelper.GetTables())
			{
				tableOptions.Add(tableName, tableName);
			}

			return tableOptions;
		}

		private Dictionary<string, object> ConvertToDictionary(IDataRecord record)
		{
			// The comparer lets providers read key columns in any casing; two result columns whose
			// names differ only by case make SetValues throw.
			var dictionary = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

			SetValues(dictionary, record);

			return dictionary;
		}

		/// <summary>
		/// Returns null instead of querying when the table, lookup column or lookup value is
		/// missing; for an int lookup such as a user ID, 0 counts as missing, being default(int).
		/// </summary>
		private IEnumerable<IDataRecord> GetTableRecords<T>(string tableName, IEnumerable<string> tableColumnNames, string tableLookupColumnName, T tableLookupValue)
		{
			// Table name must be known.
			if (string.IsNullOrWhiteSpace(tableName))
			{
				return null;
			}

			// Lookup column name must be known.
			if(string.IsNullOrWhiteSpace(tableLookupColumnName))
			{
				return null;
			}

			// Lookup value must be known.
			if (tableLookupValue == null || tableLookupValue.Equals(default(T)))
			{
				return null;
			}

			// Create SELECT command.
			var commandBuilder = new CommandBuilder();
			commandBuilder.Add("SELECT");

			// With no names this builds, for example, SELECT * FROM [EcomOrders] WHERE
			// [OrderCustomerAccessUserId] = {0}.
			if (!tableColumnNames.Any())
			{
				commandBuilder.Add("*");
			}
			else
			{
				commandBuilder.Add(string.Join(",", tableColumnNames.Select(QuoteName)));
			}

			commandBuilder.Add("FROM " + QuoteName(tableName));
			// Names go in as bracket-quoted text, while the lookup value is handed to
			// CommandBuilder as the argument for the {0} placeholder.
			commandBuilder.Add("WHERE " + QuoteName(tableLookupColumnName) + " = {0}", tableLookupValue);

			// Get records from the database.
			return GetTableRecords(commandBuilder);
		}

		/// <summary>
		/// Doubles each closing bracket so the name stays one identifier: 'a]b' becomes '[a]]b]'.
		/// </summary>
		private static string QuoteName(string name)
		{
			return "[" + name.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// The same reader object is yielded for each row, moved on by each Read, so callers must
		/// copy a row before requesting the next; the using block disposes the reader when
		/// enumeration ends or is abandoned.
		/// </summary>
		private IEnumerable<IDataRecord> GetTableRecords(CommandBuilder commandBuilder)
		{
			// Get data from the database.
			using (var reader = Database.CreateDataReader(commandBuilder))
			{
				while (reader.Read())
				{
					yield return reader;
				}
			}
		}

		/// <summary>
		/// Copies fields by ordinal, keeping database nulls as DBNull; Add throws when a field name
		/// is already present.
		/// </summary>
		private void SetValues(IDictionary<string, object> to, IDataRecord from)
		{
			for (int fieldOrdinal = 0; fieldOrdinal < from.FieldCount; fieldOrdinal++)
			{
				string fieldName = from.GetName(fieldOrdinal);
				object fieldValue = from.GetValue(fieldOrdinal);

				to.Add(fieldName, fieldValue);
			}
		}

		/// <summary>
		/// Copies each entry of a converted row into a DataItem's properties.
		/// </summary>
		private void SetValues(IDictionary<string, object> to, IDictionary<string, object> from)
		{
			foreach (var fieldName in from.Keys)
			{
				to.Add(fieldName, from[fieldName]);
			}
		}
	}
}
