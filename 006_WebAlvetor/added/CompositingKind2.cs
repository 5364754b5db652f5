internal enum CompositingKind2
{

}
