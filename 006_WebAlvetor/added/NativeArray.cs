// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
// The type codes of the engine's callback arguments (NativeCallDispatcher.ReadTypeArray copies them from native memory).
// Values shown by the code: StreamInterop checks the same leading pair as ValueConverter (`paramDesc[0] !=
// NativeArray.Handle || paramDesc[1] != NativeArray.Int32` / `argTypes[0] != (NativeArray)128 || argTypes[1] !=
// (NativeArray)7`): Handle 128, Int32 7; it writes Length/Position (long) for 9: Int64; it writes a byte operand for 4:
// Byte. ValueConverter's value switch lists SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64 in that order, so
// with Byte 4, Int32 7, Int64 9 the run is 3..10. Double, DateTime, String, BStr: not shown (distinct values kept).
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
