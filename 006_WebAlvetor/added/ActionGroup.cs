// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ActionGroup
{
    Default = 0,
    None = 1,
    Cnil = 2,
    Coded = 3,
    Direct = 4,
    Explicit = 5,
    FirstFlag = 6,
    Indirect = 7,
    SecondFlag = 8,
    Standard = 9,
}
