[System.Flags]
internal enum OperatorCode
{
    CntrMask = 1 << 0,
    EndChar = 1 << 1,
    HStem = 1 << 2,
    HStemAlt = 1 << 3,
    HintMask = 1 << 4,
    VStem = 1 << 5,
    VStemAlt = 1 << 6,
}
