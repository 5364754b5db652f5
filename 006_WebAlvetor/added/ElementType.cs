internal enum ElementType
{
    Value = 0,
    Int32 = 1,
    Float32 = 2,
    Float64 = 3,
    Int16 = 4,
    Int64 = 5,
    Int8 = 6,
    UInt16 = 7,
    UInt32 = 8,
    UInt64 = 9,
    UInt8 = 10,
}
