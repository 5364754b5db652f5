internal sealed class StoreRegisterOperand : Operation
{
    public byte Register;

    public StoreRegisterOperand()
    {
    }

    public override OperatorKind Kind()
    {
        return OperatorKind.StoreRegister;
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        Expression2 value;
        Expression2 error = evaluator.PeekValue(out value);
        if (error != null)
        {
            return evaluator.NullToUndefined(error);
        }
        Expression2[] slots = evaluator.GetLocalSlots();
        if (Register < slots.Length)
        {
            slots[Register] = value;
        }
        return null;
    }
}
