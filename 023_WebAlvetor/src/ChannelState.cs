/// <summary>
/// Holds a public Item and answers status queries from it, with two flags taken from Platform
/// checks and a number from the item's zuj field.
/// </summary>
internal sealed class ChannelState : ContextBase, IStatusSource, ISizeSource, IStreamSource, IHandler
{
	/// <summary>
	/// Assigned from outside; the status members below read it on each call rather than keeping a
	/// copy.
	/// </summary>
	public Item Target;

	public override Context2 GetContext()
	{
		return default(Context2);
	}

	bool IStatusSource.__nf5fe7cab02b7d0f9c205dd27()
	{
		return Platform.dyw();
	}

	Item IStatusSource.__nbfaf258699ea468b09e231d3()
	{
		return Target;
	}

	double IStatusSource.__nb3ebaa6587d323cc9407d6e4()
	{
		return Target.zuj;
	}

	bool IStatusSource.__na14be816e94de1a9fa6acd89()
	{
		return !Platform.dys();
	}
}
