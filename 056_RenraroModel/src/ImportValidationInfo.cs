/*
 * Pairs an import validation status with its list of errors.
 */
using System.Collections.Generic;
namespace Renraro.Model
{
	public class ImportValidationInfo
	{
		public ImportValidationStatus ValidationStatus;
		public List<ImportValidationError> ValidationErrors = new List<ImportValidationError> {};
		public ImportValidationInfo() 
		{
		}
		/// <summary>
		/// The given list replaces the empty default by reference, so a null argument leaves
		/// ValidationErrors null.
		/// </summary>
		public ImportValidationInfo(ImportValidationStatus validationStatus, List<ImportValidationError> validationErrors)
		{
			ValidationStatus = validationStatus;
			ValidationErrors = validationErrors;
		}
		public void Validate() { }
	}
}
