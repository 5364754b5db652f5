// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum NativeContext2
{
    Culture = 0,
    FormatProvider = 1,
    HostContext = 2,
    Lexer = 3,
}
