internal partial struct GradientState
{
	public void qsj(byte value)
	{
		FromByte(value);
	}

	public void SetHeader(byte value)
	{
		FromByte(value);
	}

	public byte qsk()
	{
		return GetRecordCount();
	}

	public byte GetCount()
	{
		return GetRecordCount();
	}
}
