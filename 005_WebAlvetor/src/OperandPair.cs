/// <summary>
/// Value type: copies share the referenced operands but not the fields.
/// </summary>
internal struct OperandPair
{
	public OperandPair(djo left, djo right)
	{
		Left = left;
		Right = right;
	}

	public djo Left;
	public djo Right;
}
