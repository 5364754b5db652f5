/// <summary>
/// Shift right operator.
/// This shifts the left operand right by the right operand.
/// </summary>
internal sealed class BitRightShiftOperator : OperatorBase
{
    public BitRightShiftOperator()
    {
    }

    /// <summary>
    /// Return a representative string for specific op code.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return StringTable.adwg(1990521149);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind GetOperatorKind()
    {
        return OperatorKind.BitRShift;
    }

    public override ScriptValue Evaluate(EvalContext yev)
    {
        ScriptValue result;

        int l, r;

        // When the operands cannot be read as ints, the returned value is handed on as the result.
        result = yev.usj(out l, out r);
        if (result != null)
        {
            return yev.ury(result);
        }

        // C# masks an int shift count to its low 5 bits, so a shift by 33 acts as a shift by 1,
        // and the shift keeps the sign, so -8 >> 1 gives -4.
        return yev.urs(l >> r);
    }

}
