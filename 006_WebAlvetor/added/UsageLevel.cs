// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
// The value goes to the native text style as an int and no copy shows it: Dynamic has a distinct placeholder value.
internal enum UsageLevel
{
    None = 0,
    Dynamic = 1,
}
