/*
 * Flags; BothMultiValueAndHierarchical is 3, equal to MultiValue | Hierarchical.
 */
using System;

namespace Renraro.ImporterCommon
{
    [Flags]
    public enum MultiValueHierarchyKind
    {
        None,
        MultiValue,
        Hierarchical,
        BothMultiValueAndHierarchical
    }
}
