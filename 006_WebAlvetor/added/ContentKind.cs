internal enum ContentKind
{

}
