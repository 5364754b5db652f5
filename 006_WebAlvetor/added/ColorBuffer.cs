internal enum ColorBuffer
{
    Primary = 0,
}
