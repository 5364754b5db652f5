// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum RequestMethod
{
    Get = 0,
    None = 1,
    Post = 2,
}
