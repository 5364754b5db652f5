internal enum RuleMode
{
    Default = 0,
}
