/*
 * Combines two integer operands with bitwise OR, and passes any operand failure on through the
 * visitor instead of computing a result.
 */
using System.Text;

internal sealed class BitwiseOrOperator : BinaryOperator
{
    public BitwiseOrOperator()
    {
    }

    public override string ToString()
    {
        return StringLookup.GetString(269800040);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BinaryOperatorKind GetOperatorKind()
    {
        return BinaryOperatorKind.BitOr;
    }

    public override Expression Evaluate(ExpressionVisitor visitor)
    {
        int left;
        int right;
        // A non-null result means the operands could not be read as integers, so left and right
        // are then ignored.
        Expression failure = visitor.GetIntegerOperands(out left, out right);
        if (failure != null)
        {
            return visitor.PassOn(failure);
        }
        // For example, 5 | 3 gives 7 (101 | 011 = 111).
        return visitor.CreateInteger(left | right);
    }
}
