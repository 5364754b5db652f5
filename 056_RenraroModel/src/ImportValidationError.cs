/*
 * One problem found while validating an import: its type and message and, where known, the line,
 * column name and offending value; LineNumber is nullable, so an error need not point at a line.
 */
namespace Renraro.Model
{
	public class ImportValidationError
	{
		public ImportErrorType ErrorType;
		public string Message;
		public int? LineNumber;
		public string ColumnName;
		public string Value;
		public ImportValidationError()
		{

		}
		public ImportValidationError(ImportErrorType errorType, string message, int? lineNumber, string columnName, string value)
		{
			ErrorType = errorType;
			Message = message;
			LineNumber = lineNumber;
			ColumnName = columnName;
			Value = value;
		}
		public void Validate() { }
	}
}
