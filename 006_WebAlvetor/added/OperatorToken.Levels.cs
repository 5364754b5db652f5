// Restored for the build: ActionResolver's conformance tests (IsFlagOne … IsFlagSeven, IsPrimaryMode, IsSecondaryMode)
// ask the target level (ColorSpaceContext) under names declared nowhere, while the struct's nine level predicates are
// called by nobody. The pairing follows what each test selects:
// - IsFlagFive (= IsUnrecognized || IsHidden) picks the Binary (part 2) tokens and IsFlagSeven (IsHidden) relabels
//   part-2 clauses with the part-3 label in GetCategoryText: IsUnrecognized = IsBinary, IsHidden = IsTernary;
// - IsFlagTwo is the other level every check accepts beside IsFlagFive (`!IsFlagFive() && !IsFlagTwo()` = no level;
//   the embedded-file pass runs under !IsFlagTwo, which part 1 forbids): IsReplaced = IsUnary;
// - IsFlagOne makes ReportByLevel's report an error rather than a warning: any level at all, IsForced = IsOperator;
// - the font checks that need a unicode map run under `IsPrimaryMode() || IsFlagThree()`: the unicode levels of parts
//   2 and 3 (the variant predicates, which include the strict ones) plus part 1's variant: IsMixed = IsUnaryVariant,
//   IsPrimaryA/B = IsBinaryVariant/IsTernaryVariant; IsSecondaryMode (rule index -6, after -5 = IsPrimaryMode) is the
//   remaining pair, IsSecondaryA/B = IsBinaryStrict/IsTernaryStrict.
partial struct OperatorToken
{
    public static bool IsForced(ActionKind kind) { return IsOperator(kind); }

    public static bool IsReplaced(ActionKind kind) { return IsUnary(kind); }

    public static bool IsMixed(ActionKind kind) { return IsUnaryVariant(kind); }

    public static bool IsUnrecognized(ActionKind kind) { return IsBinary(kind); }

    public static bool IsHidden(ActionKind kind) { return IsTernary(kind); }

    public static bool IsPrimaryA(ActionKind kind) { return IsBinaryVariant(kind); }

    public static bool IsPrimaryB(ActionKind kind) { return IsTernaryVariant(kind); }

    public static bool IsSecondaryA(ActionKind kind) { return IsBinaryStrict(kind); }

    public static bool IsSecondaryB(ActionKind kind) { return IsTernaryStrict(kind); }
}
