internal enum ErrorMode
{

}
