// Restored for the build: the gradient's header byte read under other names. RecordReader and ShapeReader read one
// byte ("The header byte encodes the number of gradient entries that follow") and store it whole in the gradient's
// GradientState as qsj(byte) / SetHeader(byte), then take the entry count from it as qsk() / GetCount(); the state
// keeps everything in that one byte (FromByte stores it, "bits 0-3 = record count", GetRecordCount reads them).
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
