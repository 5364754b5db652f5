internal enum ErrorKinds
{
}
