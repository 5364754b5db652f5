/*
 * Wraps an import value, optionally staged, as the key that identifies a standard item during
 * import. The comparer matches keys by that value for a given data type, ignoring case and
 * hierarchy.
 */
using System;
using System.Collections.Generic;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.Model.ImporterStandardItems {
    public class StandardItemsKey : CommonImportKey {
        public ImportValue ImportValue { get; }
        public StandardItemsKey(ImportValue importValue) {
            ImportValue = importValue;
        }

        public bool IsStaged => ImportValue.IsStaged;
        public Stage Stage => ImportValue.Stage;

        public StandardItemsKey(string key) : this(new ImportValue(key)) {
        }
        /// <summary>
        /// The stage is set on the freshly built ImportValue right after creation, so the key is
        /// staged from the start.
        /// </summary>
        public StandardItemsKey(string key, Stage stage) : this(new ImportValue(key)) {
            ImportValue.SetStage(stage);
        }

        public override string ToString() {
            // The stage is appended in brackets after the quoted value only when the value is
            // staged.
            var stageString = ImportValue.IsStaged ? String.Format(" [{0}]", ImportValue.Stage) : "";
            return ImportValue.ToDisplay(Quotes.WithQuotes) + stageString;
        }
    }

    /// <summary>
    /// Uses ImportValueEqualityComparer with OrdinalIgnoreCase, ignoring hierarchy.
    /// </summary>
    public class StandardItemsKeyEqualityComparer : IEqualityComparer<StandardItemsKey> {
        private readonly ImportValueEqualityComparer importValueComparer;

        public StandardItemsKeyEqualityComparer(DataType dataType) {
            // Equals and GetHashCode both delegate to this single comparer, so keys that compare
            // equal also hash alike.
            importValueComparer = new ImportValueEqualityComparer(
                dataType, StringComparison.OrdinalIgnoreCase, HierarchyBehaviorCompare.Ignore);
        }

        public bool Equals(StandardItemsKey x, StandardItemsKey y) {
            return importValueComparer.Equals(x.ImportValue, y.ImportValue);
        }

        public int GetHashCode(StandardItemsKey x) {
            return importValueComparer.GetHashCode(x.ImportValue);
        }
    }
}
