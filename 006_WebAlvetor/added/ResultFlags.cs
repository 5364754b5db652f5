[System.Flags]
internal enum ResultFlags
{
    Stop = 1 << 0,
    OutcomeMask = 1 << 1,
    Skip = 1 << 2,
    SkipDeferred = 1 << 3,
    HasOperand = 1 << 4,
    Deferred = 1 << 5,
    Error = 1 << 6,
}
