internal partial struct EndpointPair2
{
	public PointD First { get { return Start; } }
	public PointD Second { get { return End; } }
}
