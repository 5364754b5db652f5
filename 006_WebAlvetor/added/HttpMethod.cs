internal enum HttpMethod
{
    Get = 0,
    Post = 1,
}
