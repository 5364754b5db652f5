// Restored for the build: the worker invoker's target platform (the 030 copy's Template takes a Platform here);
// the code names no member and passes only 0 (the default the 030 copy's parameterless Template uses).
internal enum JobFileMode
{
}
