internal enum ContentSource
{
}
