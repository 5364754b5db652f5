internal enum EventKindCode
{

}
