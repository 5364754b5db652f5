internal enum LookupOptions
{
    None = 0,
}
