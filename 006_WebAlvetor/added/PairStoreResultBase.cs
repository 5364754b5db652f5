// The base of TimedEntry.
internal partial class PairStoreResultBase<T, T2> : HashedNameBase where T : PdfImageSupport.ICodec<T, T2>, new()
{
	protected StateStack<T, T2>.StackFrame cursor;
	protected FontDescriptor labelText;

	protected PairStoreResultBase()
	{
	}

	public PairStoreResultBase(StateStack<T, T2>.StackFrame frame)
	{
		cursor = new StateStack<T, T2>.StackFrame(frame);
		UpdateDigest();
	}

	public FontDescriptor GetLabelText()
	{
		return labelText;
	}

	public PdfImageSupport.ValueWrapper<T, T2> GetResultSet()
	{
		return cursor.GetPayload();
	}

	/// <summary>The colour of the frame's primary / secondary style.</summary>
	public Color32 GetPrimaryItem()
	{
		return cursor.GetPrimaryStyle().GetColorSpace();
	}

	public Color32 GetSecondaryItem()
	{
		return cursor.GetSecondaryStyle().GetColorSpace();
	}

	/// <summary>The transparency header (blend mode) of the frame's primary style.</summary>
	public ColorValueHeader GetPrimaryKind()
	{
		return cursor.GetPrimaryStyle().GetColorParams().Header;
	}
}
