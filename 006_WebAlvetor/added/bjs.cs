internal enum bjs : byte
{
}
