/*
 * Decides whether two import stages match. Equals first rejects nulls and incompatible kind pairs
 * with PImportCompareException. It then picks the comparison from the first stage's kind: empty
 * matches only an empty second stage, id kinds compare Id, and the value kind compares Value
 * without regard to case. GetHashCode is constant, so hashed collections work, but their lookups
 * become linear.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model.ImporterCommon
{
    public class StageEqualityComparer : IEqualityComparer<Stage>
    {
        public bool Equals(Stage x, Stage y)
        {
            // Either side being null throws rather than returning false.
            if (x == null || y == null)
            {
                throw new PImportCompareException(string.Format("Cannot compare two stages where one or both are null: '{0}' and '{1}'", x, y));
            }
            // Only ById against ByValue, in either order, is rejected; Empty and BothByIdAndValue
            // pair with every kind.
            if (!isStageKindsComparable(x.StageKind, y.StageKind))
            {
                throw new PImportCompareException(string.Format("Cannot compare two stages with incompatible StageKinds: '{0}' and '{1}'", x.StageKind, y.StageKind));
            }
            // Only x's kind selects the branch, so x BothByIdAndValue against y ByValue compares
            // Id, while the swapped call compares Value.
            switch (x.StageKind)
            {
                case StageKind.Empty:
                {
                    return y.IsEmpty;
                }
                case StageKind.ById:
                case StageKind.BothByIdAndValue:
                {
                    return !y.IsEmpty && x.Id == y.Id;
                }
                case StageKind.ByValue:
                {
                    // Null and empty values count as equal, and "ABC" matches "abc".
                    return !y.IsEmpty && string.Equals(x.Value ?? "", y.Value ?? "", StringComparison.OrdinalIgnoreCase);
                }
                default:
                {
                    throw new ArgumentException(string.Format("Unknown {0} '{1}'", "StageKind", x.StageKind));
                }
            }
        }

        private bool isStageKindsComparable(StageKind stageKind1, StageKind stageKind2)
        {
            switch (stageKind1)
            {
                case StageKind.Empty:
                {
                    return stageKind2 == StageKind.Empty || stageKind2 == StageKind.ById || stageKind2 == StageKind.ByValue || stageKind2 == StageKind.BothByIdAndValue;
                }
                case StageKind.ById:
                {
                    return stageKind2 == StageKind.Empty || stageKind2 == StageKind.ById || stageKind2 == StageKind.BothByIdAndValue;
                }
                case StageKind.ByValue:
                {
                    return stageKind2 == StageKind.Empty || stageKind2 == StageKind.ByValue || stageKind2 == StageKind.BothByIdAndValue;
                }
                case StageKind.BothByIdAndValue:
                {
                    return stageKind2 == StageKind.Empty || stageKind2 == StageKind.ById || stageKind2 == StageKind.ByValue || stageKind2 == StageKind.BothByIdAndValue;
                }
                default:
                {
                    throw new ArgumentException(string.Format("Unknown {0} '{1}'", "StageKind", stageKind1));
                }
            }
        }

        public int GetHashCode(Stage x)
        {
            // A constant hash stays consistent with Equals whichever field it compared; hashed
            // lookups then test every entry with Equals.
            return 0;
        }
    }
}
