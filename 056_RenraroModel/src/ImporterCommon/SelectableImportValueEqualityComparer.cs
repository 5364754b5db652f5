/*
 * An ImportValueEqualityComparer fixed to ordinal case-insensitive string comparison, so 'Abc' and
 * 'ABC' match; the data type and hierarchy mode stay configurable.
 */
using System;

namespace Renraro.Model.ImporterCommon {

    public class SelectableImportValueEqualityComparer : ImportValueEqualityComparer {
        public SelectableImportValueEqualityComparer(DataType dataType, HierarchyBehaviorCompare hierarchyBehaviorCompare = HierarchyBehaviorCompare.Ignore) : base(dataType, StringComparison.OrdinalIgnoreCase, hierarchyBehaviorCompare) {}

    }
}
