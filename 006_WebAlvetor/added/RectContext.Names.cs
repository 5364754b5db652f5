partial struct RectContext
{
	public double dje_zEBH4J8UAYMHXDGQ_ejd { get { return Right; } }
	public double dje_zRC592UQCNG3CF9A_ejd { get { return Top; } }
}
