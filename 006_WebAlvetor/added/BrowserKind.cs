// Restored for the build: the enum is missing from every copy; its members are the names the code uses (the
// result kinds of the native browser engine, NativeImage's entry points). Native value not shown: distinct
// placeholder value (lead decision; the engine is a stand-in of this project). GeckoWorker.CreateError: "default
// kinds mean success", and every member is a failure kind (its switch names all seven), so no member is 0, the
// default.
internal enum BrowserKind
{
    RuntimeNotFound = 1,
    Crashed = 2,
    InitFailed = 3,
    NavigationTimeout = 4,
    OutOfMemory = 5,
    RenderFailed = 6,
    Timeout = 7,
}
