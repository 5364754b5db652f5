internal enum NativeContext2
{
    Culture = 0,
    FormatProvider = 1,
    HostContext = 2,
    Lexer = 3,
}
