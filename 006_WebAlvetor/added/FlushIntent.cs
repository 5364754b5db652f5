internal enum FlushIntent
{

}
