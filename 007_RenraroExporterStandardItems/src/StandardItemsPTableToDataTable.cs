/*
 * Converts a PTable from the standard-items repository into a DataTable with one column per
 * feature and language and one row per in-focus item. ExportPTableToDataTable first sets the
 * per-export state (base feature, languages, hierarchy paths) and validates the table. Only then
 * are rows written, and the row-writing methods read that state. Hierarchical select values are
 * written as pipe-separated paths, looked up in a HierarchicalFeatureContainer that is filled by
 * one query per hierarchical base feature. Multi-values become semicolon-joined strings formatted
 * by the settings' converter, while single values keep their native objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Model;
using Renraro.CommonImportExport;
using Renraro.CommonStandardItemsImporterExporter;
using Renraro.ExporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Utils;
using ValidateKind = Renraro.Model.ImporterExporterCommon.ValidateKind;

namespace Renraro.ExporterStandardItems
{
	public class StandardItemsPTableToDataTable
	{
		private readonly ITable _tableDal;
		private readonly ICFeatures _features;
		private readonly ICommonTypesConverter _converter;
		
		/// <summary>
		/// Set by exportPTableToDataTable on each call; the methods below assume they are filled.
		/// </summary>
		private IFeatureBase         _baseFeature;
		private List<string>         _languages;
		private HierarchicalFeatureContainer _hierarchicalFeatureContainer;

		public StandardItemsPTableToDataTable(ISesInfo sesInfo, IExportStandardItemsSettings settings)
		{
			_tableDal = sesInfo.DAL.Table;
			_features = sesInfo.Cache.Features;
			_converter = new StandardItemsTypesConverter(settings.DateFormat, settings.NumberFormat);
		}

		public DataTable ExportPTableToDataTable(PTable pTable)
		{
			return exportPTableToDataTable(pTable);
		}

		private DataTable exportPTableToDataTable(PTable pTable)
		{
			// The base feature is the table's first base feature, or its first column when it has
			// none.
			_baseFeature = pTable.BaseFeatures.FirstOrDefault() ?? pTable.Columns.FirstOrDefault();
			if (_baseFeature == null)
			{
				// With neither, an empty table is returned without validation.
				return new DataTable();
			}
			// Language order matters, because the first language is treated as primary throughout
			// the export.
			_languages = pTable.Columns.Cultures.Languages.ToList();
			
			// Validation runs before the hierarchy queries, so a table from another repository or
			// with too many values is rejected before any database query is made.
			ValidatePTable.Validate(pTable);
			
			_hierarchicalFeatureContainer = getHierarchicalFeatureContainer(pTable);
			return doExportData(pTable);
		}
		
		private HierarchicalFeatureContainer getHierarchicalFeatureContainer(PTable pTable)
		{
			HierarchicalFeatureContainer hierarchicalFeatureContainer = new HierarchicalFeatureContainer(_features);
			
			string primaryLanguage = _languages.FirstOrDefault() ?? string.Empty;
			
			// Collects each distinct base feature behind columns with hierarchical select values,
			// so each value set is queried once.
			var selectableFeatures =
				pTable.Columns
					.Where(f => f.SelectValues && f.AllowHierarchy)
					.Select(f => f.BaseFeatureID)
					.Distinct()
					.Select(id => _features.GetByID(id))
					.ToList();

			foreach (ICFeature selectableFeature in selectableFeatures)
			{
				string featureName = selectableFeature.Name;
				ICFeature baseCFeature = selectableFeature;
				// Localizable value sets are queried in the primary language only; for the others,
				// null is passed as the language list.
				List<string> languages = selectableFeature.LocalizableValues ? new List<string>() { primaryLanguage } : null;
				
				XDocument qXDocument = CommonQueryUtil.GetAllSelectableValuesForFeatureLanguage(featureName, baseCFeature, languages);

				// Runs the built query through the table DAL, and the resulting rows become the
				// container's item index.
				IPTable pTableForFeature = _tableDal.ExecuteQuery(new PXmlQuery(qXDocument), SecurityHandling.Set, default, CancellationToken.None);
				hierarchicalFeatureContainer.AddAllSelectablePTableForFeature(selectableFeature, pTableForFeature, primaryLanguage);
			}

			return hierarchicalFeatureContainer;
		}
		
		private DataTable doExportData(PTable pTable)
		{
			DataTable dataTable = createDataTableWithColumns(pTable, out DataColumnContainer dataColumnContainer, out DataColumn parentPathColumn);
			
			exportRows(pTable, dataTable, dataColumnContainer, parentPathColumn);
			return dataTable;
		}

		private DataTable createDataTableWithColumns(PTable pTable, out DataColumnContainer dataColumnContainer, out DataColumn parentPathColumn)
		{
			DataTable dataTable = new DataTable();

			dataColumnContainer = new DataColumnContainer();

			// Evaluated as (not the base feature and remote) or SRDKind zero; either case marks
			// the column as commented out.
			Func<IFeature, CommentedOut> shouldBeCommentedOut = f =>
			{
				if (f.ID != _baseFeature.ID && f.IsRemote || f.SRDKind == 0)
				{
					return CommentedOut.Yes;
				}
				
				return CommentedOut.No;
			};
			
			foreach (IFeature feature in pTable.Columns.Values)
			{
				// A non-localizable feature gets one column without a language. A localizable
				// select feature other than the base gets one primary-language column. Any other
				// localizable feature gets one column per language, so two languages give two
				// columns.
				if (!feature.LocalizableValues)
				{
					addColumn(feature, null, dataTable, dataColumnContainer, shouldBeCommentedOut);
				}
				else if (feature.SelectValues && feature.ID != _baseFeature.ID)
				{
					addColumn(feature, _languages.FirstOrDefault(), dataTable, dataColumnContainer, shouldBeCommentedOut);
				}
				else
				{
					foreach (string language in _languages)
					{
						addColumn(feature, language, dataTable, dataColumnContainer, shouldBeCommentedOut);
					}
				}
			}
			
			// A hierarchical base feature gets a parent-path column, moved to position 1 so it
			// follows the first feature column.
			parentPathColumn = _baseFeature.AllowHierarchy ? dataTable.Columns.Add(CommonImportExportConstants.ParentPathDesignator, typeof(object)) : null;
			parentPathColumn?.SetOrdinal(1);

			return dataTable;
		}

		private static void addColumn(IFeature feature, string language, DataTable dataTable, DataColumnContainer dataColumnContainer, Func<IFeature, CommentedOut> shouldBeCommentedOut)
		{
			FeatureNameLanguageExt fNameLanguage = 
				new FeatureNameLanguageExt(feature.Name, 
					language, 
					FeatureNameLanguageKind.Generic, 
					IdDesignator.No, 
					CommentKind.No,
					ValidateKind.No);
			
			string featureNameLanguageString = fNameLanguage.ToImportColumnString();
			// The prefixed string becomes both the column name and the caption, while the
			// container keeps the unprefixed name and language.
			featureNameLanguageString = shouldBeCommentedOut(feature) == CommentedOut.No ? featureNameLanguageString : ExportConstants.ColumnCommentPrefix + featureNameLanguageString;

			DataColumn dataColumn = dataTable.Columns.Add(featureNameLanguageString, typeof(object));
			dataColumn.Caption = featureNameLanguageString;

			dataColumnContainer.Add(fNameLanguage, new FeatureAndDataColumn(feature, dataColumn));
		}

		private void exportRows(PTable pTable, DataTable dataTable, DataColumnContainer dataColumnContainer, DataColumn parentPathColumn)
		{
			// Only in-focus rows are exported, although validation counts values in all rows.
			var rowsInFocus = pTable.Rows.Where(r => r.InFocus);
			
			foreach (PRow pRow in rowsInFocus)
			{
				DataRow dataRow = dataTable.NewRow();

				assignValues(pRow, dataRow, dataColumnContainer);
				assignParentPath(pRow, dataRow, parentPathColumn);
				
				dataTable.Rows.Add(dataRow);
			}
		}

		private void assignValues(PRow pRow, DataRow dataRow, DataColumnContainer dataColumnContainer)
		{
			foreach (FeatureNameLanguage featureNameLanguage in dataColumnContainer)
			{
				IFeature feature = dataColumnContainer[featureNameLanguage].Feature;
				
				if (feature != null)
				{
					DataColumn dataColumn = dataColumnContainer[featureNameLanguage].DataColumn;
					
					IValueBase iValueBase = pRow.GetValue(feature);
					
					// A null value leaves the cell as DBNull.
					if (iValueBase != null)
					{
						// The base feature's own value is written directly, without the
						// multi-value joining or hierarchy path used for other features.
						if (feature.ID == _baseFeature.ID)
						{
							assignBaseIValueBaseToCell(iValueBase, feature, featureNameLanguage, dataRow, dataColumn);
							continue;
						}
						
						assignNonBaseIValueBaseToCell(iValueBase, feature, featureNameLanguage, dataRow, dataColumn);
					}
				}
			}
		}
		
		private void assignParentPath(PRow pRow, DataRow dataRow, DataColumn parentPathColumn)
		{
			if (parentPathColumn != null)
			{
				int parentId = pRow.ParentID;
				// Root items, with a parent id of zero or less, leave the parent-path cell empty.
				if (parentId > 0)
				{
					// Looks up the parent through the base feature, giving "Food|Fruity" for an
					// item whose parent is Fruity under Food.
					string parentPath = _hierarchicalFeatureContainer.GetPathForItemId(_baseFeature, parentId, ParentPathOrHierarchicalFeature.ParentPath);
					dataRow[parentPathColumn] = parentPath;
				}
			}
		}
		
		private void assignBaseIValueBaseToCell(IValueBase iValueBase, IFeature feature, FeatureNameLanguage featureNameLanguage, DataRow dataRow, DataColumn dataColumn)
		{
			// Only the first single is used; binary values export their original file name, and
			// all others their Default object.
			ValueSingle valueSingle = getValueSingles(iValueBase, featureNameLanguage).FirstOrDefault();
			if (valueSingle != null)
			{
				dataRow[dataColumn] = valueSingle.Feature.IsBinary ? new FileInformation(valueSingle).OriginalFullFileName : valueSingle.Default;
			}
		}

		private void assignNonBaseIValueBaseToCell(IValueBase iValueBase, IFeature feature, FeatureNameLanguage featureNameLanguage, DataRow dataRow, DataColumn dataColumn)
		{
			object exportValue = 
				feature.MultiValues ? 
					getExportValueFromMultiValue(iValueBase, featureNameLanguage) : 
					getExportValueFromSingleValue(iValueBase, featureNameLanguage);

			dataRow[dataColumn] = exportValue;
		}

		private string getExportValueFromMultiValue(IValueBase iValueBase, FeatureNameLanguage featureNameLanguage)
		{
			// Each single is formatted as text and its semicolons are escaped before the values
			// are joined with ";".
			List<ValueSingle> valueSingles = getValueSingles(iValueBase, featureNameLanguage);
			
			List<string> exports = new List<string>();
			foreach (ValueSingle valueSingle in valueSingles)
			{
				exports.Add(getExportValueFromValueSingleAsString(valueSingle).EscapeSemicolons());
			}

			// Binary values without custom ordering are sorted by their export string, ignoring
			// case, so "b.png" and "A.png" become "A.png;b.png".
			if (iValueBase.CommonFeature.IsBinary && !iValueBase.CommonFeature.CustomOrdering)
			{
				exports.Sort(StringComparer.OrdinalIgnoreCase);
			}
			
			return string.Join(";", exports);
		}

		private object getExportValueFromSingleValue(IValueBase iValueBase, FeatureNameLanguage featureNameLanguage)
		{
			// If there is no single in the column's language, the cell value is null.
			ValueSingle valueSingle = getValueSingles(iValueBase, featureNameLanguage).FirstOrDefault();
			if (valueSingle == null)
			{
				return null;
			}

			// Single values keep their native type here; only multi-values are converted to
			// strings.
			return getExportValueFromValueSingle(valueSingle);
		}

		private string getExportValueFromValueSingleAsString(ValueSingle valueSingle)
		{
			object exportValue = getExportValueFromValueSingle(valueSingle);
			return getObjectAsString(exportValue);
		}

		private object getExportValueFromValueSingle(ValueSingle valueSingle)
		{
			object exportValue;
			if (valueSingle.Feature.AllowHierarchy)
			{
				// A hierarchical select value must reference an item, and that id is turned into
				// its full path, such as "Food|Fruity|Apple".
				if (!valueSingle.Item.HasValue)
				{
					throw new Exception("Selectable value has no item id");
				}

				int selectValueId = valueSingle.Item.Value;
				exportValue = _hierarchicalFeatureContainer.GetPathForItemId(valueSingle.Feature, selectValueId, ParentPathOrHierarchicalFeature.HierarchicalFeature);
			}
			else
			{
				exportValue = valueSingle.Feature.IsBinary ? new FileInformation(valueSingle).OriginalFullFileName : valueSingle.Default;
			}
			return exportValue;
		}

		private string getObjectAsString(object value)
		{
			// Doubles and dates go through the settings' converter, and booleans use
			// bool.ToString, giving "True" or "False"; any other type code throws.
			TypeCode typeCode = TypeCodeUtil.GetTypeCodeFromValue(value);
			
			string exportString;
			switch (typeCode)
			{
				case TypeCode.String:
				{
					exportString = (string) value;
					break;
				}
				case TypeCode.Double:
				{
					exportString = _converter.DoubleToString((double) value);
					break;
				}
				case TypeCode.DateTime:
				{
					exportString = _converter.DateToToString((DateTime) value);
					break;
				}
				case TypeCode.Boolean:
				{
					exportString = ((bool) value).ToString();
					break;
				}
				default:
				{
					throw new Exception(string.Format("Internal object on a Renraro-value must have one of the following {0}: {1}, {2}, {3} or {4} but was {5}.",
						"TypeCode", TypeCode.String, TypeCode.Double, TypeCode.DateTime, TypeCode.Boolean, typeCode));
				}
			}

			return exportString;
		}

		private List<ValueSingle> getValueSingles(IValueBase iValueBase, FeatureNameLanguage featureNameLanguage)
		{
			// Language columns read that language's singles, and columns without a language read
			// the language-invariant ones.
			return (featureNameLanguage.HasLanguage ? 
				iValueBase.GetSingles(featureNameLanguage.Language) : 
				iValueBase.GetSinglesLanguageInvariant()).ToList();
		}
	}
}
