[System.Flags]
internal enum NativeArray
{
    SByte = 3,
    Byte = 4,
    Int16 = 5,
    UInt16 = 6,
    Int32 = 7,
    UInt32 = 8,
    Int64 = 9,
    UInt64 = 10,
    Handle = 128,
    DateTime = 1 << 9,
    Double = 1 << 10,
    BStr = 1 << 11,
    String = 1 << 12,
}
