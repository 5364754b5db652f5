/*
 * Defines the exception hierarchy that importers raise, rooted at PCommonBaseException. Each
 * abstract base carries one kind of location: a mapping number, one or two columns, one or two
 * rows, or one or two cells. Each such base overrides Message to append a CRLF line built by
 * CellOutputHelper from that location. Overrides build on base.Message, so deeper classes add
 * their lines after their parents' lines. Most concrete exceptions just pick a base and forward
 * their arguments; a few add properties such as the cell text or a feature name.
 */
using System;
using Renraro.Lib;
using Renraro.Model.ImporterCommon;
using RenraroScript.PObject;

namespace Renraro.ImporterCommon
{
   /// <summary>
   /// Abstract root; catching it catches every exception here that derives from it, which excludes
   /// PImportFailedToGeneratePreviews.
   /// </summary>
   public abstract class PCommonBaseException : Exception
   {
      public PCommonBaseException(string message)
         : base(message)
      { }
   }

   public abstract class PCommonMappingBaseException : PCommonBaseException
   {
      public int MappingNo { get; }

      /// <summary>
      /// Appends the mapping number line after the message given at construction.
      /// </summary>
      public override string Message => base.Message + "\r\n" + CellOutputHelper.OutputMappingNo(MappingNo);

      public PCommonMappingBaseException(string message, int mappingNo)
         : base(message)
      {
         MappingNo = mappingNo;
      }
   }

   public abstract class PCommonColumnBaseException : PCommonBaseException
   {
      public int ColumnNo { get; }

      /// <summary>
      /// The column number is stored as given, so any one-based shift happens where the exception
      /// is thrown, as in DataTypeSupportedUtil.
      /// </summary>
      public override string Message => base.Message + "\r\n" + CellOutputHelper.OutputColumnNo(ColumnNo);

      public PCommonColumnBaseException(string message, int columnNo)
         : base(message)
      {
         ColumnNo = columnNo;
      }
   }

   public abstract class PCommonTwoColumnBaseException : PCommonBaseException
   {
      public int ColumnNoX { get; }

      public int ColumnNoY { get; }

      /// <summary>
      /// Both column numbers are rendered together in a single appended line.
      /// </summary>
      public override string Message => base.Message + "\r\n" + CellOutputHelper.OutputTwoColumnNos(ColumnNoX, ColumnNoY);

      public PCommonTwoColumnBaseException(string message, int columnNoX, int columnNoY)
         : base(message)
      {
         ColumnNoX = columnNoX;
         ColumnNoY = columnNoY;
      }
   }

   public abstract class PCommonRowBaseException : PCommonBaseException
   {
      public int DataTableRowNo { get; }

      /// <summary>
      /// DataTableRowNo is fixed at construction, but this property is settable, so the Excel row
      /// can be filled in later and is null until then.
      /// </summary>
      public int? ExcelRowNo { get; set; }

      /// <summary>
      /// Message is computed each time it is read, so an ExcelRowNo set after construction still
      /// appears in the output.
      /// </summary>
      public override string Message => base.Message + "\r\n" + CellOutputHelper.OutputRowNoPair(new RowNoPair(DataTableRowNo, ExcelRowNo));

      public PCommonRowBaseException(string message, int rowNo)
         : base(message)
      {
         DataTableRowNo = rowNo;
      }
   }

   public abstract class PCommonTwoRowBaseException : PCommonBaseException
   {
      public int DataTableRowNoX { get; }

      public int DataTableRowNoY { get; }

      public int? ExcelRowNoX { get; set; }

      public int? ExcelRowNoY { get; set; }

      /// <summary>
      /// Only the two DataTable row numbers are formatted here; ExcelRowNoX and ExcelRowNoY are
      /// exposed as properties.
      /// </summary>
      public override string Message => base.Message + "\r\n" + CellOutputHelper.OutputTwoRows(DataTableRowNoX, DataTableRowNoY);

      public PCommonTwoRowBaseException(string message, int rowNoX, int rowNoY)
         : base(message)
      {
         DataTableRowNoX = rowNoX;
         DataTableRowNoY = rowNoY;
      }
   }

   public abstract class PCommonCellBaseException : PCommonBaseException
   {
      public Cell DataTableCell { get; }

      /// <summary>
      /// Settable for the same reason as ExcelRowNo: the DataTable cell is fixed at construction
      /// and the sheet cell can be attached afterwards.
      /// </summary>
      public Cell ExcelCell { get; set; }

      /// <summary>
      /// This line starts with the word Cell before the pair text, unlike the row and column bases.
      /// </summary>
      public override string Message => base.Message + $"\r\nCell {CellOutputHelper.OutputCellPair(new CellPair(DataTableCell, ExcelCell))}";

      public PCommonCellBaseException(string message, Cell dataTable)
         : base(message)
      {
         DataTableCell = dataTable;
      }

      /// <summary>
      /// Builds a Cell marked CellKind.IsImportRow, with the column given before the row.
      /// </summary>
      public PCommonCellBaseException(string message, int columnNo, int rowNo)
         : this(message, new Cell(columnNo, rowNo, CellKind.IsImportRow))
      { }
   }

   public abstract class PCommonCellKeyBaseException : PCommonCellBaseException
   {
      public CommonImportKey Key { get; }

      /// <summary>
      /// The key line is appended only when a key was given; with a null key, Message ends after
      /// the cell line.
      /// </summary>
      public override string Message => base.Message + (Key != null ? "\r\n" + CellOutputHelper.OutputStringIfKeyNotNull(Key) : "");

      public PCommonCellKeyBaseException(string message, Cell cell, CommonImportKey key = null)
         : base(message, cell)
      {
         Key = key;
      }

      public PCommonCellKeyBaseException(string message, int columnNo, int rowNo, CommonImportKey key = null)
         : this(message, new Cell(columnNo, rowNo, CellKind.IsImportRow), key)
      { }
   }

   /// <summary>
   /// Combines a cell, an optional key and a feature name. FeatureName is kept as a property and is
   /// not added to Message.
   /// </summary>
   public abstract class PCommonCellFeatureNameException : PCommonCellKeyBaseException
   {
      public string FeatureName { get; }

      public PCommonCellFeatureNameException(string message, Cell cell, string featureName, CommonImportKey key = null)
         : base(message, cell, key)
      {
         FeatureName = featureName;
      }
   }

   /// <summary>
   /// Like PCommonCellFeatureNameException but with no key, so its Message never has a key line.
   /// </summary>
   public abstract class PCommonCellFeatureNameBaseException : PCommonCellBaseException
   {
      public string FeatureName { get; }

      public PCommonCellFeatureNameBaseException(string message, Cell cell, string featureName)
         : base(message, cell)
      {
         FeatureName = featureName;
      }
   }

   public abstract class PCommonTwoCellBaseException : PCommonBaseException
   {
      /// <summary>
      /// Message is overridden to add cell text, so BaseMessage keeps the constructor text without
      /// it.
      /// </summary>
      public string BaseMessage { get; }

      public Cell DataTableCellX { get; }

      public Cell DataTableCellY { get; }

      public Cell ExcelCellX { get; set; }

      public Cell ExcelCellY { get; set; }

      /// <summary>
      /// Each DataTable cell is paired with the matching Excel cell (X with X, Y with Y), and the
      /// line starts with the word Cells.
      /// </summary>
      public override string Message => base.Message + "\r\nCells " + CellOutputHelper.OutputTwoCellPairs(new CellPair(DataTableCellX, ExcelCellX), new CellPair(DataTableCellY, ExcelCellY));

      public PCommonTwoCellBaseException(string message, Cell cellX, Cell cellY)
         : base(message)
      {
         BaseMessage = message;

         DataTableCellX = cellX;
         DataTableCellY = cellY;
      }
   }

   /// <summary>
   /// Adds a feature name to two-cell errors; as with the single-cell variant, the name does not
   /// appear in Message.
   /// </summary>
   public abstract class PCommonTwoCellFeatureNameException : PCommonTwoCellBaseException
   {
      public string FeatureName { get; }

      public PCommonTwoCellFeatureNameException(string message, Cell cellX, Cell cellY, string featureName)
      : base (message, cellX, cellY)
      {
         FeatureName = featureName;
      }
   }

   #region PCommonColumnBaseException

   /// <summary>
   /// ExcelToDataTable throws this with the resolved numbers, so defaulted values (header 1, first
   /// data row 2) appear here rather than null.
   /// </summary>
   public class PImportHeaderRowIsAfterFirstDataRowException : PCommonBaseException
   {
      public int HeaderRow { get; }
      public int FirstDataRow { get; }

      public PImportHeaderRowIsAfterFirstDataRowException(string message, int headerRow, int firstDataRow)
         : base(message)
      {
         HeaderRow = headerRow;
         FirstDataRow = firstDataRow;
      }
   }

   /// <summary>
   /// Carries the one-based used-range column number of the blank header.
   /// </summary>
   public class PCommonColumnHeaderMayNotBeEmpty : PCommonColumnBaseException
   {
      public PCommonColumnHeaderMayNotBeEmpty(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   #endregion

   #region PCommonTwoColumnException

   /// <summary>
   /// When thrown by addColumns, X is the column where the name first appeared and Y is the later
   /// duplicate; names are compared case-insensitively there.
   /// </summary>
   public class PCommonColumnHeaderDuplicated : PCommonTwoColumnBaseException
   {
      public PCommonColumnHeaderDuplicated(string message, int columnNoX, int columnNoY)
         : base(message, columnNoX, columnNoY)
      { }
   }

   #endregion

   #region PCommonMappingBaseException

   /// <summary>
   /// Both counts are properties. Message is the plain text, because this class derives from the
   /// root and not from a location base.
   /// </summary>
   public class PImportMappingCountDoesNotMatchColumnCount : PCommonBaseException
   {
      public int MappingCount { get; }
      public int ColumnCount { get; }

      public PImportMappingCountDoesNotMatchColumnCount(string message, int mappingCount, int columnCount)
         : base(message)
      {
         MappingCount = mappingCount;
         ColumnCount = columnCount;
      }
   }

   /// <summary>
   /// Mapping exceptions report a mapping number rather than a column, through
   /// PCommonMappingBaseException's appended line.
   /// </summary>
   public class PImportMappingExcelHeaderMayNotBeEmpty : PCommonMappingBaseException
   {
      public PImportMappingExcelHeaderMayNotBeEmpty(string message, int mappingNo)
         : base(message, mappingNo)
      { }
   }

   public class PImportMappingFeatureNameMayNotBeEmpty : PCommonMappingBaseException
   {
      public PImportMappingFeatureNameMayNotBeEmpty(string message, int mappingNo)
         : base(message, mappingNo)
      { }
   }

   public class PImportMappingLanguageAndByIdCannotBeCombined : PCommonMappingBaseException
   {
      public PImportMappingLanguageAndByIdCannotBeCombined(string message, int mappingNo)
         : base(message, mappingNo)
      { }
   }

   public class PImportMappingExcelHeaderDoesNotExistInDataTable : PCommonMappingBaseException
   {
      public PImportMappingExcelHeaderDoesNotExistInDataTable(string message, int mappingNo)
         : base(message, mappingNo)
      { }
   }

   public class PImportMappingFeatureNameCouldNotBeRecognized : PCommonMappingBaseException
   {
      public PImportMappingFeatureNameCouldNotBeRecognized(string message, int mappingNo)
         : base(message, mappingNo)
      { }
   }

   #endregion

   #region PCommonBaseException

   /// <summary>
   /// No location is attached; the message text alone describes the failure.
   /// </summary>
   public class PImportTooManyNonEmptyDataCells : PCommonBaseException
   {
      public PImportTooManyNonEmptyDataCells(string message)
         : base(message)
      { }
   }

   #endregion

   #region PCommonCellBaseException

   /// <summary>
   /// CellString keeps the raw text read from the cell, separately from the Cell position.
   /// </summary>
   public class PImportStringFoundIsNotValidUrlPathOrFileNameCell : PCommonCellBaseException
   {
      public string CellString { get; }

      public PImportStringFoundIsNotValidUrlPathOrFileNameCell(string message, Cell cell, string cellString)
         : base(message, cell)
      {
         CellString = cellString;
      }
   }

   /// <summary>
   /// The cell text that failed is kept in CellString alongside the cell position.
   /// </summary>
   public class PImportFailedToRetrieveBinary : PCommonCellBaseException
   {
      public string CellString { get; }

      public PImportFailedToRetrieveBinary(string message, Cell cell, string cellString)
         : base(message, cell)
      {
         CellString = cellString;
      }
   }

   /// <summary>
   /// Derives directly from Exception, so handlers for PCommonBaseException do not catch it, and
   /// its Message has no location line.
   /// </summary>
   public class PImportFailedToGeneratePreviews : Exception
   {
      public PImportFailedToGeneratePreviews(string message)
         : base(message)
      { }
   }
   
   /// <summary>
   /// Derives from the root, so only the message text is reported.
   /// </summary>
   public class PImportFileTooLarge : PCommonBaseException
   {
      public PImportFileTooLarge(string message)
         : base(message)
      { }
   }

   public class RenraroImportImageUploadFailed : PCommonBaseException
   {
      public RenraroImportImageUploadFailed(string message)
       : base(message)
      { }
   }

   #endregion

   #region PCommonTwoColumnException

   public class PImportSameCombinationOfFeatureNameLanguageMayOnlyBeUsedOnce : PCommonTwoColumnBaseException
   {
      public PImportSameCombinationOfFeatureNameLanguageMayOnlyBeUsedOnce(string message, int columnNoX, int columnNoY)
         : base(message, columnNoX, columnNoY)
      { }
   }

   /// <summary>
   /// The argument becomes ColumnNo, so the reported column is the base-feature-with-id column
   /// index passed in.
   /// </summary>
   public class PImportWhenImportingToBaseFeatureByItsIdItMustBeKey : PCommonColumnBaseException
   {
      public PImportWhenImportingToBaseFeatureByItsIdItMustBeKey(string message, int baseFeatureWithIdIndex)
         : base(message, baseFeatureWithIdIndex)
      { }
   }

   /// <summary>
   /// DataTypeSupportedUtil throws this for SupportKind.NotSupported, and the next class for
   /// NotSupportedSinceSelectable, each with the column number already shifted by one.
   /// </summary>
   public class PImportDataTypeIsNotSupportedByImport : PCommonColumnBaseException
   {
      public PImportDataTypeIsNotSupportedByImport(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportDataTypeIsNotSupportedAsSelectableByImport : PCommonColumnBaseException
   {
      public PImportDataTypeIsNotSupportedAsSelectableByImport(string message, int columnNo)
         : base(message, columnNo)
      { }
   }
   
   public class PImportLanguageSpecifiedForNonLocalizableFeature : PCommonColumnBaseException
   {
      public PImportLanguageSpecifiedForNonLocalizableFeature(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportCantImportValuesToRemoteFeatures : PCommonColumnBaseException
   {
      public PImportCantImportValuesToRemoteFeatures(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportCantImportValuesToReadOnlyFeaturesUnlessRunFromAction : PCommonColumnBaseException
   {
      public PImportCantImportValuesToReadOnlyFeaturesUnlessRunFromAction(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportCantImportToBinaryFeaturesThatIdentityInheritBaseFeature : PCommonColumnBaseException
   {
      public PImportCantImportToBinaryFeaturesThatIdentityInheritBaseFeature(string message, int columnNo)
         : base(message, columnNo)
      { }
   }
   public class PImportNoLanguageSpecifiedForLocalizableFeature : PCommonColumnBaseException
   {
      public PImportNoLanguageSpecifiedForLocalizableFeature(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportSelectableFeatureCanOnlyBeSpecifiedByASingleColumn : PCommonTwoColumnBaseException
   {
      public PImportSelectableFeatureCanOnlyBeSpecifiedByASingleColumn(string message, int columnNoX, int columnNoY)
         : base(message, columnNoX, columnNoY)
      { }
   }

   #endregion

   #region PCommonCellBaseException

   public class PImportColumnCouldNotBeRecognized : PCommonColumnBaseException
   {
      public PImportColumnCouldNotBeRecognized(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   #endregion

   #region PCommonCellBaseException

   /// <summary>
   /// Takes a ready Cell; no key can be attached, because the base is PCommonCellBaseException.
   /// </summary>
   public class PImportCannotImportMultipleValuesIntoBaseFeature : PCommonCellBaseException
   {
      public PImportCannotImportMultipleValuesIntoBaseFeature(string message, Cell cell)
         : base(message, cell)
      { }
   }

   public class PImportTypeFoundInDataTableNotSupported : PCommonCellBaseException
   {
      public PImportTypeFoundInDataTableNotSupported(string message, Cell cell)
         : base(message, cell)
      { }
   }

   #endregion

   #region PCommonCellBaseException

   public class PImportNotAllowedToUseParentPathWhenKeyIsBaseValueById : PCommonColumnBaseException
   {
      public PImportNotAllowedToUseParentPathWhenKeyIsBaseValueById(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportNotAllowedToUseParentPathWhenBaseFeatureIsNotHierarchical : PCommonColumnBaseException
   {
      public PImportNotAllowedToUseParentPathWhenBaseFeatureIsNotHierarchical(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportNotAllowedToUseParentPathWhenBaseFeatureIsBinary : PCommonColumnBaseException
   {
      public PImportNotAllowedToUseParentPathWhenBaseFeatureIsBinary(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   #endregion

   #region PCommonBaseException

   public class PImportInvalidStageFeature : PCommonBaseException
   {
      public PImportInvalidStageFeature(string message)
         : base(message)
      { }
   }

   /// <summary>
   /// parentPathColumnNo becomes ColumnNoX and parentIdColumnNo becomes ColumnNoY in the appended
   /// line.
   /// </summary>
   public class PImportNotAllowedToUseMultipleParentDesignators : PCommonTwoColumnBaseException
   {
      public PImportNotAllowedToUseMultipleParentDesignators(string message, int parentPathColumnNo, int parentIdColumnNo)
         : base(message, parentPathColumnNo, parentIdColumnNo)
      { }
   }

   /// <summary>
   /// Uses the same parameter names and the same X/Y order as the previous class.
   /// </summary>
   public class PImportParentAndToParentMismatch : PCommonTwoColumnBaseException
   {
      public PImportParentAndToParentMismatch(string message, int parentPathColumnNo, int parentIdColumnNo)
         : base(message, parentPathColumnNo, parentIdColumnNo)
      { }
   }

   public class PImportNotAllowedToAddLanguageOrIdDesignatorToParentPathOrId : PCommonColumnBaseException
   {
      public PImportNotAllowedToAddLanguageOrIdDesignatorToParentPathOrId(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportOnlyAllowedToPostFixStageDesignatorWithId : PCommonColumnBaseException
   {
      public PImportOnlyAllowedToPostFixStageDesignatorWithId(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   public class PImportBaseFeatureMustBeStagedInOrderToUseStageDesignator : PCommonColumnBaseException
   {
      public PImportBaseFeatureMustBeStagedInOrderToUseStageDesignator(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   #endregion

   #region PCommonInternalException

   /// <summary>
   /// Appends a fixed internal-error line after the message, while BaseMessage keeps the text
   /// without it.
   /// </summary>
   public class PImportInternalException : PCommonBaseException
   {
      public string BaseMessage { get; }

      public override string Message => base.Message + "\r\nThis is an internal error in Importer.";

      public PImportInternalException(string message)
         : base(message)
      {
         BaseMessage = message;
      }
   }

   /// <summary>
   /// Inherits the internal-error line, so its Message ends the same way as
   /// PImportInternalException's.
   /// </summary>
   public class PImportNotImplementedException : PImportInternalException
   {
      public PImportNotImplementedException(string message)
         : base(message)
      { }
   }

   #endregion

   #region PCommonInternalException - PCommonCellKeyBaseException

   /// <summary>
   /// Message stacks its lines in order: the text, the cell line, the key line when a key exists,
   /// then the internal-error line.
   /// </summary>
   public class PImportInternalCellException : PCommonCellKeyBaseException
   {
      public override string Message => base.Message + "\r\nThis is an internal error in Importer.";
      
      public PImportInternalCellException(string message, Cell cell, CommonImportKey key = null)
         : base(message, cell, key)
      { }

      /// <summary>
      /// An internal error not tied to one cell: the cell line stays empty.
      /// </summary>
      public PImportInternalCellException(string message)
         : base(message, null)
      { }
   }

   #endregion

   #region PCommonInternalException - PCommonRowBaseException

   /// <summary>
   /// The same internal-error suffix, placed after the row line from PCommonRowBaseException.
   /// </summary>
   public class PImportInternalRowException : PCommonRowBaseException
   {
      public override string Message => base.Message + "\r\nThis is an internal error in Importer.";

      public PImportInternalRowException(string message, int rowNo)
         : base(message, rowNo)
      { }
   }

   #endregion

   #region PCommonInternalException - PCommonColumnBaseException

   /// <summary>
   /// The same internal-error suffix, placed after the column line.
   /// </summary>
   public class PImportInternalColumnException : PCommonColumnBaseException
   {
      public override string Message => base.Message + "\r\nThis is an internal error in Importer.";

      public PImportInternalColumnException(string message, int columnNo)
         : base(message, columnNo)
      { }
   }

   #endregion

   #region PCommonInternalException : PCommonCellFeatureNameException

   /// <summary>
   /// This class and the five after it always pass a null key, so their Message has the cell line
   /// but never a key line.
   /// </summary>
   public class PImportUnsupportedDataType : PCommonCellFeatureNameException
   {
      public PImportUnsupportedDataType(string message, Cell cell, string featureName)
         : base(message, cell, featureName, null)
      { }
   }

   public class PImportIncompatibleType : PCommonCellFeatureNameException
   {
      public PImportIncompatibleType(string message, Cell cell, string featureName)
         : base(message, cell, featureName, null)
      { }
   }

   public class PImportMultiValueContainsBlank : PCommonCellFeatureNameException
   {
      public PImportMultiValueContainsBlank(string message, Cell cell, string featureName)
         : base(message, cell, featureName, null)
      { }
   }

   public class PImportMultiValueCantMixDeleteValuesWithOtherValues : PCommonCellFeatureNameException
   {
      public PImportMultiValueCantMixDeleteValuesWithOtherValues(string message, Cell cell, string featureName)
         : base(message, cell, featureName, null)
      { }
   }

   public class PImportHierarchicalValueContainsBlank : PCommonCellFeatureNameException
   {
      public PImportHierarchicalValueContainsBlank(string message, Cell cell, string featureName)
         : base(message, cell, featureName, null)
      { }
   }

   public class PImportCellValueCouldNotBeReadAsASemicolonSeparatedListOfIntegers : PCommonCellFeatureNameException
   {
      public PImportCellValueCouldNotBeReadAsASemicolonSeparatedListOfIntegers(string message, Cell cell, string featureName)
         : base(message, cell, featureName, null)
      { }
   }

   #endregion
}
