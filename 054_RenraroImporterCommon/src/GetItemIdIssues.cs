/*
 * Bit flags 1, 2 and 4 combine with OR; NoIssues and MultipleMatch alias 0 and 2.
 */
using System;

namespace Renraro.ImporterCommon
{
    [Flags]
    public enum GetItemIdIssues
    {
        None,
        NotFound,
        AmbiguousValue,
        NoIssues = None,
        MultipleMatch = AmbiguousValue,
        DuplicateInHierarcy = 4
    }
}
