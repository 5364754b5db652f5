// Restored for the build: the ActionScript StoreRegister operation (OperatorKind.StoreRegister), missing from every copy.
// ActionReader reads it with its one payload byte (the register number) and ActionListWriter writes that byte back as
// operand.Register. Behaviour after the SWF format's StoreRegister: the value on top of the stack is stored, without
// popping it, in that register: the evaluator's local slots, which RegisterOperand reads (a register past the end
// reads as undefined there, so a store past the end is dropped here). Its name text (ToString) is a hidden string
// the code does not show, so it is not written.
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
