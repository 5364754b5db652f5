/// <summary>
/// Implements loose equality for the expression evaluator. It pops two operands and pushes true
/// when they are the same reference. Otherwise it compares primitives by text or by number,
/// converting an object to a primitive only when the other side is a string or literal. Undefined
/// and null equal each other, and all other mismatches push false. Failures from popping or
/// conversion are returned through NullToUndefined instead of a boolean.
/// </summary>
internal sealed class EqualityOperator : Operation
{
    public override string ToString()
        => ManifestStrings.ResolveString(-42063672);
    public override OperatorKind Kind()
        => OperatorKind.Equals2;
    public override Expression2 Accept(Evaluator2 evaluator)
    {
        Expression2.PrimitiveValue uid1;
        Expression2.PrimitiveValue uid2;
        Expression2 atom1;
        Expression2 atom2;
        // A non-null result means the pop failed.
        Expression2 ereAtom = evaluator.PopTwo(out atom1, out atom2);
        if (ereAtom != null)
        {
            return evaluator.NullToUndefined(ereAtom);
        }

        if (atom1 == atom2)
        {
            return evaluator.PushBool(true);
        }
        uid1 = atom1 as Expression2.PrimitiveValue;
        uid2 = atom2 as Expression2.PrimitiveValue;
        // A non-primitive operand is converted only against a string or literal; for example, an
        // object against a boolean pushes false without conversion, and a non-ScriptObject also
        // pushes false.
        if (uid1 == null)
        {
            if (!(uid2 is Expression2.StringValue || uid2 is Expression2.Literal))
            {
                return evaluator.PushBool(false);
            }

            Expression2.ScriptObject usage = atom1 as Expression2.ScriptObject;
            if (usage == null)
            {
                return evaluator.PushBool(false);
            }

            ereAtom = usage.ResolveReference(evaluator, out uid1, ValueKind2.Primitive);
            if (ereAtom != null)
            {
                return evaluator.NullToUndefined(ereAtom);
            }
        }
        else if (uid2 == null)
        {
            if (!(uid1 is Expression2.StringValue || uid1 is Expression2.Literal))
            {
                return evaluator.PushBool(false);
            }

            Expression2.ScriptObject usage = atom2 as Expression2.ScriptObject;
            if (usage == null)
            {
                return evaluator.PushBool(false);
            }

            ereAtom = usage.ResolveReference(evaluator, out uid2, ValueKind2.Primitive);
            if (ereAtom != null)
            {
                return evaluator.NullToUndefined(ereAtom);
            }
        }
        // A string against a string compares text; against a literal or boolean both sides are
        // compared as numbers; against anything else the result is false.
        if (uid1 is Expression2.StringValue)
        {
            if (uid2 is Expression2.StringValue)
            {
                return evaluator.PushBool(uid1.GetText(evaluator.GetEnvironment()) == uid2.GetText(evaluator.GetEnvironment()));
            }

            if (uid2 is Expression2.Literal || uid2 is Expression2.BooleanValue2)
            {
                return evaluator.PushBool(uid1.GetNumber(evaluator.GetEnvironment()) == uid2.GetNumber(evaluator.GetEnvironment()));
            }

            return evaluator.PushBool(false);
        }

        if (uid2 is Expression2.StringValue)
        {
            if (uid1 is Expression2.Literal || uid1 is Expression2.BooleanValue2)
            {
                return evaluator.PushBool(uid1.GetNumber(evaluator.GetEnvironment()) == uid2.GetNumber(evaluator.GetEnvironment()));
            }

            return evaluator.PushBool(false);
        }
        if (uid1 is Expression2.Literal || uid1 is Expression2.BooleanValue2)
        {
            if (uid2 is Expression2.Literal || uid2 is Expression2.BooleanValue2)
            {
                return evaluator.PushBool(uid1.GetNumber(evaluator.GetEnvironment()) == uid2.GetNumber(evaluator.GetEnvironment()));
            }
        }
        // Reached only when no text or numeric comparison applied: undefined equals null, null
        // equals undefined, and everything else is false.
        if (atom1 == Expression2.Undefined.Instance)
        {
            return evaluator.PushBool(atom2 == Expression2.NullValue.Empty);
        }
        if (atom1 == Expression2.NullValue.Empty)
        {
            return evaluator.PushBool(atom2 == Expression2.Undefined.Instance);
        }
        return evaluator.PushBool(false);
    }
}
