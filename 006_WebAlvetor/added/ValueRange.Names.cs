internal partial struct ValueRange
{
	public byte First { get { return Low; } set { Low = value; } }
	public byte Second { get { return High; } set { High = value; } }
}
