[System.Flags]
internal enum DescriptorFlags
{
    Primary = 1 << 0,
    ErrorWhenSet = 1 << 1,
    MarkWhenSet = 1 << 2,
    ReportWhenSet = 1 << 3,
    ClearWhenSet = 1 << 4,
    ClearWhenUnset = 1 << 5,
    Deferred = 1 << 6,
    ErrorWhenUnset = 1 << 7,
    MarkWhenUnset = 1 << 8,
    RejectWhenSet = 1 << 9,
    ReportWhenUnset = 1 << 10,
}
