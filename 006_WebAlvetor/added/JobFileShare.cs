// Restored for the build: the worker invoker's target framework (the 030 copy's Template takes a Framework here);
// the code names no member and passes only 0 (the default the 030 copy's parameterless Template uses).
internal enum JobFileShare
{
}
