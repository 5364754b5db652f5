internal enum LockMode
{
    Read = 0,
}
