partial class ActionResolver
{
	[System.Flags]
	internal enum ResultFlags
	{
		StatusMask = 1 << 0,
		Stop = 1 << 1,
		OutcomeMask = 1 << 2,
		Skip = 1 << 3,
		SkipDeferred = 1 << 4,
		HasOperand = 1 << 5,
		Deferred = 1 << 6,
		Error = 1 << 7,
	}
}
