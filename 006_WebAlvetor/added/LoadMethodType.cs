internal enum LoadMethodType
{

}
