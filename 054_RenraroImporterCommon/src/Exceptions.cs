/*
 * Declares the import error types, each of which only passes context to a base exception and
 * stores nothing else except where noted. They fall into groups by the base they extend.
 * Cell-based errors carry a Cell. Feature-name errors carry a Cell, a feature name and an optional
 * CommonImportKey. Column errors carry a column index, and key errors carry a Cell and a key.
 * PImportUniqueValueViolationInImportedData uses a two-cell base, and
 * NoImportFormatChosenException extends Exception directly. Catch blocks can tell cases apart by
 * type, and the location data lets them point at the offending cell or column.
 */
using System;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.Properties;
using Renraro.Model.Resources;
using Renraro.Model.ImporterStandardItems;
using Renraro.Model.ImporterCommon.MetaModel;
using Pims.Api;
using Pims.Dal;

namespace Renraro.ImporterCommon
{

    /// <summary>
    /// Cell-only error; the message and cell go unchanged to PCommonCellBaseException.
    /// </summary>
    public class PImportCellValueForKeyCouldNotBeInterpretedAsAnInteger : PCommonCellBaseException {
        public PImportCellValueForKeyCouldNotBeInterpretedAsAnInteger(string message, Cell cell) : base(message, cell) {
        }
    }
    
    public class PImportCellValueCouldNotBeReadAsInteger : PCommonCellBaseException {
        public PImportCellValueCouldNotBeReadAsInteger(string message, Cell cell) : base(message, cell) {
        }
    }
        
    public class PImportCellValueMayNotContainMultipleValues : PCommonCellBaseException {
        public PImportCellValueMayNotContainMultipleValues(string message, Cell cell) : base(message, cell) {
        }
    }

    public class PImportParentPathContainsBlank : PCommonCellBaseException {
        public PImportParentPathContainsBlank(string message, Cell cell) : base(message, cell) {
        }
    }

    /// <summary>
    /// Passes null as the key, so only the cell and feature name identify where it happened; most
    /// feature-name errors below do the same.
    /// </summary>
    public class PImportStringValueCannotBeInterpretedAsDataType : PCommonCellFeatureNameException {
        public PImportStringValueCannotBeInterpretedAsDataType(string message, Cell cell, string featureName)
            : base(message, cell, featureName, null) {
        }
    }
    
    /// <summary>
    /// Has no cell, column or feature context; it carries only a message.
    /// </summary>
    public class NoImportFormatChosenException : Exception {
        public NoImportFormatChosenException(string message)
            : base(message) {
        }
    }

    public class PImportImportingToNotExistingSelectableValue : PCommonCellFeatureNameException {
        public PImportImportingToNotExistingSelectableValue(string message, Cell cell, string featureName)
            : base(message, cell, featureName, null) {
        }
    }

    public class PImportImportingToNotExistingItemIdOrWrongType : PCommonCellFeatureNameException {
        public PImportImportingToNotExistingItemIdOrWrongType(string message, Cell cell, string featureName)
            : base(message, cell, featureName, null) {
        }
    }

    /// <summary>
    /// Column-level errors report a column index rather than a cell, so they concern the column
    /// header, not a single value.
    /// </summary>
    public class PImportNotAllowedToUseIdDesignatorForImportingExplicitFeatures : PCommonColumnBaseException {
        public PImportNotAllowedToUseIdDesignatorForImportingExplicitFeatures(string message, int columnIndex) : base(message, columnIndex) {
        }
    }

    public class PImportNotAllowedToSpecifyBothLanguageAndId : PCommonColumnBaseException {
        public PImportNotAllowedToSpecifyBothLanguageAndId(string message, int columnNo) : base(message, columnNo) {
        }
    }

    public class PImportAmbiguousSelectableValue : PCommonCellFeatureNameException {
        public PImportAmbiguousSelectableValue(string message, Cell cell, string featureName)
            : base(message, cell, featureName, null) {
        }
    }

    public class PImportMultipleValuesCannotBeImportedIntoSingleValue : PCommonCellFeatureNameException {
        public PImportMultipleValuesCannotBeImportedIntoSingleValue(string message, Cell cell, string featureName)
            : base(message, cell, featureName, null) {
        }
    }

    /// <summary>
    /// Unlike most feature-name errors, this one passes the CommonImportKey on to the base.
    /// </summary>
    public class PImportImportingSelectableValueThatHasDuplicateValuesInImportFile : PCommonCellFeatureNameException {
        public PImportImportingSelectableValueThatHasDuplicateValuesInImportFile(string message, Cell cell, string featureName, CommonImportKey key)
            : base(message, cell, featureName, key) {
        }
    }

    /// <summary>
    /// Key-based errors carry a cell and key but no feature name.
    /// </summary>
    public class PImportFeatureValidationFailed : PCommonCellKeyBaseException {
        public PImportFeatureValidationFailed(string message, Cell cell, CommonImportKey key) : base(message, cell, key) {
        }
    }

    public class PImportFeatureValidationFailedKeyCantBeIgnored : PCommonCellKeyBaseException {
        public PImportFeatureValidationFailedKeyCantBeIgnored(string message, Cell cell, CommonImportKey key) : base(message, cell, key) {
        }
    }
   
    /// <summary>
    /// Gives two cells, cellX and cellY, to a two-cell base. It also stores the value that matched
    /// and a count, which only this constructor sets.
    /// </summary>
    public class PImportUniqueValueViolationInImportedData : PCommonTwoCellFeatureNameException {
        public string MatchingValue { get; }
        public int Count { get; }
        public PImportUniqueValueViolationInImportedData(string message, Cell cellX, Cell cellY, string featureName, string matchingValue, int count) 
            : base(message, cellX, cellY, featureName) {
            MatchingValue = matchingValue;
            Count = count;
        }
    }

    /// <summary>
    /// Like the type above, but with a single cell and a null key; MatchingValue and Count are set
    /// once in the constructor and are read-only afterwards.
    /// </summary>
    public class PImportUniqueKeyViolationInDatabase : PCommonCellFeatureNameException {
        public string MatchingValue { get; }
        public int Count { get; }
        public PImportUniqueKeyViolationInDatabase(string message, Cell cellX, string featureName, string matchingValue, int count) 
            : base(message, cellX, featureName, null) {
            MatchingValue = matchingValue;
            Count = count;
        }
    }

    /// <summary>
    /// Also forwards its key to the base, like the duplicate-values error.
    /// </summary>
    public class PImportErrorAssigningValueToFeature : PCommonCellFeatureNameException {
        public PImportErrorAssigningValueToFeature(string message, Cell cell, string featureName, CommonImportKey key)
            : base(message, cell, featureName, key) {
        }
    }

    public class PImportStringTooLong : PCommonCellFeatureNameException {
        public PImportStringTooLong(string message, Cell cell, string featureName)
            : base(message, cell, featureName, null) {
        }
    }
    
    public class PImportFileNameTooLong : PCommonCellFeatureNameException {
        public PImportFileNameTooLong(string message, Cell cell, string featureName)
            : base(message, cell, featureName, null) {
        }
    }
    
    public class PImportAmbiguousValueInParentChain : PCommonCellBaseException {
        public PImportAmbiguousValueInParentChain(string message, Cell cell) : base(message, cell) {
        }
    }

    /// <summary>
    /// Internal variants take only a message; PImportAmbiguousValueInParentChain is the
    /// cell-carrying counterpart of this one.
    /// </summary>
    public class PImportAmbiguousValueInParentChainInternal : PImportInternalException {
        public PImportAmbiguousValueInParentChainInternal(string message) : base(message) {
        }
    }
    
    public class PImportValueNotFound : PImportInternalException {
        public PImportValueNotFound(string message) : base(message) {
        }
    }

    /// <summary>
    /// Cell-only, like the other PCommonCellBaseException subclasses.
    /// </summary>
    public class PImportKeyDuplicate : PCommonCellBaseException {
        public PImportKeyDuplicate(string message, Cell cell) : base(message, cell) {
            
        }
    }

}
