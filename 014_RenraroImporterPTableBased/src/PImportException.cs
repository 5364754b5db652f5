/*
 * Defines the exceptions an import raises, grouped by the location they report: none, one column,
 * two columns, a row, one cell or two cells. Each location base class appends that location on a
 * new line, plus the SupplierCompoundKey when one is given, using OutputHelper. The same values
 * are also kept as readonly fields, so handlers can read them without parsing the text. Most leaf
 * classes only pick a base and pass their arguments through; a few add fields of their own.
 */
using System;
using Renraro.Logging;
using Renraro.Model;
using Renraro.Model.SupplierPortal;


namespace Renraro.ImporterPTableBased
{

    /// <summary>
    /// Common root, so a caller can catch every import error with one handler.
    /// </summary>
    public abstract class PImportBaseException : Exception
    {
        public PImportBaseException(string message)
            : base(message)
        { }
    }

    public abstract class PImportColumnBaseException : PImportBaseException
    {
        public readonly int ColumnIndex;
        public readonly SupplierCompoundKey Key;

        /// <summary>
        /// Example: message 'Empty column header found!' with column 3 and no key becomes that
        /// text, a line break, then 'Column 3. ' with a trailing space where the key text would go.
        /// </summary>
        public PImportColumnBaseException(string message, int columnIndex, SupplierCompoundKey key = null)
            : base(message + String.Format("\r\nColumn {0}. {1}", columnIndex, OutputHelper.OutputStringIfKeyNotNull(key)))
        {
            ColumnIndex = columnIndex;
            Key = key;
        }
    }

    public abstract class PImportTwoColumnBaseException : PImportBaseException
    {
        public readonly int ColumnIndexX;
        public readonly int ColumnIndexY;

        /// <summary>
        /// Both indexes are reported in argument order, e.g. a line break then 'Columns 2 and 5.'.
        /// </summary>
        public PImportTwoColumnBaseException(string message, int columnIndexX, int columnIndexY)
            : base(message + String.Format("\r\nColumns {0} and {1}.", columnIndexX, columnIndexY))
        {
            ColumnIndexX = columnIndexX;
            ColumnIndexY = columnIndexY;
        }
    }

    public abstract class PImportRowBaseException : PImportBaseException
    {
        public readonly int RowIndex;
        public readonly SupplierCompoundKey Key;

        /// <summary>
        /// With row 7 and no key, the appended text is a line break followed by 'Row: 7. '.
        /// </summary>
        public PImportRowBaseException(string message, int rowIndex, SupplierCompoundKey key = null)
            : base(message + "\r\n" + OutputHelper.OutputRow(rowIndex) + ". " + OutputHelper.OutputStringIfKeyNotNull(key))
        {
            RowIndex = rowIndex;
            Key = key;
        }
    }

    public abstract class PImportCellException : PImportBaseException
    {
        /// <summary>
        /// The message as passed in, without the appended cell and key text.
        /// </summary>
        public readonly string BaseMessage;
        public readonly Cell Cell;
        public readonly SupplierCompoundKey Key;

        /// <summary>
        /// A null cell leaves only '. ' after the line break, since OutputCellIfNotNull then
        /// returns an empty string.
        /// </summary>
        public PImportCellException(string message, Cell cell, SupplierCompoundKey key = null)
            : base(message + "\r\n" + OutputHelper.OutputCellIfNotNull(cell) + ". " + OutputHelper.OutputStringIfKeyNotNull(key))
        {
            BaseMessage = message;
            Cell = cell;
            Key = key;
        }

        /// <summary>
        /// Passes the column index first and the row index second to the Cell constructor.
        /// </summary>
        public PImportCellException(string message, int columnIndex, int rowIndex, SupplierCompoundKey key = null)
            : this(message, new Cell(columnIndex, rowIndex), key)
        { }
    }

    public abstract class PImportCellFeatureNameException : PImportCellException
    {
        /// <summary>
        /// Kept as a field only; the feature name is not added to the message text.
        /// </summary>
        public readonly string FeatureName;

        public PImportCellFeatureNameException(string message, Cell cell, string featureName, SupplierCompoundKey key = null) : base(message, cell, key)
        {
            FeatureName = featureName;
        }
    }

    public abstract class PImportTwoCellException : PImportBaseException
    {
        public readonly string BaseMessage;
        public readonly Cell CellX;
        public readonly Cell CellY;
        public readonly SupplierCompoundKey Key;

        /// <summary>
        /// Unlike the single-cell base, the key has no default here; a null key still formats to an
        /// empty string.
        /// </summary>
        public PImportTwoCellException(string message, Cell cellX, Cell cellY, SupplierCompoundKey key)
            : base(message + String.Format("\r\nCells {0} and {1}. {2}", cellX, cellY, OutputHelper.OutputStringIfKeyNotNull(key)))
        {
            BaseMessage = message;
            CellX = cellX;
            CellY = cellY;
            Key = key;
        }
    }

    public class PImportColumnHeaderMayNotBeEmpty : PImportColumnBaseException // We cannot show key in this case because we are on header row
    {
        /// <summary>
        /// ExcelToDataTable throws this with the one-based sheet column of a blank header cell.
        /// </summary>
        public PImportColumnHeaderMayNotBeEmpty(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }

    public class PImportColumnHeaderDuplicated : PImportTwoColumnBaseException
    {
        /// <summary>
        /// ExcelToDataTable passes the column where the header first appeared as X and the later
        /// duplicate as Y, both one-based.
        /// </summary>
        public PImportColumnHeaderDuplicated(string message, int columnIndexX, int columnIndexY)
            : base(message, columnIndexX, columnIndexY)
        { }
    }

    /// <summary>
    /// This and the following message-only exceptions carry no location, so any detail must be
    /// written into the message itself.
    /// </summary>
    public class PImportFileTooLarge : PImportBaseException
    {
        public PImportFileTooLarge(string message)
            : base(message)
        { }
    }

    public class RenraroImportImageUploadFailed : PImportBaseException
    {
        public RenraroImportImageUploadFailed(string message)
            : base(message)
        { }
    }

    public class PImportNotAllowedWantedStatus : PImportBaseException
    {
        public PImportNotAllowedWantedStatus(string message)
            : base(message)
        { }
    }
    
    public class PImportTooManyNonEmptyDataCells : PImportBaseException
    {
        public PImportTooManyNonEmptyDataCells(string message)
            : base(message)
        { }
    }
    
    public class PImportProductFeatureNotSet : PImportBaseException
    {
        public PImportProductFeatureNotSet(string message)
            : base(message)
        { }
    }
    
    public class PImportCategoryFeatureNotSet : PImportBaseException
    {
        public PImportCategoryFeatureNotSet(string message)
            : base(message)
        { }
    }

    public class PImportSupplierIdentifierFeatureNotSet : PImportBaseException
    {
        public PImportSupplierIdentifierFeatureNotSet(string message)
            : base(message)
        { }
    }
    
    public class PImportSupplierKeyFeatureNotSet : PImportBaseException
    {
        public PImportSupplierKeyFeatureNotSet(string message)
            : base(message)
        { }
    }

    public class PImportOrganizationUsersMayNotIgnoreMandatoryValuesCheckWhenImportingAndSubmitting : PImportBaseException
    {
        public PImportOrganizationUsersMayNotIgnoreMandatoryValuesCheckWhenImportingAndSubmitting(string message)
            : base(message)
        { }
    }

    public class PSupplierIdentifierHasNoValueForOrganization : PImportBaseException
    {
        public PSupplierIdentifierHasNoValueForOrganization(string message)
            : base(message)
        { }
    }

    public class PImportTooFewColumnHeaders : PImportBaseException
    {
        public PImportTooFewColumnHeaders(string message)
            : base(message)
        { }
    }
    
    /// <summary>
    /// Like the other single-column errors here, no key is passed, so only the column number is
    /// appended.
    /// </summary>
    public class PImportFirstColumnMustBeTheSupplierIdentifierFeature : PImportColumnBaseException
    {
        public PImportFirstColumnMustBeTheSupplierIdentifierFeature(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }

    public class PImportSecondColumnMustBeTheSupplierKeyFeature : PImportColumnBaseException
    {
        public PImportSecondColumnMustBeTheSupplierKeyFeature(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }
    
    /// <summary>
    /// Row errors that must name the item's SupplierCompoundKey, which these constructors require.
    /// </summary>
    public class PImportNumberOfSupplierItemsInLicenseExceeded : PImportRowBaseException
    {
        public PImportNumberOfSupplierItemsInLicenseExceeded(string message, int rowIndex, SupplierCompoundKey key)
            : base(message, rowIndex, key)
        { }
    }

    public class PImportOrganizationUserNotAllowedToCreateNewItems : PImportRowBaseException
    {
        public PImportOrganizationUserNotAllowedToCreateNewItems(string message, int rowIndex, SupplierCompoundKey key)
            : base(message, rowIndex, key)
        { }
    }
    
    public class PImportCantImportDataToBaseValue : PImportColumnBaseException
    {
        /// <summary>
        /// Passing null explicitly has the same effect as leaving out the optional key.
        /// </summary>
        public PImportCantImportDataToBaseValue(string message, int columnIndex)
            : base(message, columnIndex, null)
        { }
    }
    
    public class PImportSelectableFeatureCanOnlyBeSpecifiedByASingleColumn : PImportTwoColumnBaseException
    {
        public PImportSelectableFeatureCanOnlyBeSpecifiedByASingleColumn(string message, int columnIndexX, int columnIndexY)
            : base(message, columnIndexX, columnIndexY)
        { }
    }
    
    public class PImportColumnCouldNotBeRecognized : PImportColumnBaseException
    {
        public PImportColumnCouldNotBeRecognized(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }

    public class PImportNoLanguageSpecifiedForLocalizableFeature : PImportColumnBaseException
    {
        public PImportNoLanguageSpecifiedForLocalizableFeature(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }

    public class PImportSameCombinationOfFeatureNameLanguageMayOnlyBeUsedOnce : PImportTwoColumnBaseException
    {
        public PImportSameCombinationOfFeatureNameLanguageMayOnlyBeUsedOnce(string message, int columnIndexX, int columnIndexY)
            : base(message, columnIndexX, columnIndexY)
        { }
    }

    public class PImportSelectableBinariesAreNotSupported : PImportColumnBaseException
    {
        public PImportSelectableBinariesAreNotSupported(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }
    
    /// <summary>
    /// Cell errors that take the item's key along with the cell.
    /// </summary>
    public class PImportUserCantImportToLanguageUserHasNoAccessTo : PImportCellException
    {
        public PImportUserCantImportToLanguageUserHasNoAccessTo(string message, Cell cell, SupplierCompoundKey key)
            : base(message, cell, key)
        { }
    }
    
    public class PImportFeatureValidationFailed : PImportCellException
    {
        public PImportFeatureValidationFailed(string message, Cell cell, SupplierCompoundKey key)
            : base(message, cell, key)
        { }
    }
    
    public class PImportLanguageSpecifiedForNonLocalizableFeature : PImportColumnBaseException
    {
        public PImportLanguageSpecifiedForNonLocalizableFeature(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }
    
    public class PImportFeatureNotExposedToSuppliers : PImportColumnBaseException
    {
        public PImportFeatureNotExposedToSuppliers(string message, int columnIndex)
            : base(message, columnIndex)
        { }
    }
    
    /// <summary>
    /// Both constructors leave the key null; the first builds the Cell from column and row indexes.
    /// </summary>
    public class PImportSupplierIdentifierEmpty : PImportCellException
    {
        public PImportSupplierIdentifierEmpty(string message, int columnIndex, int rowIndex)
            : base(message, columnIndex, rowIndex)
        { }

        public PImportSupplierIdentifierEmpty(string message, Cell cell)
            : base(message, cell)
        { }
    }

    public class PImportSupplierKeyEmpty : PImportCellException
    {
        public PImportSupplierKeyEmpty(string message, int columnIndex, int rowIndex)
            : base(message, columnIndex, rowIndex)
        { }

        public PImportSupplierKeyEmpty(string message, Cell cell)
            : base(message, cell)
        { }
    }

    /// <summary>
    /// Cell-only error with no key.
    /// </summary>
    public class PImportSupplierIdentifierMayNotHoldDeleteValues : PImportCellException
    {
        public PImportSupplierIdentifierMayNotHoldDeleteValues(string message, Cell cell)
            : base(message, cell)
        { }
    }

    public class PImportSupplierKeyMayNotHoldDeleteValues : PImportCellException
    {
        public PImportSupplierKeyMayNotHoldDeleteValues(string message, Cell cell)
            : base(message, cell)
        { }
    }
    
    /// <summary>
    /// Reports both cells holding the same key, together with that key.
    /// </summary>
    public class PImportSupplierCompoundKeysAreNotUnique : PImportTwoCellException
    {
        public PImportSupplierCompoundKeysAreNotUnique(string message, Cell cellX, Cell cellY, SupplierCompoundKey key)
            : base(message, cellX, cellY, key)
        { }
    }

    public class PImportUnknownSupplierIdentifier : PImportCellException
    {
        /// <summary>
        /// Either constructor gives the same message, one built from indexes and one from an
        /// existing Cell.
        /// </summary>
        public PImportUnknownSupplierIdentifier(string message, int columnIndex, int rowIndex, SupplierCompoundKey key)
            : base(message, columnIndex, rowIndex, key)
        { }
        
        public PImportUnknownSupplierIdentifier(string message, Cell cell, SupplierCompoundKey key)
            : base(message, cell, key)
        { }
    }
    
    public class PImportCantImportToOtherOrganizationThanUsersOwn : PImportCellException
    {
        public PImportCantImportToOtherOrganizationThanUsersOwn(string message, int columnIndex, int rowIndex, SupplierCompoundKey key)
            : base(message, columnIndex, rowIndex, key)
        { }

        public PImportCantImportToOtherOrganizationThanUsersOwn(string message, Cell cell, SupplierCompoundKey key)
            : base(message, cell, key)
        { }
    }
    
    public class PImportMandatoryValueIsMissing : PImportRowBaseException
    {
        public readonly string FeatureName;
        public readonly System.Collections.Generic.List<string> Languages;

        public PImportMandatoryValueIsMissing(string message, string featureName, System.Collections.Generic.List<string> languages, int rowIndex, SupplierCompoundKey key)
            : base(message, rowIndex, key)
        {
            FeatureName = featureName;
            // The list is copied so later changes by the thrower do not affect it; null stays null
            // rather than becoming an empty list.
            Languages = (languages != null) ? new System.Collections.Generic.List<string>(languages) : null;
        }
    }
    
    public class PImportErrorAssigningValueToFeature : PImportCellFeatureNameException
    {
        public PImportErrorAssigningValueToFeature(string message, Cell cell, string featureName, SupplierCompoundKey key) : base(message, cell, featureName, key)
        { }
    }

    public class PImportMultipleProductsInDatabaseHavingSameKey : PImportBaseException
    {
        public readonly string Abbreviation;
        public readonly int SupplierId;
        public readonly string ProductKey;
        
        /// <summary>
        /// The lookup values are stored as fields only; they are not added to the message.
        /// </summary>
        public PImportMultipleProductsInDatabaseHavingSameKey(string message, string abbreviation, int supplierId, string productKey) : base(message)
        {
            Abbreviation = abbreviation;
            SupplierId = supplierId;
            ProductKey = productKey;
        }
    }
    
    public class PImportUnsupportedSelectableDataTypeException : PImportBaseException
    {
        public readonly DataType DataType;
        
        public PImportUnsupportedSelectableDataTypeException(string message, DataType dataType) : base(message)
        {
            DataType = dataType;
        }
    }
    
    public class PImportInternalException : PImportCellException
    {
        /// <summary>
        /// The suffix is added before the base constructor runs, so BaseMessage also ends with it,
        /// followed by the cell and key text.
        /// </summary>
        public PImportInternalException(string message, Cell cell, SupplierCompoundKey key = null)
            : base(message + ".\r\nThis is an internal error in Importer.", cell, key)
        { }
    }
    
    public class PImportImportingToNotExistingSelectableValue : PImportCellFeatureNameException
    {
        /// <summary>
        /// No key is passed, so the message carries only the cell location.
        /// </summary>
        public PImportImportingToNotExistingSelectableValue(string message, Cell cell, string featureName) : base(message, cell, featureName)
        { }
    }

    public class PImportImportingSelectableValueThatHasDuplicateValuesInDatabase : PImportBaseException
    {
        public PImportImportingSelectableValueThatHasDuplicateValuesInDatabase(string message) : base(message)
        { }
    }

    public class PImportImportingSelectableValueThatHasDuplicateValuesInImportFile : PImportCellFeatureNameException
    {
        public PImportImportingSelectableValueThatHasDuplicateValuesInImportFile(string message, Cell cell, string featureName, SupplierCompoundKey key) : base(message, cell, featureName, key)
        { }
    }
    
    public class PImportTypeFoundInDataTableNotSupported : PImportCellException
    {
        public PImportTypeFoundInDataTableNotSupported(string message, Cell cell) : base(message, cell)
        { }
    }

    public class PImportCantImportToCategoryUserHasNoAccessTo : PImportCellException
    {
        public PImportCantImportToCategoryUserHasNoAccessTo(string message, Cell cell) : base(message, cell)
        { }
    }

    /// <summary>
    /// This and the following key-less cell errors also record the feature name the value was meant
    /// for.
    /// </summary>
    public class PImportStringTooLong : PImportCellFeatureNameException
    {
        public PImportStringTooLong(string message, Cell cell, string featureName) : base(message, cell, featureName)
        { }
    }

    public class PImportFileNameTooLong : PImportCellFeatureNameException
    {
        public PImportFileNameTooLong(string message, Cell cell, string featureName) : base(message, cell, featureName)
        { }
    }

    public class PImportUnsupportedDataType : PImportCellFeatureNameException
    {
        public PImportUnsupportedDataType(string message, Cell cell, string featureName) : base(message, cell, featureName)
        { }
    }
    
    public class PImportStringValueCannotBeInterpretedAsDataType : PImportCellFeatureNameException
    {
        public PImportStringValueCannotBeInterpretedAsDataType(string message, Cell cell, string featureName) : base(message, cell, featureName)
        { }
    }

    public class PImportIncompatibleType : PImportCellFeatureNameException
    {
        public PImportIncompatibleType(string message, Cell cell, string featureName) : base(message, cell, featureName)
        { }
    }
    
    public class PImportMultipleValuesCannotBeImportedIntoSingleValue : PImportCellFeatureNameException
    {
        public PImportMultipleValuesCannotBeImportedIntoSingleValue(string message, Cell cell, string featureName) : base(message, cell, featureName)
        { }
    }


    public class PImportSupplierCompoundKeyFoundOnMultipleStandardItems : PImportRowBaseException
    {
        /// <summary>
        /// Row error carrying the key that matched more than one standard item.
        /// </summary>
        public PImportSupplierCompoundKeyFoundOnMultipleStandardItems(string message, int rowIndex, SupplierCompoundKey key) 
            : base(message, rowIndex, key)
        { }
    }

    public class PImportFoundMatchingStandardItemLinkedToAnotherSupplierItem : PImportRowBaseException
    {
        /// <summary>
        /// Holds the same key the base class keeps in Key.
        /// </summary>
        public readonly SupplierCompoundKey SupplierCompoundKeyMatching;
        public readonly int MatchingLinkedStandardItemId;
        public readonly string MatchingStandarItemValue;
        public readonly int MatchingLinkedSupplierItemId;
        public readonly SupplierCompoundKey SupplierCompoundKeyOnLinkedSupplierItem;

        /// <summary>
        /// alreadyLinkedSupplierItemId is stored in MatchingLinkedSupplierItemId, and that item's
        /// key in SupplierCompoundKeyOnLinkedSupplierItem; only the row and the matching key reach
        /// the message text.
        /// </summary>
        public PImportFoundMatchingStandardItemLinkedToAnotherSupplierItem(string message, int rowIndex, SupplierCompoundKey supplierCompoundKeyMatching, int matchingLinkedStandardItemId, 
            string matchingLinkedStandardItemValue, int alreadyLinkedSupplierItemId, SupplierCompoundKey supplierCompoundKeyOnAlreadyLinkedSupplierItem) : base(message, rowIndex, supplierCompoundKeyMatching)
        {
            SupplierCompoundKeyMatching = supplierCompoundKeyMatching;
            MatchingLinkedStandardItemId = matchingLinkedStandardItemId;
            MatchingStandarItemValue = matchingLinkedStandardItemValue;
            MatchingLinkedSupplierItemId = alreadyLinkedSupplierItemId;
            SupplierCompoundKeyOnLinkedSupplierItem = supplierCompoundKeyOnAlreadyLinkedSupplierItem;
        }
    }
}
