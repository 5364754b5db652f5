/// <summary>
/// Abstract FlagBase subclass whose only member is a protected parameterless constructor.
/// </summary>
internal abstract class ComparerBase
	: FlagBase
	{
	protected ComparerBase()
		: base()
		{
		}
	}
