using System;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Defines a very simple, immutable parameters object that defines where in a database an import value should be written (based on the supplied <paramref name="featureName"/> name), which Excel header (column in a spreadsheet) the value comes from (based on the supplied <paramref name="excelHeader"/>>, as well as which language to write the value in (if any <paramref name="language"/> is given).
	/// </summary>
	public class ImportMapping : ICloneable
	{
		/// <summary>
		/// Excel header name that will be converted into values of this mapping.
		/// </summary>
		public string ExcelHeader { get; }
		/// <summary>
		/// Name or id of a feature that should receive the import values of this mapping.
		/// </summary>
		public string FeatureNameOrId { get; set; }
		/// <summary>
		/// Specifies the (culture) language in which the values of this mapping should be imported.
		/// </summary>
		public string Language { get; set; }
		/// <summary>
		/// Specifies if the value should be converted to the feature by value or id
		/// </summary>
		public ByValueOrItemId ByValueOrItemId { get; set;}
		/// <summary>
		/// Specifies if the mapping should be imported, or rather filtered out, as only mappings where DoImport flag is yes should be imported.
		/// </summary>
		public bool DoImport { get; set; }

		/// <summary>
		/// Constructs a new <see cref="ImportMapping"/> object.
		/// </summary>
		/// <param name="excelHeader">Very first row cell value of the Excel sheet. This is typically the name of the data-column in the Excel sheet that contains the values that should be imported into the provided <paramref name="featureName"/>.</param>
		/// <param name="featureName">An exact feature Name or Id - <see cref="Feature.Name"/> or <c>Feature.VisibleId</c> - in the data model that the <paramref name="excelHeader"/> and thereby values should be imported into.</param>
		/// <param name="language">Specifies in which language to import the value. If NULL or empty string is given, then the value is assumed to be non-localized.</param>
		/// <param name="byValueOrItemId">Defines if the import value should use its value name or its id name, used when converting to item- link, property reference, etc</param>
		/// <param name="doImport">Defines if the mapping should be imported (saved in the database). If NULL or not provided, the flag default to true.</param>
		public ImportMapping(string excelHeader, string featureName, string language = null, ByValueOrItemId? byValueOrItemId = null, bool? doImport = null)
		{
			// Null inputs are stored as "", so the string properties are never null after
			// construction and the case-insensitive hashes in ImportMappingEqualityComparer never
			// see a null.
			ExcelHeader = excelHeader ?? "";
			FeatureNameOrId = featureName ?? "";
			// Null and "" are both stored as "", so HasLanguage is false for both.
			Language = language ?? "";
			// With no value given, mapping defaults to by value, and DoImport defaults to true.
			ByValueOrItemId = byValueOrItemId ?? ByValueOrItemId.ByValue;
			DoImport = doImport ?? true;
		}

		/// <summary>
		/// Convenience property for seeing if this mapping is for a localized feature.
		/// </summary>
		public bool HasLanguage { get { return !string.IsNullOrEmpty(Language); } }

		/// <summary>
		/// Convenience property for seeing if this mapping will import values by the values of the items in the feature, or if it will import values by the item-IDs the values relate to.
		/// </summary>
		public bool IsByValue { get { return ByValueOrItemId == ByValueOrItemId.ByValue; } }
		/// <summary>
		/// Convenience property for seeing if this mapping will import values by the IDs of the items in the feature, or if it will import values by the item-value the IDs relate to.
		/// </summary>
		public bool IsByItemId { get { return ByValueOrItemId == ByValueOrItemId.ByItemId; } }
		/// <summary>
		/// Returns a string that represents the current object, e.g. 'Header => Value (Do Import)', 'Header => Value_da.id (Do not import)'.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// The language part adds null when empty, and string concatenation treats null as "",
			// so e.g. "Header => Value (Do Import)".
			return ExcelHeader + " => " + FeatureNameOrId + // e.g. 'Header => Value'...
				(!string.IsNullOrEmpty(Language) ? "_" + Language : null) + // ... e.g. 'Header => Value_da'...
				(ByValueOrItemId == ByValueOrItemId.ByItemId ? ".id" : "") +  // ... e.g. 'Header => Value_da.id'...
				" (" + (DoImport ? "Do Import" : "Do not import") + ")"; // ... 'Header => Value_da (Do Import or Do not import)'
		}

		/// <summary>
		/// For display, converts this import mapping into a string.
		/// </summary>
		/// <param name="mappingNo">Optional number suffix to the display, e.g. "Header (1)"</param>
		/// <returns>Display version of this mapping instance, e.g. 'Header', 'Header (1)'.</returns>
		public string ToDisplay(int? mappingNo = null)
		{
			// An empty header shows as "<No Header>"; e.g. header "Price" with number 2 gives
			// "Price (2)".
			return (!string.IsNullOrEmpty(ExcelHeader) ? ExcelHeader : "<No Header>") + (mappingNo.HasValue ? string.Format(" ({0})", mappingNo) : "");
		}

		/// <summary>
		/// Will make a copy of this import mapping instance.
		/// </summary>
		public object Clone()
		{
			// All five values go back through the constructor, so the copy is independent but the
			// strings are the same instances, which is harmless for immutable strings.
			return new ImportMapping(ExcelHeader, FeatureNameOrId, Language, ByValueOrItemId, DoImport);
		}
		/// <summary>
		/// Will make a copy of this import mapping instance.
		/// </summary>
		public ImportMapping CloneAsImportMapping()
		{
			// Clone always builds an ImportMapping, so this cast never yields null.
			return Clone() as ImportMapping;
		}

		/// <summary>
		/// This returns a very detailed view of this import mapping.
		/// </summary>
		public string ToDebugDisplay()
		{
			return String.Format("ExcelHeader: '{0}' => FeatureNameOrId: '{1}', Language: '{2}', ByValueOrItemId: {3}, DoImport: {4}", ExcelHeader, FeatureNameOrId, Language, ByValueOrItemId, DoImport);
		}

		/// <summary>
		/// Clone this import mapping instance, but while cloning, change the <see cref="Language"/> to be empty.
		/// </summary>
		public ImportMapping CloneClearingLanguage()
		{
			// Unlike the other clone variants, this keeps DoImport as it was and only clears
			// Language.
			return new ImportMapping(ExcelHeader, FeatureNameOrId, "", ByValueOrItemId, DoImport);
		}
		/// <summary>
		/// Clone this import mapping instance, but while cloning, change the <see cref="DoImport"/> flag to be false.
		/// </summary>
		public ImportMapping CloneClearingDoImport()
		{
			return new ImportMapping(ExcelHeader, FeatureNameOrId, Language, ByValueOrItemId, false);
		}
		/// <summary>
		/// Clone this import mapping instance, but while cloning, change the <see cref="ExcelHeader"/> to the new value and the <see cref="DoImport"/> flag to be false.
		/// </summary>
		/// <param name="newExcelHeader">The new <see cref="ExcelHeader"/> to assign to the cloned import mapping.</param>
		public ImportMapping CloneReplacingExcelHeader(string newExcelHeader)
		{
			// DoImport is reset to false along with the new header, so a renamed mapping must be
			// enabled again before it imports.
			return new ImportMapping(newExcelHeader, FeatureNameOrId, Language, ByValueOrItemId, false);
		}
	}
}
