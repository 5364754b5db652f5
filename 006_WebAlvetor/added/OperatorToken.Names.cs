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
