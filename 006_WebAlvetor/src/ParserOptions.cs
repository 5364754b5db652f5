class ParserOptions
{
	public readonly IBooleanFlags Context;

	public int MaxLength;
	public bool Flag;

	public ParserOptions(IBooleanFlags e)
	{
		this.Context = e;
		// MaxLength defaults to 5000, and Flag starts false.
		this.MaxLength = 5000;
	}
}
