/*
 * An Operation whose Accept asks ArrayObject2.CreateArray to build an array from the evaluator,
 * then returns either that call's result or the new array.
 */
using System.Runtime.CompilerServices;

internal sealed class ExpressionResolver : Operation
{
    [SpecialName]
    public override OperatorKind Kind()
    {
        return OperatorKind.InitArray;
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42061839);
    }

    public override Expression2 Accept(Evaluator2 A_0)
    {
        Expression2.ArrayObject2 array;
        Expression2 result = Expression2.ArrayObject2.CreateArray(A_0, out array);
        // A non-null result takes precedence, and in that case the array is not pushed.
        if (result != null)
        {
            return A_0.NullToUndefined(result);
        }
        return A_0.PushOrNull(array);
    }
}
