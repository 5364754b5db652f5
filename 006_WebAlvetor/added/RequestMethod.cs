internal enum RequestMethod
{
    Get = 0,
    None = 1,
    Post = 2,
}
