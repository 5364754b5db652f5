internal enum AtomMatchOptions
{
    Content = 0,
    Identity = 1,
}
