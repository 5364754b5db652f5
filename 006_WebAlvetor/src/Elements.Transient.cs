/// <summary>
/// A substring operator with a 1-based start. It pops text, a start and a length. It pushes
/// undefined when the start or length is not a literal, not a whole number, or not positive, and
/// also when the start is past the end. A length that runs past the end is clipped to the end. For
/// "abcdef", start 2 and length 3 give "bcd", while start 5 and length 4 (5+4=9&gt;6) give "ef".
/// </summary>
internal sealed class StringExtractFunction : Operation
{
    public StringExtractFunction()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42059568);
    }

    public override OperatorKind Kind()
    {
        return OperatorKind.StringExtract;
    }

    public override Expression2 Accept(Evaluator2 state)
    {
        return Extract(state);
    }

    public static Expression2 Extract(Evaluator2 state)
    {
        Expression2 rs2 = null;
        int start = -1, length = -1;
        string st = null;
        Expression2.Literal startindex = null, stopindex = null;
        Expression2 st_1, st_2, st_3;

        rs2 = state.PopThree(out st_1, out st_2, out st_3);

        if (rs2 != null)
        {
            return state.NullToUndefined(rs2);
        }

        rs2 = st_1.ToText(state, out st);

        if (rs2 != null)
        {
            return state.NullToUndefined(rs2);
        }

        startindex = st_2 as Expression2.Literal;
        stopindex = st_3 as Expression2.Literal;

        if (startindex == null || stopindex == null)
        {
            return state.PushUndefined();
        }

        start = startindex.GetInteger();
        length = stopindex.GetInteger();

        if (start != startindex.GetNumber(state.GetEnvironment()) ||
            length != stopindex.GetNumber(state.GetEnvironment()))
        {
            return state.PushUndefined();
        }

        if (start <= 0 || length <= 0 || start > st.Length)
        {
            return state.PushUndefined();
        }

        if (start + length > st.Length)
        {
            return state.PushString(st.Substring(start - 1));
        }

        return state.PushString(st.Substring(start - 1, length));
    }
}
