/*
 * Decides whether imported values differ from what is already stored for an item, and each
 * Modified method is the negation of a matching equality check. Explicit values are turned into
 * ImportValues and compared with a comparer cached for each data type. Selectable values are
 * compared by item id, and binaries by a SQL Server style checksum read through the injected
 * IBinaries. Multi-valued checks first compare counts, then compare either in order or by counting
 * each value regardless of order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Api;
using System.IO;
using Pims.Dal;
using Renraro.Utils;
using Renraro.Model.ImporterCommon;
using Renraro.Model;


namespace Renraro.ImporterCommon {
    public class ValueModifiedChecker {
        /// <summary>
        /// Used only by the byte-array binary check, and only when the stored value has a BinaryID,
        /// so it can be left null otherwise.
        /// </summary>
        private readonly IBinaries binaries;

        public ValueModifiedChecker(IBinaries binaries = null) {
            this.binaries = binaries;
        }


        #region IsValueSingleModified

        

        /// <summary>
        /// Holds one comparer for each data type, created the first time that type is used and then
        /// reused. Strings are compared ordinally, so case matters, and hierarchy values are
        /// compared with IgnoreByIdKeepName.
        /// </summary>
        private readonly Dictionary<DataType, ImportValueEqualityComparer> comparerDictionary
            = new Dictionary<DataType, ImportValueEqualityComparer>();

        private ImportValueEqualityComparer getComparer(DataType dataType) {
            if (!comparerDictionary.ContainsKey(dataType)) {
                comparerDictionary.Add(dataType,
                    new ImportValueEqualityComparer(dataType, StringComparison.Ordinal, HierarchyBehaviorCompare.IgnoreByIdKeepName));
            }
            return comparerDictionary[dataType];
        }

        public bool IsSelectableValueSingleModified(ValueSingle valueSingle, int importedItemId) {
            return !IsSelectableValueSingleEqualTo(valueSingle, importedItemId);
        }

        public bool IsSelectableValueSingleEqualTo(ValueSingle valueSingle, int importedItemId) {
            // A selectable single value matches only when it points at exactly the imported item
            // id.
            return valueSingle.Item == importedItemId;
        }

        
        public bool IsExplicitValueSingleModified(ValueSingle valueSingle, ImportValue importedValue) {
            return !IsExplicitValueSingleEqualTo(valueSingle, importedValue);
        }

        public bool IsExplicitValueSingleEqualTo(ValueSingle valueSingle, ImportValue importedValue) {
            // When no default value is stored, the values count as unequal, so the explicit value
            // is reported as modified.
            if (valueSingle.Default == null) {
                return false; 
            }
            if (valueSingle.Feature.IsBinary && !ImportValueHelper.HoldsValidImportValue(valueSingle)) {
                return false; // Image|File field with invalid values to import for, gives no values in DB as well.
            }

            var dataType = valueSingle.Feature.DataType;
            var equalityComparer = getComparer(dataType);

            // The stored value is converted to the same ImportValue form so both sides go through
            // the same comparer.
            var existingDefaultImportValue = ImportValueHelper.CreateImportValueFromValueSingle(valueSingle);
            
            return equalityComparer.Equals(existingDefaultImportValue, importedValue);
        }

        public bool IsModifiedBinaryValueSingle(ValueSingle valueSingle, Stream binaryStream) {

            bool addOperation = true;
            // Without a stored binary the answer is true, meaning the binary must be added, and
            // the stream is never read.
            if (valueSingle.BinaryID != null) {
                // Moves back to the start so all bytes are read even if the stream position was
                // moved earlier.
                binaryStream.Seek(0, SeekOrigin.Begin);
                var newBytes = StreamUtils.GetBinaryData(binaryStream);
                addOperation = IsModifiedBinaryValueSingle(valueSingle, newBytes);
            }

            return addOperation;
        }

        public bool IsModifiedBinaryValueSingle(ValueSingle valueSingle, byte[] newBytes) {

            bool addOperation = true;
            if (valueSingle.BinaryID != null) {
                // Computes a checksum of the new bytes and compares it with the checksum stored
                // for the existing binary. A difference, or having no binary yet, returns true.
                // Equal checksums count as unchanged without comparing the bytes themselves.
                int sqlServerBinaryChecksum = ByteArrayUtils.GetSqlServerBinaryChecksum(newBytes);

                var binaryData = binaries.GetBinaryData(valueSingle.BinaryID.Value);
                var addOp = binaryData.Checksum != sqlServerBinaryChecksum;
                addOperation = addOp;
            }

            return addOperation;
        }

        #endregion

        #region ValueMultiple


        /// <param name="valueMultiple">The value from the database.</param>
        /// <param name="importValueList">Values from Excel, may contain duplicates, could also be multiple values of same value (StageField w. multiple=true)</param>
        public bool IsExplicitValueMultipleModified(ValueMultiple valueMultiple, List<ImportValue> importValueList, OrderCompareKind orderCompareKind) {
            var itemValueList = valueMultiple.GetSinglesLanguageInvariant().Select(vs => ImportValueHelper.CreateImportValueFromValueSingle(vs)).ToList();

            // Different counts mean modified without looking at any values; both branches below
            // rely on the counts being equal.
            if (itemValueList.Count != importValueList.Count) {
                return true;
            }

            var dataType = valueMultiple.CommonFeature.DataType;
            var equalityComparer = getComparer(dataType);

            if (orderCompareKind == OrderCompareKind.IncludeOrder) {
                // Compares the values in order: [a,b] against [b,a] counts as modified.
                return !itemValueList.SequenceEqual(importValueList, equalityComparer);
            } else if (orderCompareKind == OrderCompareKind.IgnoreOrder) {
                // Order is ignored but the number of repeats is not, so each side becomes a map
                // from value to count. Stored [a,a,b] against imported [a,b,b] gives {a:2,b:1} and
                // {a:1,b:2}, which is modified. Checking only the stored keys is enough because
                // both lists have the same length.
                var itemValuesDictionary = getDictionary(itemValueList, equalityComparer);
                var importValuesDictionary = getDictionary(importValueList, equalityComparer);
                // everything must have the same values in the same quantity.
                return !itemValuesDictionary.All(kvp => importValuesDictionary.ContainsKey(kvp.Key) && importValuesDictionary[kvp.Key] == kvp.Value);
            } else {
                // Any other OrderCompareKind value throws.
                throw new Exception(string.Format("Unknown {0} '{1}'", nameof(OrderCompareKind), orderCompareKind));
            }
        }

        

        public bool IsSelectableValueMultipleModified(ValueMultiple valueMultiple, DistinctList<int> importedItemIds, OrderCompareKind orderCompare) {
            // Reads each stored single's Item.Value as an id, so every stored single is expected
            // to point at an item.
            var itemValueIdList = valueMultiple.GetSinglesLanguageInvariant().Select(vs => vs.Item.Value).ToList();

            if (itemValueIdList.Count != importedItemIds.Count) {
                return true;
            }

            // In order: the same ids must sit in the same positions.
            if (orderCompare == OrderCompareKind.IncludeOrder) {
                return !itemValueIdList.SequenceEqual(importedItemIds);
            } else if (orderCompare == OrderCompareKind.IgnoreOrder) {
                // Ignoring order: the counts already match, so each stored id only has to appear
                // among the imported ids.
                return !itemValueIdList.All(id => importedItemIds.Contains(id));
            } else {
                throw new Exception(string.Format("Unknown {0} '{1}'", nameof(OrderCompareKind), orderCompare));
            }
        }

        /// <summary>
        /// Counts how often each value occurs, using the comparer, so values it treats as equal
        /// share one key. The capacity is set to the list size in advance.
        /// </summary>
        private Dictionary<ImportValue, int> getDictionary(List<ImportValue> values, ImportValueEqualityComparer comparer) {
            Dictionary<ImportValue, int> ret = new Dictionary<ImportValue, int>(values.Count, comparer);
            foreach (var importValue in values) {
                if (ret.ContainsKey(importValue)) {
                    ret[importValue]++;
                } else {
                    ret.Add(importValue, 1);
                }
            }
            return ret;
        }

        #endregion
    }
}
