internal enum ValueCode
{
    Null = 0,
    Undefined = 1,
}
