partial struct OperatorToken
{
    public static OperatorToken General() { return Empty(); }
    public static OperatorToken Error() { return Empty(); }
    public static OperatorToken Root() { return Empty(); }
    public static OperatorToken GetDefault() { return Empty(); }

    public static OperatorToken ColorEntryIssue() { return new OperatorToken(ActionKind.None, null); }
    public static OperatorToken HeaderMismatch() { return new OperatorToken(ActionKind.None, null); }
    public static OperatorToken Unreferenced() { return new OperatorToken(ActionKind.None, null); }

    // Part 2/3 (chosen under IsFlagFive or IsFlagFour).
    public static OperatorToken StrictHeaderSyntax() { return CreateBinary(null); }
    public static OperatorToken StrictTrailerSyntax() { return CreateBinary(null); }
    public static OperatorToken StrictXrefSyntax() { return CreateBinary(null); }
    public static OperatorToken StrictObjectSyntax() { return CreateBinary(null); }
    public static OperatorToken StrictStreamSyntax() { return CreateBinary(null); }
    public static OperatorToken StrictLimitsCheck() { return CreateBinary(null); }
    public static OperatorToken StrictRecoveryNote() { return CreateBinary(null); }
    public static OperatorToken StrictOperatorCheck() { return CreateBinary(null); }
    public static OperatorToken CidMappingError() { return CreateBinary(null); }
    public static OperatorToken MissingEntryError() { return CreateBinary(null); }
    public static OperatorToken ProcessNameError() { return CreateBinary(null); }
    public static OperatorToken SubsetNameError() { return CreateBinary(null); }
    public static OperatorToken Notice() { return CreateBinary(null); }
    public static OperatorToken Unused() { return CreateBinary(null); }
    public static OperatorToken Overflow() { return CreateBinary(null); }
    public static OperatorToken Sandbox() { return CreateBinary(null); }
    public static OperatorToken UnknownPathRule() { return CreateBinary(null); }

    // Part 1 (chosen otherwise, or under IsFlagTwo).
    public static OperatorToken HeaderSyntax() { return CreateUnary(null); }
    public static OperatorToken TrailerSyntax() { return CreateUnary(null); }
    public static OperatorToken XrefSyntax() { return CreateUnary(null); }
    public static OperatorToken ObjectSyntax() { return CreateUnary(null); }
    public static OperatorToken StreamSyntax() { return CreateUnary(null); }
    public static OperatorToken LimitsCheck() { return CreateUnary(null); }
    public static OperatorToken RecoveryNote() { return CreateUnary(null); }
    public static OperatorToken OperatorCheck() { return CreateUnary(null); }
    public static OperatorToken CidMappingWarning() { return CreateUnary(null); }
    public static OperatorToken MissingEntryWarning() { return CreateUnary(null); }
    public static OperatorToken ProcessNameWarning() { return CreateUnary(null); }
    public static OperatorToken SubsetNameWarning() { return CreateUnary(null); }
    public static OperatorToken Info() { return CreateUnary(null); }
    public static OperatorToken UnusedInfo() { return CreateUnary(null); }
    public static OperatorToken OverflowInfo() { return CreateUnary(null); }
    public static OperatorToken Warning() { return CreateUnary(null); }
}
