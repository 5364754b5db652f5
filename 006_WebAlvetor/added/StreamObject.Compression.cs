internal partial class StreamObject
{
	public bool IsWellFormed(bool check, int level)
	{
		bool result = this.GetHandle().TrySetFlag(check, level);
		System.GC.KeepAlive(this);
		return result;
	}

	public bool CanDecode(bool force)
	{
		bool result = this.GetHandle().SetFirstFlag(force);
		System.GC.KeepAlive(this);
		return result;
	}

	public bool CanEncode(bool force)
	{
		bool result = this.GetHandle().SetSecondFlag(force);
		System.GC.KeepAlive(this);
		return result;
	}

	public bool IsDecodable(bool force)
	{
		bool result = this.GetHandle().SetThirdFlag(force);
		System.GC.KeepAlive(this);
		return result;
	}
}
