internal enum PageMode
{
    Normal = 0,
    None = 1,
}
