[System.Flags]
internal enum InstallBitness
{
    X64 = 1 << 0,
    X86 = 1 << 1,
    Default = 1 << 2,
}
