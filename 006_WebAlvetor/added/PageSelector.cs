internal enum PageSelector
{
    User = 0,
}
