internal enum PreserveOptions
{
    Standard = 0,
}
