// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum InstallBitness
{
    X64 = 1 << 0,
    X86 = 1 << 1,
    Default = 1 << 2,
}
