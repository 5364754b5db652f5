using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pims;
using Pims.Api;
using Pims.Dal;
using Renraro.Utils;
using Renraro.Logging;
using Renraro.Model;
using Serilog;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Containg utility functions to compare values.
    /// </summary>
    public class ValueModifiedChecker
    {
        private Pims.Dal.IBinaries binaries;

        private Dictionary<DataType, ValueEqualityComparer> comparerDictionary = new Dictionary<DataType, ValueEqualityComparer>();

        public ValueModifiedChecker(Pims.Dal.IBinaries binaries = null)
        {
            this.binaries = binaries;
        }

        /// <summary>
        /// Gets comparer for DataType, DataType cannot be Unknown.
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private ValueEqualityComparer getComparer(DataType dataType)
        {
            // Comparers are cached per DataType, so a checker reuses one comparer for all values
            // of a type.
            if (!comparerDictionary.ContainsKey(dataType))
            {
                comparerDictionary.Add(dataType, new ValueEqualityComparer(dataType, StringComparison.Ordinal));
            }

            return comparerDictionary[dataType];
        }

        /// <summary>
        /// Is used to check if SelectableValue has the same value (checks item ids).
        /// </summary>
        /// <param name="valueSingle"></param>
        /// <param name="importedItemId"></param>
        /// <returns>true if the values are different.</returns>
        public bool IsModifiedSelectableValueSingle(ValueSingle valueSingle, Int32 importedItemId)
        {
            return valueSingle.Item != importedItemId;
        }


        /// <summary>
        /// Is used to check if ExplicitValueSingle has the same value.
        /// </summary>
        /// <param name="valueSingle"></param>
        /// <param name="importedValue"></param>
        /// <returns>true if the values are different.</returns>
        public bool IsModifiedExplicitValueSingle(ValueSingle valueSingle, object importedValue)
        {
            return !getComparer(valueSingle.Feature.DataType).Equals(valueSingle.Default, importedValue);
        }


        /// <summary>
        /// Is used to check if BinaryValuesSingle has the same value.
        /// </summary>
        /// <param name="valueSingle"></param>
        /// <param name="binaryStream">A stream for the data.</param>
        /// <returns>true if the values are different.</returns>
        public bool IsModifiedBinaryValueSingle(ValueSingle valueSingle, Stream binaryStream)
        {
            bool valueSingleIsModified;

            if (valueSingle.BinaryID.HasValue)
            {
                // Calculate checksum the same way as it is generated for the database.
                binaryStream.Seek(0, SeekOrigin.Begin);

                var importedFileChecksum = ByteArrayUtils.GetSqlServerBinaryChecksum(StreamUtils.GetBinaryData(binaryStream));

				// binaries is only dereferenced here, so a checker built without an IBinaries can
				// compare stored files only for values that have no BinaryID.
				IBinary binary = binaries.GetBinaryData(valueSingle.BinaryID.Value, false, default(ImageSize), default(BinaryVariantState), 0, null, true);

				valueSingleIsModified = binary.Checksum != importedFileChecksum;
            }
            else
            {
                // A value with no stored binary counts as modified, so any imported file replaces
                // it.
                valueSingleIsModified = true;
            }

            return valueSingleIsModified;
        }


        /// <summary>
        /// Is used to check if an Explicit ValueMultiple contains only the values passed in as importValueList.
        /// </summary>
        /// <param name="valueMultiple"></param>
        /// <param name="importValueList"></param>
        /// <returns>true if the values are different.</returns>
        public bool IsModifiedExplicitValueMultiple(Pims.Api.ValueMultiple valueMultiple, List<object> importValueList)
        {
            // Is modified if there are not the same amount of values.
            List<object> valueMultipleValues = valueMultiple.GetSinglesLanguageInvariant().Select(vs => (object)vs.Default).ToList();
            if (valueMultipleValues.Count != importValueList.Count)
                return true;

            DataType dataType = valueMultiple.CommonFeature.DataType;

            // Both sides are turned into value-to-occurrence-count maps so order is ignored but
            // duplicates still matter: ["a","a","b"] vs ["a","b","b"] has equal counts (3) yet a=2
            // differs from a=1.
            var valueMultipleDictionary = getDictionary(dataType, valueMultipleValues);
            var importedValuesDictionary = getDictionary(dataType, importValueList);
            
            // Checking only stored keys is enough because the counts already matched: if every
            // stored key has the same multiplicity, the imported list cannot hold anything extra.
            var unmodified = valueMultipleDictionary.All(kvp =>
                                                        {
                                                            return importedValuesDictionary.ContainsKey(kvp.Key) &&
                                                                    importedValuesDictionary[kvp.Key] == kvp.Value;
                                                        });
            return !unmodified;
        }

        /// <summary>
        /// Is used to check if a Selectable ValueMultiple contains only the values passed in as importedItemIds.
        /// </summary>
        /// <param name="valueMultiple"></param>
        /// <param name="importedItemIds"></param>
        /// <returns>true if the values are different.</returns>
        public bool IsModifiedSelectableValueMultiple(Pims.Api.ValueMultiple valueMultiple, DistinctList<int> importedItemIds)
        {
            // Assumes every stored single has an Item; a single with a null Item throws here.
            List<int> valueMultipleItemIds = valueMultiple.GetSinglesLanguageInvariant().Select(vs => vs.Item.Value).ToList();

            // If Count differs ValueMultiple has been changed.
            if (valueMultipleItemIds.Count != importedItemIds.Count)
                return true;

            // Containment against a distinct list plus equal counts means equality only if the
            // stored ids are distinct too; stored [1,1] vs imported [1,2] reads as unmodified.
            return !(valueMultipleItemIds.All(id => importedItemIds.Contains(id)));
        }

        private Dictionary<object, int> getDictionary(DataType dataType, List<object> values)
        {
            ValueEqualityComparer comparer = getComparer(dataType);

            Dictionary<object, int> retDict = new Dictionary<object, int>(values.Count, comparer);

            // Create dictionary, like this (example shows datatype text)
            // {"a", 2}, {"b", 1}
            foreach (object value in values)
            {
                if (retDict.ContainsKey(value))
                {
                    ++retDict[value];
                }
                else
                {
                    retDict.Add(value, 1);
                }
            }

            return retDict;
        }
    }

    /// <summary>
    /// Is used to compare equality for supplied Data Type.
    /// </summary>
    public class ValueEqualityComparer : IEqualityComparer<object>
    {
        public readonly DataType DataType;
        private readonly StringComparison stringComparison;
        private readonly StringComparer stringComparer;

        public ValueEqualityComparer(DataType dataType, StringComparison stringComparison)
        {
            this.DataType = dataType;
            this.stringComparison = stringComparison;
            this.stringComparer = StringCompareHelper.GetStringComparer(stringComparison);
        }

        private static List<DataType> stringBasedDataType = new List<DataType>() { DataType.Text, DataType.Html, DataType.Enum };

        public bool Equals(object x, object y)
        {
            try
            {
                // Null short-circuits only for non-string types; for text-like types null is read
                // as "" below, so null equals "".
                if (!stringBasedDataType.Contains(DataType))
                {
                    if (x == null || y == null) return x == y;
                }

                switch (DataType)
                {
                    case DataType.Text:
                    case DataType.Html:
                    case DataType.Enum:
                        return objectAsString(x).Equals(objectAsString(y), stringComparison);
                    case DataType.Double:
                        return objectAsDouble(x).Equals(objectAsDouble(y));
                    case DataType.Date:
                        // Only the calendar date is compared; two values on the same day with
                        // different times are equal.
                        return objectAsDate(x).Equals(objectAsDate(y));
                    case DataType.Boolean:
                        return objectAsBoolean(x).Equals(objectAsBoolean(y));
                    default:
                        // Any DataType not listed, such as Unknown, throws rather than comparing.
                        throw new Exception(string.Format("{0} {1} not handled by {2}.", "DataType", DataType, "ValueEqualityComparer"));
                }
            }
            catch (InvalidCastException)
            {
                // Raised when a value is not the CLR type the DataType expects, e.g. an int for
                // Double.
                throw new PImportInternalException(string.Format("Variable must hold a type compatible with {0}. Instead it held a {1}.", DataType, x.GetType()));
            }
        }

        private string objectAsString(object o)
        {
            return (string)o ?? "";
        }

        private static double objectAsDouble(object o)
        {
            return (double)o;
        }

        private static DateTime objectAsDate(object o)
        {
            return ((DateTime)o).Date;
        }

        private static bool objectAsBoolean(object o)
        {
            return (bool)o;
        }

        /// <summary>
        /// Hashes must agree with Equals: text goes through the same string comparer, dates hash
        /// only the date part.
        /// </summary>
        public int GetHashCode(object o)
        {
            switch (DataType)
            {
                case DataType.Text:
                case DataType.Enum:
                case DataType.Html:
                    return stringComparer.GetHashCode(objectAsString(o));
                case DataType.Double:
                    return objectAsDouble(o).GetHashCode();
                case DataType.Date:
                    return objectAsDate(o).GetHashCode();
                default:
                    // Boolean and other types share hash 0; that is still consistent with Equals,
                    // just slower in a dictionary.
                    return 0;
            }
        }
    }
}
