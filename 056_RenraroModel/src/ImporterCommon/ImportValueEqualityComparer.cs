/*
 * Compares ImportValues by kind first and, for scalar values, by the DataType given at
 * construction, which decides whether String, Number, Date, Boolean or binary data is read.
 * Hierarchies are compared element by element with this same comparer, and staged values must both
 * be staged and carry equal stages. Mismatched kinds, such as an Item against a ParentId, throw
 * PImportCompareException rather than returning false; only Empty against a non-hierarchical value
 * simply gives false. GetHashCode follows the same branches, so equal values hash alike. Equals
 * needs non-null arguments, and EqualsNullable covers nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Localization;
using Renraro.Utils;

namespace Renraro.Model.ImporterCommon {

	public class ImportValueEqualityComparer : IEqualityComparer<ImportValue> {

        /// <summary>
        /// Selects the typed getter that scalar values are read through, so every compared scalar
        /// must have the matching ImportValueType or its getter throws.
        /// </summary>
        public readonly DataType DataType;
        private readonly StringComparison _stringComparison;
        private readonly HierarchyBehaviorCompare _hierarchyBehaviorCompare;
        /// <summary>
        /// Used for hashing strings; it is built from the same StringComparison that Equals uses.
        /// </summary>
        private readonly StringComparer _stringComparer;
        private readonly StageEqualityComparer _stageComparer;
        private readonly BinaryDataEqualityComparer _binaryComparer;

        public ImportValueEqualityComparer(DataType dataType, StringComparison stringComparison, HierarchyBehaviorCompare hierarchyBehaviorCompare = HierarchyBehaviorCompare.Ignore) {
            DataType = dataType;
            _stringComparison = stringComparison;
            _hierarchyBehaviorCompare = hierarchyBehaviorCompare;
            _stringComparer = StringCompareHelper.GetStringComparer(stringComparison);
            _stageComparer = new StageEqualityComparer();
            _binaryComparer = new BinaryDataEqualityComparer();
        }

        public bool Equals(ImportValue x, ImportValue y) {
            bool allEqual;
            try {
				// Order matters: the hierarchy test comes first, so an Empty value against a
				// hierarchy throws rather than returning false.
				if (x.IsHierarchical || y.IsHierarchical) {
					if (x.IsHierarchical ^ y.IsHierarchical) {
						throw new PImportCompareException("Cannot compare two ImportValue-instances where one is hierarchical and the other is not!");
                    }
					// Recurses through this comparer, so elements obey the same DataType and
					// string rules, and both hierarchies must also have the same length.
					allEqual = x.Hierarchy.SequenceEqual(y.Hierarchy, this);
					// With Ignore, FullPath and SinglePathElement hierarchies that hold equal
					// elements count as equal.
					if (_hierarchyBehaviorCompare == HierarchyBehaviorCompare.UseComparer) {
						allEqual &= x.HierarchyBehavior == y.HierarchyBehavior;
					}
                } else if (x.IsEmpty || y.IsEmpty) {
                    // Two Empty values are equal; Empty against any id or scalar gives false, not
                    // an error.
                    allEqual = x.IsEmpty && y.IsEmpty;
				} else if (x.IsParentId || y.IsParentId) {
					if (x.IsParentId ^ y.IsParentId) {
						throw new PImportCompareException("Cannot compare two ImportValue-instances where one is ParentId and the other is not!");
					}
					allEqual = x.ParentId == y.ParentId;
                } else if (x.IsSelectable || y.IsSelectable) {
                    if (x.IsSelectable ^ y.IsSelectable) {
                        throw new PImportCompareException("Cannot compare two ImportValue-instances where one is ItemId-based and the other is not!");
                    }
                    allEqual = x.Item == y.Item;
                } else {
                    // Reached only when neither value is an id, empty or a hierarchy; DataType,
                    // not the values' own tags, picks the getter.
                    switch (DataType) {
                        case DataType.String:
                        case DataType.Text:
                        case DataType.Table:
                        case DataType.Link:
                            allEqual = string.Equals(x.String, y.String, _stringComparison);
                            break;
                        case DataType.Number:
                            allEqual = x.Number.Equals(y.Number); 
                            break;
                        case DataType.Date:
                            allEqual = x.Date.Equals(y.Date);
                            break;
                        case DataType.Boolean:
                            allEqual = x.Boolean.Equals(y.Boolean);
                            break;
                        case DataType.Image:
                        case DataType.File:
                            // Binary data types accept either binary data or a String, but both
                            // sides must take the same form.
                            if (x.HasBinaryData ^ y.HasBinaryData) {
                                throw new PImportCompareException("Cannot compare two binary ImportValue-instances where one has its binary data while the other has not!");
                            }
                            // Without binary data both values are read as String, so they must be
                            // String-typed or the getter throws.
                            allEqual = x.HasBinaryData 
                                ? _binaryComparer.Equals(x.Binary, y.Binary)
                                : string.Equals(x.String, y.String, _stringComparison);
                            break;
                        default:
                            throw new PImportCompareException($"{nameof(DataType)} {DataType} not handled by {nameof(ImportValueEqualityComparer)}.");
                    }
                }
                // Stage is compared after the value and only when a value is staged; one staged
                // value against an unstaged one throws.
                if (x.IsStaged || y.IsStaged) {
                    if (x.IsStaged ^ y.IsStaged) {
                        throw new PImportCompareException("Cannot compare two ImportValue-instances where one is Staged and the other is not!");
                    }
                    allEqual &= _stageComparer.Equals(x.Stage, y.Stage);
                }
            } catch(InvalidCastException) {
                // Only InvalidCastException is rewrapped; the plain exceptions from ImportValue's
                // type guards pass through unchanged.
                throw new PImportCompareException($"Variable must hold a type compatible with {DataType}. Instead it held a {x.GetType()}.");
            }
            return allEqual;
        }

		/// <summary>
		/// Mirrors Equals branch by branch; since each value has one kind, the different order of
		/// tests does not matter. HierarchyBehavior is left out of the hash, so equal values still
		/// hash alike in either compare mode.
		/// </summary>
		public int GetHashCode(ImportValue importValue) {
			int hashCode;

			if (importValue.IsHierarchical) {
				hashCode = HashUtil.GetHashCodeForIEnumerable(importValue.Hierarchy.Select(x => GetHashCode(x)));
			} else if (importValue.IsSelectable) {
				hashCode = importValue.Item.GetHashCode();
			} else if (importValue.IsEmpty) {
				// All Empty values are equal, so they share one constant hash.
				hashCode = 31;
			} else if (importValue.IsParentId) {
				hashCode = importValue.ParentId.GetHashCode();
			} else {
				switch (DataType) {
					case DataType.String:
					case DataType.Text:
					case DataType.Table:
					case DataType.Link:
						hashCode = _stringComparer.GetHashCode(importValue.String);
						break;
					case DataType.Number:
						hashCode = importValue.Number.GetHashCode();
						break;
					case DataType.Date:
						hashCode = importValue.Date.GetHashCode();
						break;
					case DataType.Boolean:
						hashCode = importValue.Boolean.GetHashCode();
						break;
					case DataType.Image:
					case DataType.File:
						hashCode = importValue.HasBinaryData ? _binaryComparer.GetHashCode( importValue.Binary ) : _stringComparer.GetHashCode( importValue.String );
						break;
					default:
						throw new Exception($"Unsupported {nameof(DataType)} '{DataType}'");
				}
			}

			if (importValue.IsStaged) {
				hashCode = HashUtil.CombineHashCodes(hashCode, _stageComparer.GetHashCode(importValue.Stage));
			}

			return hashCode;
		}

		/// <summary>
		/// Null-tolerant Equals: two nulls or the same instance are equal, while exactly one null
		/// is not.
		/// </summary>
		public bool EqualsNullable(ImportValue x, ImportValue y) {
			bool equal;
			if (ReferenceEquals(x, y)) {
				equal = true;
			} else if (x == null || y == null) {
				equal = false;
			} else {
				equal = Equals(x, y);
			}
			return equal;
		}

	}
}
