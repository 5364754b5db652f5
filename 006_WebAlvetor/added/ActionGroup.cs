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
