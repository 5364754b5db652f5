internal enum ari
{
}
