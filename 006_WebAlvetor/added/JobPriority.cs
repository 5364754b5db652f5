internal enum JobPriority
{
    Normal = 0,
    High = 1,
}
