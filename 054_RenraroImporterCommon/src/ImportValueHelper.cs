/*
 * Builds and converts ImportValue objects. CreateImportValueFromValueSingle turns a stored
 * ValueSingle into an ImportValue by reading the field that matches the feature's data type. For
 * image and file values it relies on HoldsValidImportValue and TryCreateBinaryDataFromValueSingle.
 * The Convert methods turn cell text into binary import values by looking the text up in a
 * BinaryProvider.
 */
using System;
using System.Collections.Generic;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Pims.Api;

namespace Renraro.ImporterCommon
{
    public static class ImportValueHelper
    {
        public static ImportValue CreateImportValueFromValueSingle(ValueSingle valueSingle)
        {
            DataType dataType = valueSingle.Feature.DataType;
            ImportValue result;
            // StringMultiLang and Link both read String, and Html and Memo both read Text. Any
            // data type not listed here throws.
            switch (dataType)
            {
                case DataType.StringMultiLang:
                    result = new ImportValue(valueSingle.String);
                    break;
                case DataType.Html:
                case DataType.Memo:
                    result = new ImportValue(valueSingle.Text);
                    break;
                case DataType.Numeric:
                    result = new ImportValue(valueSingle.Number);
                    break;
                case DataType.Date:
                    result = new ImportValue(valueSingle.Date);
                    break;
                case DataType.Boolean:
                    result = new ImportValue(valueSingle.Boolean);
                    break;
                case DataType.Image:
                case DataType.File:
                    IBinaryData binaryData;
                    // A binary value is built from several ValueSingle fields, so an incomplete
                    // one throws here instead of producing an ImportValue.
                    if (TryCreateBinaryDataFromValueSingle(valueSingle, out binaryData))
                    {
                        result = new ImportValue(binaryData);
                    }
                    else
                    {
                        throw new Exception("ValueSingle does not hold enough data to construct an instance implementing IBinaryData, so it cannot be used to construct ImportValue");
                    }
                    break;
                case DataType.Link:
                    result = new ImportValue(valueSingle.String);
                    break;
                default:
                    throw new Exception(String.Format("{0} {1} not handled by {2}.", "DataType", dataType, "ImportValue"));
            }

            return result;
        }

        /// <summary>
        /// Non-binary values only need a Default. Binary values need BinaryID, a non-empty String
        /// and CheckSum, so a value with BinaryID and String set but no CheckSum returns false.
        /// </summary>
        public static bool HoldsValidImportValue(ValueSingle valueSingle)
        {
            if (!valueSingle.Feature.IsBinary)
            {
                return !(valueSingle.Default == null);
            }
            else
            {
                return valueSingle.BinaryID != null && !String.IsNullOrEmpty(valueSingle.String) && valueSingle.CheckSum != null;
            }
        }

        public static bool TryCreateBinaryDataFromValueSingle(ValueSingle valueSingle, out IBinaryData binaryData)
        {
            // The casts to long and .Value unwrap the nullable fields; BinaryID and CheckSum are checked just
            // before, but FileSize is not, so a missing size throws here.
            binaryData = HoldsValidImportValue(valueSingle) ? new BinaryData(BinaryOrigin.Idx,
                valueSingle.BinaryID.Value, valueSingle.String, valueSingle.FileExtension, valueSingle.Feature.DataType, (long)valueSingle.FileSize, (long)valueSingle.CheckSum,
                valueSingle.ModifiedDate) : null;
            // This is false exactly when HoldsValidImportValue rejected the value.
            return !(binaryData == null);
        }

        /// <summary>
        /// Cells without a matching binary are dropped, so the result can be shorter than the
        /// input. The remaining values keep their input order.
        /// </summary>
        public static List<ImportValue> ConvertCellImportValuesToBinaryImportValues(List<ImportValue> importValues, DataType dataType, BinaryProvider binaryProvider)
        {
            List<ImportValue> result = new List<ImportValue>();
            foreach (ImportValue importValue in importValues)
            {
                ImportValue convertedValue = ConvertCellImportValueToBinaryImportValue(importValue, dataType, binaryProvider);
                if (convertedValue != null)
                {
                    result.Add(convertedValue);
                }
            }

            return result;
        }

        public static ImportValue ConvertCellImportValueToBinaryImportValue(ImportValue importValue, DataType dataType, BinaryProvider binaryProvider)
        {
            ImportValue result;

            // The lookup key is built from the cell text together with the target data type. A
            // found binary is paired with the original cell, and no match yields null instead of
            // an error.
            BinaryCellString binaryCellString = new BinaryCellString(importValue.String, dataType);
            if (binaryProvider.ContainsKey(binaryCellString))
            {
                result = new ImportValue(binaryProvider.GetBinaryData(binaryCellString), importValue.Cell);
            }
            else
            {
                result = null;
            }

            return result;
        }
    }
}
