/*
 * Holds a named, user-owned set of column mappings for one base feature, together with optional
 * import settings and creation and modification times, and can deep-copy itself.
 * ImportMappingSetEqualityComparer compares such sets by user, sharing, mappings and settings, and
 * the compare kind decides whether the id and the dates also count. It hands mapping and settings
 * comparison to their own comparers. ImportMappingSetSettings carries nullable overrides for the
 * key column, handling rules and date and number formats. Its comparer matches them field by
 * field, comparing the key column ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.ImporterCommon;
using Renraro.Utils;

namespace Renraro.Model.ImporterStandardItems {
    ///<summary>
    /// Set of import-mappings where there are same number of items as detected columns
    /// (minus the key-column-or-id-column or the ignore-column).
    ///</summary>
    public class ImportMappingSet : ICloneable {
        public int? Id { get; }
        public string UserId { get; }
        public string Name { get; }
        public ShareKind Shared { get; }
        public string BaseFeature { get; }
        public ImportMappings Mappings { get; }
        public ImportMappingSetSettings Settings { get; }
        public DateTimeOffset? Created { get; }
        public DateTimeOffset? Modified { get; }
        public ImportMappingSet(int? id, string name, string userId,
            ShareKind shared, string baseFeature, ImportMappings? mappings, ImportMappingSetSettings? settings, DateTimeOffset? created = null, DateTimeOffset? modified = null) {
            Id = id;
            Name = name;
            UserId = userId;
            Shared = shared;
            BaseFeature = baseFeature;
            // A null mapping collection is replaced by an empty one, so Mappings is never null
            // after construction, while Settings may stay null.
            Mappings = mappings ?? new ImportMappings();
            Settings = settings;
            Created = created;
            Modified = modified;
        }
        /// <summary>
        /// Wraps a plain sequence in ImportMappings and forwards to the main constructor.
        /// </summary>
        public ImportMappingSet(int? id, string name, string userId,
            ShareKind shared, string baseFeature, IEnumerable<ImportMapping> mappings, ImportMappingSetSettings? settings, DateTimeOffset? created = null, DateTimeOffset? modified = null)
            : this(id, name, userId, shared, baseFeature, new ImportMappings(mappings), settings, created, modified) {
        }

        public override string ToString() {
            // The id is left-aligned in six characters, so id 12 prints as "(12    )", and a
            // missing id prints as "<null>".
            return string.Format("{0} ({1,-6}) - '{2}' [{3}] - {4} => {5} mapping(s)",
                Name, Id.HasValue ? Id.Value.ToString() : "<null>", UserId, Shared,
                BaseFeature, Mappings.Count());
        }

        public string ToDebugString() {
            return ToString() +
                   "\r\nMappings: " +
                   string.Join(", ", Mappings.Select(m => m.ToString())) +
                   "\r\nSettings: " +
                   (Settings != null ? Settings.ToString() : "<null>");
        }
        public object Clone() {
            // Each mapping and the settings are cloned through their own clone methods, so editing
            // the copy's mappings or settings leaves the source untouched; null settings stay
            // null.
            return new ImportMappingSet(Id, Name, UserId, Shared, BaseFeature, 
                new ImportMappings(Mappings.Select(m => m.CloneAsImportMapping())), Settings?.CloneAsImportMappingSetSettings(), Created, Modified);
        }
        public ImportMappingSet? CloneAsImportMappingSet() {
            return Clone() as ImportMappingSet;
        }
    }

    public class ImportMappingSetEqualityComparer : IEqualityComparer<ImportMappingSet> {
        private ImportMappingSetCompareKind compareKind;
        private ImportMappingEqualityComparer importMappingEqualityComparer;
        private ImportMappingSetSettingsEqualityComparer importMappingSetSettingsEqualityComparer;

        public ImportMappingSetEqualityComparer(ImportMappingSetCompareKind compareKind) {
            this.compareKind = compareKind;
            importMappingEqualityComparer = new ImportMappingEqualityComparer();
            importMappingSetSettingsEqualityComparer = new ImportMappingSetSettingsEqualityComparer();
        }
        /// <summary>
        /// Name and BaseFeature take no part in this comparison.
        /// </summary>
        public bool Equals(ImportMappingSet? x, ImportMappingSet? y) {
            // Unlike the settings comparer, this comparer throws on null input instead of
            // comparing it.
            if (x == null || y == null) {
                throw new ArgumentNullException();
            }

            // Ids count only under All and AllButModifiedDate; under any other compare kind, sets
            // with different ids can still be equal. Two missing ids compare equal.
            bool idsEqual = doCompareIds() ? (x.Id == y.Id) : true;
            bool otherFieldsEqual =
                string.Equals(x.UserId, y.UserId, StringComparison.OrdinalIgnoreCase) &&
                (x.Shared == y.Shared) &&
                areMappingsEqual(x.Mappings, y.Mappings) &&
                importMappingSetSettingsEqualityComparer.Equals(x.Settings, y.Settings);
            // Under AllButModifiedDate, two sets with the same created date but different modified
            // dates are still equal; only All checks the modified date.
            bool datesEqual =
                (doCompareCreatedDates() ? (x.Created == y.Created) : true) &&
                (doCompareModifiedDates() ? (x.Modified == y.Modified) : true);
            return idsEqual && otherFieldsEqual && datesEqual;
        }

        private bool doCompareIds() {
            return compareKind == ImportMappingSetCompareKind.All ||
                   compareKind == ImportMappingSetCompareKind.AllButModifiedDate;
        }
        private bool doCompareCreatedDates() {
            return compareKind == ImportMappingSetCompareKind.All ||
                   compareKind == ImportMappingSetCompareKind.AllButModifiedDate;
        }
        private bool doCompareModifiedDates() {
            return compareKind == ImportMappingSetCompareKind.All;
        }

        private bool areMappingsEqual(IEnumerable<ImportMapping> mappingsX, IEnumerable<ImportMapping> mappingsY) {
            if (mappingsX == null && mappingsY == null) {
                return true;
            }
            // SequenceEqual compares position by position, so the same mappings in a different
            // order make the sets unequal.
            return mappingsX.Count() == mappingsY.Count() &&
                   mappingsX.SequenceEqual(mappingsY, importMappingEqualityComparer);
        }
        public int GetHashCode(ImportMappingSet o) {
            if (o == null) {
                throw new ArgumentNullException();
            }

            List<int> hashCodes = new List<int>();
            if (doCompareIds()) {
                // A missing id contributes the fixed value 31 instead of a hash of null.
                hashCodes.Add(o.Id.HasValue ? o.Id.GetHashCode() : 31);
            }

            // The user id is hashed ignoring case, matching the case-insensitive user comparison
            // in Equals.
            hashCodes.Add(StringComparer.OrdinalIgnoreCase.GetHashCode(o.UserId));
            hashCodes.Add(o.Shared.GetHashCode());
            hashCodes.AddRange(o.Mappings.Select(m => importMappingEqualityComparer.GetHashCode(m)));
            // The combined hash covers the id (when compared), user id, sharing kind and each
            // mapping. Settings are not hashed, but Equals still checks them.
            int idAndRelevantFieldsHashCode = HashUtil.CombineHashCodes(hashCodes);

            if (doCompareCreatedDates()) {
                hashCodes.Add(o.Created.GetHashCode());
            }
            if (doCompareModifiedDates()) {
                hashCodes.Add(o.Modified.GetHashCode());
            }

            return idAndRelevantFieldsHashCode;
        }
    }


    ///<summary>
    /// Generalized extra settings that can be applied to both writing of 
    /// excel as well as configuration of importer.
    ///</summary>
    public class ImportMappingSetSettings : ICloneable {
        public string? KeyColumnName { get; }
        public ValidationViolationHandling? ValidationViolationHandling { get; }
        public UnknownSelectableValueHandling? UnknownSelectableValueHandling { get; }
        public MultiValueHandling? MultiValueHandling { get; }
        public EmptyCellHandling? EmptyCellHandling { get; }
        public NewItemHandling? NewItemHandling { get; }
        public ImportDateFormat? DateFormat { get; }
        public NumberFormatParams? NumberFormat { get; }
        
        /// <summary>
        /// Leaves every setting null.
        /// </summary>
        public ImportMappingSetSettings() {
        }
        public ImportMappingSetSettings(string? keyColumnName,
            ValidationViolationHandling? validationViolationHandling,
            UnknownSelectableValueHandling? unknownSelectableValueHandling,
            MultiValueHandling? multiValueHandling,
            EmptyCellHandling? emptyCellHandling,
            NewItemHandling? newItemHandling,
            ImportDateFormat? dateFormat,
            NumberFormatParams? numberFormat) {
            KeyColumnName = keyColumnName;
            ValidationViolationHandling = validationViolationHandling;
            UnknownSelectableValueHandling = unknownSelectableValueHandling;
            MultiValueHandling = multiValueHandling;
            EmptyCellHandling = emptyCellHandling;
            NewItemHandling = newItemHandling;
            DateFormat = dateFormat;
            NumberFormat = numberFormat;
        }

        public override string ToString() {
            var nameValues = new List<string> {
                createNameValue(nameof(KeyColumnName), KeyColumnName != "" ? KeyColumnName : "<empty>"),
                createNameValue(nameof(ValidationViolationHandling), ValidationViolationHandling),
                createNameValue(nameof(UnknownSelectableValueHandling), UnknownSelectableValueHandling),
                createNameValue(nameof(MultiValueHandling), MultiValueHandling),
                createNameValue(nameof(EmptyCellHandling), EmptyCellHandling),
                createNameValue(nameof(NewItemHandling), NewItemHandling),
                createNameValue(nameof(DateFormat), DateFormat),
                createNameValue(nameof(NumberFormat), NumberFormat?.ToShortString()),
            };
            return String.Join(", ", nameValues);
        }
        private string createNameValue(string name, object? value) {
            return name + ": " +
                   (value?.ToString() ?? "<null>");
        }

        public object Clone() {
            // Only NumberFormat is deep-copied; the key column name and handling values are passed
            // over as they are.
            return new ImportMappingSetSettings(KeyColumnName,
                ValidationViolationHandling, UnknownSelectableValueHandling, MultiValueHandling, EmptyCellHandling, NewItemHandling,
                DateFormat, numberFormat: NumberFormat?.CloneAsNumberFormatParams());
        }
        public ImportMappingSetSettings? CloneAsImportMappingSetSettings() {
            return Clone() as ImportMappingSetSettings;
        }
    }

    /// <summary>Compares with OrdinalIgnoreCase.</summary>
    public class ImportMappingSetSettingsEqualityComparer : IEqualityComparer<ImportMappingSetSettings?> {
        private NumberFormatParamsEqualityComparer? numberFormatEqualityComparer;
        private readonly StringComparer stringComparer;

        public ImportMappingSetSettingsEqualityComparer() {
            stringComparer = StringComparer.OrdinalIgnoreCase;
            numberFormatEqualityComparer = new NumberFormatParamsEqualityComparer();
        }

        public bool Equals(ImportMappingSetSettings? x, ImportMappingSetSettings? y) {
            // The same reference, including both being null, counts as equal without further
            // checks.
            if (ReferenceEquals(x, y)) {
                return true;
            }
            if (x == null || y == null) {
                return false;
            }

            return
                   string.Equals(x.KeyColumnName, y.KeyColumnName, StringComparison.OrdinalIgnoreCase) &&
                   x.ValidationViolationHandling == y.ValidationViolationHandling &&
                   x.UnknownSelectableValueHandling == y.UnknownSelectableValueHandling &&
                   x.MultiValueHandling == y.MultiValueHandling &&
                   x.EmptyCellHandling == y.EmptyCellHandling &&
                   x.NewItemHandling == y.NewItemHandling &&
                   x.DateFormat == y.DateFormat &&
                   numberFormatEqualityComparer.Equals(x.NumberFormat, y.NumberFormat);
        }
        public int GetHashCode(ImportMappingSetSettings? obj) {
            if (obj == null) {
                // Null hashes to 0, in line with Equals treating two nulls as equal.
                return 0;
            }
            List<int> hashCodes = new List<int> {
                obj.KeyColumnName != null ? stringComparer.GetHashCode(obj.KeyColumnName) : 0,
                obj.ValidationViolationHandling?.GetHashCode() ?? 0,
                obj.UnknownSelectableValueHandling?.GetHashCode() ?? 0,
                obj.MultiValueHandling?.GetHashCode() ?? 0,
                obj.EmptyCellHandling?.GetHashCode() ?? 0,
                obj.DateFormat?.GetHashCode() ?? 0,
                numberFormatEqualityComparer?.GetHashCode(obj.NumberFormat) ?? 0,
            };
            return HashUtil.GetHashCodeForIEnumerable(hashCodes);
        }
    }
}
