using Renraro.ImporterStandardItems;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ClientAPI.Models.StandardItemsImport
{
	/// <summary>
	/// Warning from applying import mappings
	/// </summary>
	public class ApiApplyImportMappingWarning
	{
		/// <summary>
		/// Warning type
		/// </summary>
		public ApplyImportMappingWarningKind WarningKind { get; set; }

		/// <summary>
		/// Warning message
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Adjusted mapping (or new if added)
		/// </summary>
		public ApiImportMapping ImportMapping { get; set; }

		/// <summary>
		/// Intended for deserialization 
		/// </summary>		
		public ApiApplyImportMappingWarning()
		{
		}

		/// <summary>
		/// Creates an instance
		/// </summary>
		/// <param name="applyImportMappingWarning"></param>
		public ApiApplyImportMappingWarning( ApplyImportMappingWarning applyImportMappingWarning )
		{
			// Every field is taken from the model warning, so a null warning throws here.
			WarningKind = applyImportMappingWarning.WarningKind;
			Message = applyImportMappingWarning.Message;
			// The mapping is always wrapped in a new object, so a warning without a mapping throws
			// inside the ApiImportMapping constructor instead of leaving the property null.
			ImportMapping = new ApiImportMapping( applyImportMappingWarning.ImportMapping );
		}
	}
}
