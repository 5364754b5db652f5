internal sealed partial class FontResource
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new FontResource(this, operands); }
}

internal sealed partial class RootFilter
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new RootFilter(this, operands); }
}

internal sealed partial class AtomType
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new AtomType(this, operands); }
}

internal sealed partial class ChoiceItem
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new ChoiceItem(this, operands); }
}

internal sealed partial class GroupFormula
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new GroupFormula(this, operands); }
}

internal sealed partial class LookupTableNode
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new LookupTableNode(this, operands); }
}

internal sealed partial class NullableBoolAtom
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new NullableBoolAtom(this, operands); }
}

internal sealed partial class ReferenceAtom
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new ReferenceAtom(this, operands); }
}

internal sealed partial class TemplateCatalog
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new TemplateCatalog(this, operands); }
}

internal partial class ScreenRule
{
    public override ColorSpaceBase2 WithOperands(NumberedNode[] operands) { return new ScreenRule(this, operands); }
}
