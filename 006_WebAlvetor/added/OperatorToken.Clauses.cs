// Restored for the build: the validator (ActionResolver, Ansi.cs.cs) takes its clause tokens under readable names
// declared nowhere. A token is the conformance part a report belongs to (Kind: GetCategoryText labels part 1 for the
// Unary kinds, part 2 for Binary, part 3 for Ternary, nothing for None) and the clause it names (Text, a hidden string).
// Which of the numbered factories each name stands for is not shown (no twin statement names one), so the names are
// written from their callers, without a clause text (no hidden id is shown for them):
// - General, Error, Root, GetDefault: the default token. General's report of an invalid object is the twin of
//   ParseMessage's report through oya() (= Empty, same arguments and separator id -42056028); Error reports the
//   missing catalog (-42209492) as General does; Root and Error are the two tokens ValidateOperands starts a root
//   state with; GetDefault stands in where a state has no operand token;
// - the names chosen under IsFlagFive()/IsFlagFour() (part 2 or 3) are Binary, as every numbered token chosen there
//   (ozq, pav … paz); the names chosen otherwise or under IsFlagTwo() (part 1) are Unary, as oyc, ozh … ozn;
// - ColorEntryIssue, HeaderMismatch, Unreferenced: reported alike at every part (their checks run under
//   `IsFlagFive() || IsFlagTwo()` without choosing): no part label.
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
