internal enum CompositingKind
{

}
