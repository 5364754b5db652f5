internal static partial class ConfigTables {
    /// <summary>
    /// Public static readonly, so code outside the class can read Root, but only this class's
    /// static initialization can assign it.
    /// </summary>
    public static readonly BoundValue Root;
    private static readonly ScopeResolver scopeResolver;
    /// <summary>
    /// Each of these arrays pairs a string key with an ExpressionBuilder; readonly fixes only the
    /// array reference, so elements can still be replaced in place.
    /// </summary>
    private static readonly System.Collections.Generic.KeyValuePair<string, ExpressionBuilder>[] firstExpressions;
    private static readonly System.Collections.Generic.KeyValuePair<string, ExpressionBuilder>[] secondExpressions;
    private static readonly System.Collections.Generic.KeyValuePair<string, ExpressionBuilder>[] thirdExpressions;
    private static readonly RuleGroup[] firstRuleGroups;
    private static readonly RuleGroup[] secondRuleGroups;
    private static readonly System.Collections.Generic.KeyValuePair<string, ExpressionBuilder>[] fourthExpressions;
    private static readonly System.Collections.Generic.KeyValuePair<string, ExpressionBuilder>[] fifthExpressions;
    private static readonly System.Collections.Generic.KeyValuePair<string, ExpressionBuilder>[] sixthExpressions;
    private static readonly System.Collections.Generic.KeyValuePair<string, ExpressionBuilder>[] seventhExpressions;
    private static readonly BoundValue[] boundValues;
    private static readonly ConfigTables.EntryRecord[] entryRecords;
    /// <summary>
    /// Unlike the fields above, knownNames is not readonly, so any code in the class may assign it
    /// again after static initialization.
    /// </summary>
    private static KnownNames[] knownNames;
}
