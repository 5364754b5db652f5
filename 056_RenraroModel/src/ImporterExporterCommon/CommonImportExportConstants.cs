/*
 * Defines the separators, suffix designators, comment-out character and ".Id" suffix that make up
 * import column headers, plus case-insensitive tests for whether a text is one of those
 * designators. FeatureNameLanguage pairs a feature name with an optional language. It can validate
 * the name against these markers when it is built, and it renders itself back as a column header
 * such as "Color_en". FeatureNameLanguageExt adds a feature kind, a commented-out flag and an id
 * flag, which shape both its header text and the clause identifier it produces. The equality
 * comparer matches names, and optionally languages, ignoring case, and it serves both classes.
 */
using System;
using System.Collections.Generic;
using Renraro.Model.ImporterCommon;
using Renraro.Utils;

namespace Renraro.Model.ImporterExporterCommon {
    public static class CommonImportExportConstants {
        public static string MultiValueSeparator = ";";
        public static string EscapedMultiValueSeparator = @"\;";
        public static char FeatureLanguageSeparator = '_';

        public static string BaseFeatureDesignator = "_Value";
        public static string StageFeatureDesignator = "_Stage";
        public static string ParentPathDesignator = "_ParentPath";
        public static string ParentDesignator = "_Parent";
        public static string ParentIdDesignator = "_ParentId";
        public static string ToParentPathDesignator = "_ToParentPath";
        public static string ToParentDesignator = "_ToParent";
        public static string ToParentIdDesignator = "_ToParentId";
        /// <summary>
        /// Holds the suffixes that IsAnyImportDesignator accepts as a whole feature name; the
        /// lookup set below copies whatever this list holds when the type is initialized.
        /// </summary>
        public static List<string> AllImportDesignators = new List<string> {
            BaseFeatureDesignator, StageFeatureDesignator, ParentPathDesignator, ParentDesignator, ParentIdDesignator, ToParentPathDesignator
        };
        /// <summary>
        /// Static field initializers run in textual order, so this set must stay below the list it
        /// copies; placed above it, the list would still be null and building the set would throw.
        /// Later changes to the public list do not reach this set.
        /// </summary>
        private static HashSet<string> allImportDesignatorsHashSet =
            new HashSet<string>(AllImportDesignators, StringComparer.OrdinalIgnoreCase);

        public static List<string> AllParentDesignators = new List<String> {
            ParentPathDesignator, ParentDesignator, ParentIdDesignator
        };
        private static HashSet<string> allParentDesignatorsHashSet =
            new HashSet<string>(AllParentDesignators, StringComparer.OrdinalIgnoreCase);
        public static List<string> AllToParentToDesignators = new List<String> {
            ToParentPathDesignator
        };
        private static HashSet<string> allToParentDesignatorsHashSet =
            new HashSet<string>(AllToParentToDesignators, StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds the same members as the parent and to-parent sets together, which is what
        /// IsAnyCombinedParentDesignator tests, though that method reads the two sets rather than
        /// this list.
        /// </summary>
        public static List<string> AllCombinedParentDesignators = new List<string> { // Combined.
            ParentPathDesignator, ParentDesignator, ParentIdDesignator, ToParentPathDesignator
        };
        public static char CommentOutChar = '#';
        /// <summary>Only for id (not scalar or select or link).</summary>
        public static string IdDesignator = ".Id";

        /// <summary>
        /// The lookup ignores case, so "_value" and "_VALUE" both count as the base feature
        /// designator.
        /// </summary>
        public static bool IsAnyImportDesignator(string designatorCandidate) {
            return allImportDesignatorsHashSet.Contains(designatorCandidate);
        }
        public static bool IsAnyParentDesignator(string designatorCandidate) {
            return allParentDesignatorsHashSet.Contains(designatorCandidate);
        }
        public static bool IsAnyToParentDesignator(string designatorCandidate) {
            return allToParentDesignatorsHashSet.Contains(designatorCandidate);
        }
        /// <summary>
        /// True when the candidate is in either the parent set or the to-parent set, e.g.
        /// "_ParentId" or "_ToParentPath".
        /// </summary>
        public static bool IsAnyCombinedParentDesignator(string designatorCandidate) { // Combined.
            return IsAnyParentDesignator(designatorCandidate) || IsAnyToParentDesignator(designatorCandidate);
        }
    }

    public class FeatureNameLanguage {
        public readonly string Name;
        public readonly string Language;

        public FeatureNameLanguage(string featureName, ValidateKind validateKind = ValidateKind.DoNotValidate)
            : this(featureName, language: "", validateKind) {
        }

        public FeatureNameLanguage(string featureName, string language, ValidateKind validateKind = ValidateKind.DoNotValidate) {
            this.Name = featureName;
            // A null language becomes "", so HasLanguage and the string builders can read Language
            // without null checks.
            this.Language = language ?? "";

            // Validation is opt-in; with the default DoNotValidate any name is accepted, including
            // one starting with '#'.
            if (validateKind == ValidateKind.DoValidate) {
                throwIfInvalid();
            }
        }

        /// <summary>
        /// The checks run in order: a leading comment character, then a trailing ".Id", then
        /// whether the text is a feature name, a feature id or an import designator. The first
        /// check that fails decides the message.
        /// </summary>
        private void throwIfInvalid() {
            if (Name.StartsWith(CommonImportExportConstants.CommentOutChar.ToString())) {
                throw new ArgumentException(string.Format("Instances of {0} may not be constructed with '{1}'", nameof(FeatureNameLanguage), CommonImportExportConstants.CommentOutChar));
            }
            if (Name.EndsWith(CommonImportExportConstants.IdDesignator)) {
                throw new ArgumentException("Instances of FeatureNameLanguage may not be constructed with '" + CommonImportExportConstants.IdDesignator + "'");
            }
            // Throws only when all three tests fail, so a text like "_Stage" passes as a
            // designator even though it is no feature name.
            if (!CommonImportExportUtil.IsValidFeatureName(Name) && !CommonImportExportUtil.IsValidFeatureId(Name) && !CommonImportExportConstants.IsAnyImportDesignator(Name)) {
                throw new ArgumentException("'" + Name + "' is not a valid feature name, id or any valid import-designator.");
            }
        }

        /// <summary>As it should be found in the Excel-sheet.</summary>
        public virtual string ToImportColumnString() {
            // Joins name and language with an underscore only when a language is set: "Color" with
            // "en" gives "Color_en", while "Color" with no language stays "Color".
            return Name + (this.HasLanguage ? "_" + Language : null);
        }
        public bool HasLanguage => !String.IsNullOrEmpty(Language);

        public List<FeatureNameLanguage> ToSingleList() {
            return new List<FeatureNameLanguage> { this };
        }
        public override string ToString() {
            return ToImportColumnString();
        }
    }

    /// <summary>
    /// Also a comparer of FeatureNameLanguageExt, so Distinct over those keeps their type.
    /// </summary>
    public class FeatureNameLanguageEqualityComparer : IEqualityComparer<FeatureNameLanguage>, IEqualityComparer<FeatureNameLanguageExt> {
        private readonly FeatureNameLanguageCompareKind compareKind;
        public FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind compareKind = FeatureNameLanguageCompareKind.BothFeatureNameAndLanguage) {
            this.compareKind = compareKind;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise names must match ignoring case,
        /// and languages must match too unless the comparer was built with OnlyFeatureName.
        /// </summary>
        public bool Equals(FeatureNameLanguage x, FeatureNameLanguage y) {
            if (x == null && y == null) {
                return true;
            }
            if (x == null || y == null) {
                return false;
            }
            return
                x.Name.Equals(y.Name, StringComparison.OrdinalIgnoreCase) &&
                (compareKind == FeatureNameLanguageCompareKind.OnlyFeatureName || y.Language.Equals(x.Language, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// In OnlyFeatureName mode only the name is hashed, so "Color_en" and "Color_de" land
        /// together just as Equals treats them. In the other mode the name and language hashes are
        /// combined, both ignoring case.
        /// </summary>
        public int GetHashCode(FeatureNameLanguage x) {
            if (compareKind == FeatureNameLanguageCompareKind.OnlyFeatureName) {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(x.Name);
            }
            return HashUtil.CombineHashCodes(StringComparer.OrdinalIgnoreCase.GetHashCode(x.Name), StringComparer.OrdinalIgnoreCase.GetHashCode(x.Language));
        }

        /// <summary>
        /// The kind, comment state and id flag of the extended type play no part, so two extended
        /// instances that differ only in those compare equal.
        /// </summary>
        bool IEqualityComparer<FeatureNameLanguageExt>.Equals(FeatureNameLanguageExt x, FeatureNameLanguageExt y) => Equals(x, y);

        int IEqualityComparer<FeatureNameLanguageExt>.GetHashCode(FeatureNameLanguageExt x) => GetHashCode(x);
    }
    public class FeatureNameLanguageExt : FeatureNameLanguage {
        public FeatureNameLanguageKind FeatureNameLanguageKind { get; }
        public CommentKind CommentKind { get; }
        public IdDesignator IdDesignator { get; }

        /// <summary>Only used in importer-tool (not exporter!).</summary>
        public FeatureNameLanguageExt(string featureName, string language = "", FeatureNameLanguageKind featureNameLanguageKind = ImporterExporterCommon.FeatureNameLanguageKind.NormalFeature, IdDesignator idDesignator = ImporterExporterCommon.IdDesignator.NoIdDesignator, CommentKind comment = ImporterExporterCommon.CommentKind.NotCommentedOut, ValidateKind validateKind = ValidateKind.DoNotValidate)
            : base(featureName, language, validateKind) {
            FeatureNameLanguageKind = featureNameLanguageKind;
            CommentKind = comment;
            IdDesignator = idDesignator;
        }

        public bool IsCommentedOut => CommentKind == ImporterExporterCommon.CommentKind.CommentedOut;

        /// <summary>Can only be for link, level, parent (combined) - not Scalar (_Value | _Stage).</summary>
        public bool HasIdDesignator => IdDesignator == ImporterExporterCommon.IdDesignator.HasIdDesignator;
        public bool IsBaseFeature => FeatureNameLanguageKind == ImporterExporterCommon.FeatureNameLanguageKind.BaseFeature;
        public bool IsStageFeature => FeatureNameLanguageKind == ImporterExporterCommon.FeatureNameLanguageKind.StageFeature;
        public bool IsNormalFeature => FeatureNameLanguageKind == ImporterExporterCommon.FeatureNameLanguageKind.NormalFeature;

        /// <summary>Validates it unlike ToString()! (and does not include ImportColumn-syntax "PartName_Language")</summary>
        public string ToClauseIdentifier(DataType dataType) {
            // A commented-out column has no clause identifier, so this throws instead of returning
            // text.
            if (CommentKind == ImporterExporterCommon.CommentKind.CommentedOut) {
                throw new Exception("Can't output a FeatureNameLanguage that is commented out as a 'ClauseIdentifier'");
            }
            // Base features render as a data type name rather than the feature name: "ID" when the
            // id flag is set, "String" for Image, File and Table, and otherwise the data type
            // itself. Stage and normal features render as the name, with ".Id" added when flagged.
            // A set language follows in parentheses, so a normal "Color" with the id flag and
            // language "en" gives "Color.Id(en)".
            var partName = (this.FeatureNameLanguageKind switch {
                ImporterExporterCommon.FeatureNameLanguageKind.BaseFeature => // "_Value"
                        HasIdDesignator ? "ID" : dataType is DataType.Image or DataType.File or DataType.Table ? DataType.String.ToString() : dataType.ToString()
                    ,
                ImporterExporterCommon.FeatureNameLanguageKind.StageFeature or ImporterExporterCommon.FeatureNameLanguageKind.NormalFeature => // "_Stage" or some NormalFeature
                        (HasIdDesignator ? (Name + ".Id") : Name)
                    ,
                _ => throw new Exception(String.Format("Unknown {0} '{1}'", nameof(FeatureNameLanguageKind), FeatureNameLanguageKind)),
            }) + (!string.IsNullOrEmpty(Language) ? "(" + Language + ")" : null);
            return partName;
        }
        /// <summary>As it should be found in the Excel-sheet or data-sheet.</summary>
        public override string ToImportColumnString() {
            // Matches the base header but adds a leading '#' when commented out and a trailing
            // ".Id" after the language, e.g. "#Color_en.Id".
            return (CommentKind == Renraro.Model.ImporterExporterCommon.CommentKind.CommentedOut ? "#" : null) + Name + (this.HasLanguage ? "_" + Language : null) + (HasIdDesignator ? ".Id" : null);
        }

        public override string ToString() {
            return ToImportColumnString();
        }
    }
}
