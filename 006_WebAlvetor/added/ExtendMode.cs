internal enum ExtendMode
{

}
