/*
 * Reads table and column metadata from the database through DatabaseSchema. Table names come from
 * the TABLE_NAME column of the table list. Column lookups open a connection, fetch one schema
 * table and take each row's ColumnName, optionally filtered by DataType, IsKey or IsIdentity.
 * Nothing is cached, so every public call queries the database again.
 */
using Norrovia.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace Norrovia.DataPortability.DataProviders.Sql
{
    internal class SqlSchemaHelper
    {
		public static ICollection<string> GetTables()
		{
			var tableNames = new HashSet<string>();

			var databaseSchema = new DatabaseSchema();
			var tables = databaseSchema.GetTables();

			// Iterate all tables.
			foreach (DataRow tableRow in tables.Rows)
			{
				// Get table name.
				string tableName = (string)tableRow["TABLE_NAME"];
				tableNames.Add(tableName);
			}

			return tableNames;
		}

		/// <summary>
		/// This set is case-sensitive, unlike the sets SqlDataProviderBase builds from it.
		/// </summary>
		private static ICollection<string> GetColumns(DataTable schemaTable)
		{
			var columnNames = new HashSet<string>();

			// Iterate rows.
			foreach (DataRow row in schemaTable.Rows)
			{
				// Get column name.
				string columnName = (string)row["ColumnName"];
				columnNames.Add(columnName);
			}

			return columnNames;
		}

		public static ICollection<string> GetColumns(string tableName)
		{
			var schemaTable = GetSchemaTable(tableName);

			return GetColumns(schemaTable);
		}

		/// <summary>
		/// The connection is disposed once the schema table is read, and the DataTable is used
		/// after that.
		/// </summary>
		private static DataTable GetSchemaTable(string tableName)
		{
			DataTable schemaTable = null;

			using (var connection = Database.CreateConnection())
			{
				var databaseSchema = new DatabaseSchema();

				schemaTable = databaseSchema.GetTableColumns(connection, tableName);
			}

			return schemaTable;
		}

		/// <summary>
		/// A null schema table gives an empty set.
		/// </summary>
		private static ICollection<string> GetColumns<T>(DataTable schemaTable)
		{
			var columnNames = new HashSet<string>();

			if (schemaTable != null)
			{
				// Iterate rows.
				foreach (DataRow row in schemaTable.Rows)
				{
					// Get data type.
					var dataType = (Type)row["DataType"];

					// Keeps a column when T can hold its type: with T = int, an Int32 column
					// qualifies and an Int64 or string column does not.
					if (typeof(T).IsAssignableFrom(dataType))
					{
						// Get column name.
						string columnName = (string)row["ColumnName"];
						columnNames.Add(columnName);
					}

				}
			}

			return columnNames;
		}

		public static ICollection<string> GetColumns<T>(string tableName)
		{
			var schemaTable = GetSchemaTable(tableName);

			return GetColumns<T>(schemaTable);
		}

		/// <summary>
		/// Keeps the columns whose IsKey flag is true.
		/// </summary>
		public static ICollection<string> GetKeyColumns(string tableName)
		{
			var schemaTable = GetSchemaTable(tableName);

			var columnNames = new HashSet<string>();

			// Iterate rows.
			foreach (DataRow row in schemaTable.Rows)
			{
				// Get is key flag.
				bool isKey = (bool)row["IsKey"];

				// Process key columns.
				if (isKey)
				{
					// Get column name.
					string columnName = (string)row["ColumnName"];
					columnNames.Add(columnName);
				}
			}

			return columnNames;
		}

		/// <summary>
		/// Keeps the columns whose IsIdentity flag is true.
		/// </summary>
		public static ICollection<string> GetIdentityColumns(string tableName)
		{
			var schemaTable = GetSchemaTable(tableName);

			var columnNames = new HashSet<string>();

			// Iterate rows.
			foreach (DataRow row in schemaTable.Rows)
			{
				// Get is identity flag.
				bool isIdentity = (bool)row["IsIdentity"];

				// Process identity columns.
				if (isIdentity)
				{
					// Get column name.
					string columnName = (string)row["ColumnName"];
					columnNames.Add(columnName);
				}
			}

			return columnNames;
		}
	}
}
