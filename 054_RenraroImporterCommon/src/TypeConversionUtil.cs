/*
 * Converts raw spreadsheet cell values (strings, numbers, dates, booleans or empties) into
 * ImportValue lists for a feature's data type, and classifies cells as empty, delete markers or
 * false. The main path is getImportValues: strings may be split on semicolons into several values
 * and on pipes into hierarchical paths, and each piece is then parsed for the data type.
 * Non-string cells are accepted when their type matches, when they are 0/1 for a boolean feature,
 * or are rendered as text for string and binary features. Separate helpers read item ids, parent
 * ids and stage ids as integers. Parse failures are rethrown as import exceptions that carry the
 * cell and feature name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.CommonImportExport;
using Renraro.CommonStandardItemsImportExport;
using Renraro.Model;
using Renraro.Model.DataDB;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Renraro.Utils;

namespace Renraro.ImporterCommon
{
    public static class TypeConversionUtil
    {
        public static bool IsEmptyValue(object cellValue)
        {
            // A cell counts as empty when it is null, when its type code is classified as empty,
            // or when it is exactly the empty string.
            return cellValue == null || TypeCodeUtil.GetTypeCodeFromValue(cellValue).IsEmptyType() || (TypeCodeUtil.GetTypeCodeFromValue(cellValue).IsString() && ((string) cellValue) == string.Empty);
        }

        public static bool IsDeleteValue(object cellValue)
        {
            // Only string cells can be delete markers, matched case-insensitively against
            // CommonConstants.DeleteValues, so a numeric cell never means delete.
            var cellValueAsString = cellValue as string;
            return cellValueAsString != null && IsDeleteValueString(cellValueAsString);
        }

        public static bool IsDeleteValueString(string cellValue)
        {
            return string.Equals(cellValue, CommonConstants.DeleteValues, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsFalse(object cellValue, Cell cell)
        {
            // The cell is parsed as one boolean with no converter, which the boolean paths never
            // use. The result is true only for exactly one false value, so an empty cell returns
            // false. For example, numeric 0 or the string "0" returns true.
            var importValues = GetImportValues(cellValue, DataType.Boolean, MultiValueHierarchyKind.None, null, "(Unknown Feature)", cell);
            return importValues.Count == 1 && !importValues.Single().Boolean;
        }

        public static bool IsCurrentValueToBeDeleted(object cellValue, EmptyCellHandling emptyCellHandling)
        {
            // A delete marker always deletes; an empty cell deletes only when EmptyCellHandling is
            // Delete.
            return IsDeleteValue(cellValue) || (IsEmptyValue(cellValue) && emptyCellHandling == EmptyCellHandling.Delete);
        }

        public static bool IsImportValueIsEmptyAndEmptyCellHandlingIsKeepValues(object importValue, EmptyCellHandling emptyCellHandling)
        {
            // True when an empty cell should leave the existing value untouched
            // (EmptyCellHandling.Ignore).
            return IsEmptyValue(importValue) && emptyCellHandling == EmptyCellHandling.Ignore;
        }

        public static DistinctList<IBinaryCellString> ConvertImportValueListToBinaryCellString(List<ImportValue> importValueList, Cell cell, DataType dataType)
        {
            var distinctList = new DistinctList<IBinaryCellString>();
            try
            {
                // Each value's String is wrapped as a BinaryCellString, and the invalid
                // URL/path/file name error is rethrown with the cell's location added.
                distinctList.AddRange(importValueList.Select(pv=>new BinaryCellString(pv.String, dataType, cell)));
            }
            catch (PImportStringFoundIsNotValidUrlPathOrFileName e)
            {
                throw new PImportStringFoundIsNotValidUrlPathOrFileNameCell(string.Format("Value '{0}' found in cell {1} cannot be interpreted as neither a url, a path or a file name", e.CellString, cell), cell, e.CellString);
            }
            return distinctList;
        }

        public static List<ImportValue> GetCellValueAsImportValues(object cellValue, FeatureNameLanguageExt featureNameLanguageExt, DataType dataType, MultiValueHierarchyKind multiValueHierarchyKind, ICommonTypesConverter converter, Cell cell, out LookupKind lookupKind)
        {
            // The lookup kind taken from the feature column decides whether the cell holds values
            // or item ids; it is also handed back to the caller through the out parameter.
            lookupKind = featureNameLanguageExt.GetLookupKind();
            switch (lookupKind)
            {
                case LookupKind.ByValue:
                    return GetImportValues(cellValue, dataType, multiValueHierarchyKind, converter, featureNameLanguageExt.Name, cell);
                case LookupKind.ById:
                    return GetItemIdImportValues(cellValue, featureNameLanguageExt.Name, cell);
                default:
                    throw new Exception($"Unknown {nameof(LookupKind)} '{lookupKind}'");
            }
        }

        public static List<ImportValue> GetImportValues(object cellValue, DataType dataType, MultiValueHierarchyKind multiValueHierarchyKind, ICommonTypesConverter converter, string featureName, Cell cell)
        {
            return getImportValues(cellValue, dataType, multiValueHierarchyKind, converter, featureName, cell);
        }

        public static ImportValue GetParentPathAsImportValue(object cellValue, KeyInfo keyInfo, ICommonTypesConverter converter, ParentFromOrToKind parentFromOrToKind, Cell cell)
        {
            string parentDesignator = CommonConstants.GetParentDesignatorFromKindAndFromAndTo(ParentDesignatorKind.ParentPath, parentFromOrToKind);
            // Only the Hierarchical flag is passed, not MultiValue, so semicolons are never split
            // and the whole cell is read as one pipe-separated path.
            List<ImportValue> importValues = getImportValues(cellValue, keyInfo.DataType, MultiValueHierarchyKind.Hierarchical, converter, parentDesignator, cell);
            if (importValues.Count > 1)
            {
                if (keyInfo.HasIdDesignator)
                {
                    throw new PImportCellValueCouldNotBeReadAsInteger(string.Format("The value '{0}' supplied for {1} could not be read as an integers/item id.", cellValue, parentDesignator), cell);
                }

                throw new PImportCellValueMayNotContainMultipleValues(string.Format("The value '{0}' supplied for {1} may not contain multiple values", cellValue, parentDesignator), cell);
            }
            // An empty cell yields null rather than an empty path.
            return importValues.Count == 1 ? importValues.Single() : null;
        }

        private static List<ImportValue> getImportValues(object cellValue, DataType dataType, MultiValueHierarchyKind multiValueHierarchyKind, ICommonTypesConverter converter, string featureName, Cell cell)
        {
            var importValues = new List<ImportValue>();
            // An empty cell produces an empty list, never a list holding a null value.
            if (!IsEmptyValue(cellValue))
            {
                var typeCode = TypeCodeUtil.GetTypeCodeFromValue(cellValue);

                if (typeCode.IsString())
                {
                    var cellValueAsString = ((string) cellValue);
                    // With no flags the whole string becomes one value, so any semicolon or pipe
                    // stays inside it.
                    if (multiValueHierarchyKind == MultiValueHierarchyKind.None)
                    {
                        importValues.Add(convertSingleStringCellValueToImportValue(cellValueAsString, dataType, converter, featureName, cell));
                    } else
                    {
                        // For example, MultiValue|Hierarchical and "a|b;c" give ["a|b", "c"],
                        // which become a path [a, b] with AllowHierarchy and a path [c] with
                        // MustBeFlat.
                        var stringValues = multiValueHierarchyKind.HasFlag(MultiValueHierarchyKind.MultiValue) ? splitSemicolonSeparatedCellValue(cellValueAsString, featureName, cell) : new List<string> {cellValueAsString};
                        if (multiValueHierarchyKind.HasFlag(MultiValueHierarchyKind.Hierarchical))
                        {
                            foreach (var stringValue in stringValues)
                            {
                            HierarchyBehavior parsedPipeValuesHierarchyBehavior;
                            // Each path element is converted separately for the data type, so the
                            // elements of a Decimal feature's path are numbers.
                            var hierarchicalValuePath = splitPipeSeparetedCellValue(featureName, cell, stringValue, out parsedPipeValuesHierarchyBehavior).Select(sp=>convertSingleStringCellValueToImportValue(sp, dataType, converter, featureName, cell)).ToList();
                            var hieararchicalImportValue = new ImportValue(hierarchicalValuePath, parsedPipeValuesHierarchyBehavior, null);
                            importValues.Add(hieararchicalImportValue);
                            }
                        } else
                        {
                            importValues.AddRange(stringValues.Select(singleString =>
                            {
                                return convertSingleStringCellValueToImportValue(singleString, dataType, converter, featureName, cell);
                            }));

                        }
                    }
                } 
                else
                {
                    // Non-string cells are never split. For hierarchical kinds the single value is
                    // wrapped as a one-element flat path, so callers get the same shape as for a
                    // string cell.
                    var importValue = convertNonStringCellValueToImportValueOfDataType(cellValue, dataType, converter, featureName, cell, typeCode);
                    if (multiValueHierarchyKind.HasFlag(MultiValueHierarchyKind.Hierarchical))
                    {
                        importValue = new ImportValue(new List<ImportValue>{importValue}, HierarchyBehavior.MustBeFlat, null);
                    }
                    importValues.Add(importValue);
                }
            }
            return importValues;
        }

        private static ImportValue convertNonStringCellValueToImportValueOfDataType(object cellValue, DataType dataType, ICommonTypesConverter converter, string featureName, Cell cell, TypeCode typeCode)
        {
            ImportValue importValue;
            // Checks run in order: exact type match, then 0/1 for booleans, then a text rendering
            // for string and binary features. For example, 3.5 into a String feature becomes
            // converter.DoubleToString(3.5).
            if (doesCellValueMatchDataType(cellValue, dataType))
            {
                importValue = convertCellValueToImportValue(cellValue, cell);
            } else {
                bool newBoolValue;
                if (isCellValueCompatibleWithDataType(cellValue, dataType, out newBoolValue))
                {
                    importValue = new ImportValue(newBoolValue, cell);
                } else {
                    if (IsStringDataType(dataType) || IsBinaryDataType(dataType))
                    {
                        importValue = new ImportValue(getCellValueAsRenraroString(cellValue, converter, cell, featureName), cell);
                    } else
                    {
                        // Reached, for example, by a date cell for a Decimal feature or by a
                        // number other than 0/1 for a Boolean feature.
                        throw new PImportIncompatibleType(
                            string.Format(
                                "The value '{0}' in cell {1} of type {2} is not compatible with feature {3} of type {4}.",
                                cellValue, cell, typeCode, featureName, dataType), cell, featureName);
                    }
                }
            }
            return importValue;
        }

        public static List<ImportValue> GetItemIdImportValues(object value, string featureName, Cell cell)
        {
            List<int> itemIds;
            if (IsEmptyValue(value))
            {
                itemIds = new List<int>();
            }
            else
            {
                try
                {
                    // The try also covers the semicolon split, so blank-element and delete-mix
                    // errors from the split come out as this integer-list exception.
                    if (TypeCodeUtil.GetTypeCodeFromValue(value).IsString())
                    {
                        // For example, "4;7" gives [4, 7]; "4;x" fails in Convert.ToInt32 and is
                        // rethrown below.
                        itemIds = new List<int>(splitSemicolonSeparatedCellValue((string)value, featureName, cell).Select(s => Convert.ToInt32(s)));
                    }
                    else
                    {
                        // A numeric cell gives one id; Convert.ToInt32 rounds a double to the
                        // nearest integer, with halves going to the even integer, so 4.5 gives 4.
                        itemIds = new List<int> { Convert.ToInt32(value) };
                    }
                }
                catch
                {
                    throw new PImportCellValueCouldNotBeReadAsASemicolonSeparatedListOfIntegers(String.Format("The value '{0}' supplied for feature {1} could not be read as a semi-colon separated list of integers/item ids.", value, featureName), cell, featureName);
                }
            }
            // Every id is marked ImportValueKind.Id so later matching uses it as an item id rather
            // than as a value.
            return itemIds.Select(id => new ImportValue(id, ImportValueKind.Id, cell)).ToList();
        }

        public static ImportValue GetParentAsImportValue(object cellValue, KeyInfo keyInfo, ICommonTypesConverter converter, ParentFromOrToKind parentFromOrToKind, Cell cell)
        {
            string parentDesignator = CommonConstants.GetParentDesignatorFromKindAndFromAndTo(ParentDesignatorKind.Parent, parentFromOrToKind);
            // With no split flags a cell gives at most one value; an empty cell gives null.
            List<ImportValue> importValues = getImportValues(cellValue, keyInfo.DataType, MultiValueHierarchyKind.None, converter, parentDesignator, cell);
            if (importValues.Count > 1)
            {
                throw new PImportCellValueMayNotContainMultipleValues(string.Format("The value '{0}' supplied for {1} may not contain multiple values", cellValue, parentDesignator), cell);
            }
            return importValues.Count == 1 ? importValues.Single() : null;
        }

        public static ImportValue GetParentIdImportValue(object value, Cell cell)
        {
            // An empty cell means no parent id and yields null instead of throwing.
            if (IsEmptyValue(value))
            {
                return null;
            }
            try
            {
                return new ImportValue(Convert.ToInt32(value), ImportValueKind.ParentId, cell);
            }
            catch
            {
                throw new PImportCellValueCouldNotBeReadAsInteger(string.Format("The value '{0}' supplied for {1} could not be read as an integer (item id).", value, "ParentIdDesignator"), cell);
            }
        }

        public static int GetStageIdFromCellValue(object value, Cell cell)
        {
            try
            {
                // There is no empty check here; Convert.ToInt32 returns 0 for a null reference,
                // and any conversion error is rethrown with the cell.
                return Convert.ToInt32(value);
            }
            catch
            {
                throw new PImportCellValueCouldNotBeReadAsInteger(String.Format("The value '{0}' supplied for Stage Feature could not be read as an integer (item id).", value), cell);
            }
        }

        private static string getCellValueAsRenraroString(object cellValue, ICommonTypesConverter converter, Cell cell, string featureName)
        {
            // The cell is first normalised (numbers to double, dates to their date part, strings
            // to CRLF line endings) and then rendered as text through the converter.
            var cellValueAsImportValue = convertCellValueToImportValue(cellValue, cell);
            return getImportValueAsString(cellValueAsImportValue, converter, cell, featureName);
        }

        private static string getImportValueAsString(ImportValue importValue, ICommonTypesConverter converter, Cell cell, string featureName)
        {
            var valueOrNullObject = importValue.Default;
            var typeCode = TypeCodeUtil.GetTypeCodeFromValue(valueOrNullObject);
            string retval;
            try
            {
                // Only the four internal representations that convertCellValueToImportValue
                // produces are accepted; a char becomes a string before this point.
                switch (typeCode)
                {
                    case TypeCode.String:
                        retval = (string)valueOrNullObject;
                        break;
                    case TypeCode.Double:
                        retval = converter.DoubleToString((double)valueOrNullObject);
                        break;
                    case TypeCode.DateTime:
                        retval = converter.DateToToString((DateTime)valueOrNullObject);
                        break;
                    case TypeCode.Boolean:
                        retval = ((bool)valueOrNullObject).ToString();
                        break;
                    default:
                        throw new PImportInternalCellException(
                            String.Format(
                                "Internal object representing a Renraro-value must be either {0}, {1}, {2} or {3} but was {4}.",
                                TypeCode.String, TypeCode.Double, TypeCode.DateTime, TypeCode.Boolean, typeCode), cell, null);
                }
            }
            catch (NoImportFormatChosenException e)
            {
                throw new PImportStringValueCannotBeInterpretedAsDataType(e.Message, cell, featureName);
            }
            return retval;
        }

        private static bool isCellValueCompatibleWithDataType(object cellValue, DataType dataType, out bool newBoolValue)
        {
            var isCompatible = false;
            newBoolValue = false;
            // Only a Boolean feature fed a numeric cell can be compatible; every other case
            // returns false with newBoolValue false.
            if (dataType == DataType.Boolean && TypeCodeUtil.GetTypeCodeFromValue(cellValue).IsNumericType())
            {
                var doubleValue = Convert.ToDouble(cellValue);
                // Excel and Libre/Open-office does not have boolean values. They use 1 and 0, so translate to bool values
                isCompatible = doubleValue == 0 || doubleValue == 1;
                if (isCompatible)
                {
                    // For example, 1.0 gives true and 0 gives false; 2 is incompatible and falls
                    // through to the incompatible-type error.
                    newBoolValue = doubleValue == 1;
                }
            }
            return isCompatible;
        }

        private static bool doesCellValueMatchDataType(object cellValue, DataType dataType)
        {
            var typeCode = TypeCodeUtil.GetTypeCodeFromValue(cellValue);
            // Any numeric type matches Decimal and only a date matches Date, so a number for a
            // Date feature is never treated as a match.
            if ((typeCode.IsString() && IsStringDataType(dataType))
                || (typeCode.IsNumericType() && dataType == DataType.Decimal)
                || (typeCode.IsDateTimeType() && dataType == DataType.Date)
                || (TypeCodeUtil.GetTypeCodeFromValue(cellValue).IsBooleanType() && dataType == DataType.Boolean))
            {
                return true;
            }
            return false;
        }

        public static bool IsStringDataType(DataType dataType)
        {
            // These four types take the line-ending normalisation and the text fallback for
            // non-string cells.
            return dataType == DataType.String
                   || dataType == DataType.LongString
                   || dataType == DataType.Url
                   || dataType == DataType.Path;
        }

        public static bool IsBinaryDataType(DataType dataType)
        {
            // File and Image also take the text fallback but keep their strings without
            // line-ending normalisation.
            return dataType == DataType.File || dataType == DataType.Image;
        }

        private static ImportValue convertSingleStringCellValueToImportValue(string cellValueAsString, DataType dataType, ICommonTypesConverter converter, string featureName, Cell cell)
        {
            ImportValue importValue;
            try
            {
                switch (dataType)
                {
                    case DataType.File:
                    case DataType.Image:
                        // File and Image strings are kept exactly as written.
                        importValue = new ImportValue(cellValueAsString, cell);
                        break;
                    case DataType.String:
                    case DataType.LongString:
                    case DataType.Url:
                    case DataType.Path:
                        // Text types get lone LF line breaks turned into CRLF.
                        importValue = new ImportValue(replaceNwithRN(cellValueAsString), cell);
                        break;
                    case DataType.Decimal:
                        importValue = new ImportValue(converter.StringToDouble(cellValueAsString), cell);
                        break;
                    case DataType.Date:
                        importValue = new ImportValue(converter.StringToDate(cellValueAsString), cell);
                        break;
                    case DataType.Boolean:
                        // "1" gives true and "0" gives false without calling Boolean.Parse. Other
                        // strings go to Boolean.Parse, which accepts "true"/"false" in any case
                        // and throws FormatException for others, such as "yes".
                        importValue = new ImportValue((cellValueAsString == "1") || (cellValueAsString != "0" && Boolean.Parse(cellValueAsString)), cell);
                        break;
                    default:
                        throw new PImportUnsupportedDataType(
                            string.Format("Importer does not support importing data into features of type {0} as feature {1} is.", dataType, featureName), cell, featureName);
                }
            }
            catch (FormatException e)
            {
                throw new PImportStringValueCannotBeInterpretedAsDataType(
                    string.Format("The string '{0}' cannot be interpreted as a '{1}'. Error message was '{2}'", cellValueAsString, dataType, e.Message), cell, featureName);
            }
            catch (NoFormatChosenException e)
            {
                throw new PImportStringValueCannotBeInterpretedAsDataType(e.Message, cell, featureName);
            }
            return importValue;
        }

        private static ImportValue convertCellValueToImportValue(object cellValue, Cell cell)
        {
            var typeCode = TypeCodeUtil.GetTypeCodeFromValue(cellValue);
            ImportValue importValue;
            if (typeCode.IsString())
            {
                importValue = new ImportValue(replaceNwithRN(cellValue), cell);
            }
            else if (typeCode.IsChar())
            {
                importValue = new ImportValue(Convert.ToString(cellValue), cell);
            }
            else if (typeCode.IsNumericType())
            {
                // Every numeric type code, integers included, is stored as a double.
                importValue = new ImportValue(Convert.ToDouble(cellValue), cell);
            }
            else if (typeCode.IsDateTimeType())
            {
                // The time of day is dropped and only the date part is kept.
                importValue = new ImportValue(((DateTime)cellValue).Date, cell);
            }
            else if (typeCode.IsBooleanType())
            {
                importValue = new ImportValue((bool) cellValue, cell);
            }
            else
            {
                throw new PImportTypeFoundInDataTableNotSupported(string.Format("Type cell value in cell {0} is of type code {1} is not supported by importer (string-value: {2}).", cell, typeCode, cellValue.ToString()), cell);
            }
            return importValue;
        }

        private static string replaceNwithRN(object cellValue)
        {
            // The lookbehind leaves existing CRLF pairs alone, so "a\nb\r\nc" becomes
            // "a\r\nb\r\nc".
            return System.Text.RegularExpressions.Regex.Replace((string)cellValue, @"(?<!\r)\n", "\r\n");
        }

        private static List<string> splitPipeSeparetedCellValue(string featureName, Cell cell, string stringValue, out HierarchyBehavior hierarchyBehavior)
        {
            // A leading empty segment marks a path that starts with a pipe. It is removed but
            // still allows hierarchy: "|a" gives [a] with AllowHierarchy, "a" gives MustBeFlat,
            // "a|b" gives AllowHierarchy, and "a||b" throws.
            var sp = SplitAndEscapeStringUtil.SplitStringOnPipe(stringValue);
            var startWithEmpty = false;
            if (sp.Any() && string.IsNullOrEmpty(sp[0]))
            {
                sp.RemoveAt(0);
                startWithEmpty = true;
            }
            if (sp.Any(pe => string.IsNullOrEmpty(pe)))
            {
                throw new PImportHierarchicalValueContainsBlank(string.Format("The cell {0} contains a path of which at least one path-element is blank.", cell), cell, featureName);
            }
            hierarchyBehavior = (startWithEmpty || sp.Count >= 2) ? HierarchyBehavior.AllowHierarchy : HierarchyBehavior.MustBeFlat;                        
            return sp;

        }

        private static List<string> splitSemicolonSeparatedCellValue(string cellValueAsString, string featureName, Cell cell)
        {
            var sp = SplitAndEscapeStringUtil.SplitStringOnSemicolon(cellValueAsString);
            // Blank elements such as the middle one in "a;;b" are rejected.
            if (sp.Any(sv => string.IsNullOrEmpty(sv)))
            {
                throw new PImportMultiValueContainsBlank(string.Format("The cell {0} contains multiple values of which at least one is blank.", cell), cell, featureName);
            }

            if (sp.Count > 1)
            {
                // A delete marker is allowed only on its own; "x;<delete marker>" is rejected,
                // while a lone marker passes through as one value.
                if (sp.Any(sv => IsDeleteValue(sv)))
                {
                    throw new PImportMultiValueCantMixDeleteValuesWithOtherValues(string.Format("The cell {0} contains a mix of values combined with {1}. This is not allowed.", cell, CommonConstants.DeleteValues), cell, featureName);
                }

            }
            return sp;
        }

        public static string ConvertCellValueToString(object cellValue, ICommonTypesConverter converter)
        {
            // This mirrors convertCellValueToImportValue but produces text directly, returning
            // null for an empty type code.
            var typeCode = TypeCodeUtil.GetTypeCodeFromValue(cellValue);
            string retval;
            if (typeCode.IsEmptyType())
            {
                retval = null;
            }
            else if (typeCode.IsString())
            {
                retval = replaceNwithRN(cellValue);
            }
            else if (typeCode.IsChar())
            {
                retval = Convert.ToString(cellValue);
            }
            else if (typeCode.IsIntegerType())
            {
                // Integer types are written through Int64 so no decimal separator appears, e.g. 42
                // gives "42", while 4.5 goes through converter.DoubleToString.
                retval = Convert.ToInt64(cellValue).ToString();
            }
            else if (typeCode.IsNumericType())
            {
                var d = Convert.ToDouble(cellValue);
                retval = converter.DoubleToString(d);
            }
            else if (typeCode.IsDateTimeType())
            {
                var dateTime = ((DateTime)cellValue).Date;
                retval = converter.DateToToString(dateTime);
            }
            else if (typeCode.IsBooleanType())
            {
                retval = (((bool)cellValue)).ToString();
            }
            else
            {
                // Unsupported types raise a plain FormatException here, unlike the cell-specific
                // import exceptions elsewhere.
                throw new FormatException(string.Format("Type {0} found in DataTable not supported by importer", typeCode));
            }
            return retval;
        }

        public static MultiValueHierarchyKind GetMultiValueHierarchyKind(bool multiValue, bool allowHierarchy)
        {
            // The flags are combined: true/true gives MultiValue|Hierarchical, and false/false
            // gives the zero value that getImportValues treats as no splitting.
            return (multiValue ? MultiValueHierarchyKind.MultiValue : 0) | (allowHierarchy ? MultiValueHierarchyKind.Hierarchical : 0);
        }
    }
}
