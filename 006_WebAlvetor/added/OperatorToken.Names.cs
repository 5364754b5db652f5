// Restored for the build: ActionResolver (DecodeFlag, ParseMessage, the header/data atom checks in internal_classes.cs)
// takes some validation tokens under their obfuscated factory names. The names run in the declaration order of the
// factories, starting at Empty: oya = Empty (the one token used regardless of the strict flag: DecodeFlag's default,
// the message-parse errors), then Unary01 = oyb, Unary02 = oyc … Binary01 = ozp, Binary02 = ozq … Binary32 = pav.
// Checks: every name chosen under IsFlagFive() (ozq, pav, paw, pax, pay, paz) lands on a Binary (strict) factory and
// every name chosen otherwise (oyc, ozh … ozn) on a Unary one, and the one strict/plain pair used together
// (`IsFlagFive() ? ozq() : oyc()`) lands on Binary02/Unary02, which share their text (hidden id -42252070), as the
// factories' comment says some binary tokens share text with unary ones. The other callers' readable names
// (General, HeaderSyntax, StrictHeaderSyntax …) do not show which factory they are and are not joined.
partial struct OperatorToken
{
    // ActionResolver writes the token's name after its category label (FormatWithPrefix, AddError): the one string.
    public string Name { get { return Text; } }

    public static OperatorToken oya() { return Empty(); }
    public static OperatorToken oyc() { return Unary02(); }
    public static OperatorToken ozh() { return Unary32(); }
    public static OperatorToken ozi() { return Unary33(); }
    public static OperatorToken ozj() { return Unary34(); }
    public static OperatorToken ozk() { return Unary35(); }
    public static OperatorToken ozl() { return Unary36(); }
    public static OperatorToken ozm() { return Unary37(); }
    public static OperatorToken ozn() { return Unary38(); }
    public static OperatorToken ozq() { return Binary02(); }
    public static OperatorToken pav() { return Binary32(); }
    public static OperatorToken paw() { return Binary33(); }
    public static OperatorToken pax() { return Binary34(); }
    public static OperatorToken pay() { return Binary35(); }
    public static OperatorToken paz() { return Binary36(); }
}
