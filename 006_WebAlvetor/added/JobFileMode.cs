// The worker invoker's target platform.
internal enum JobFileMode
{
}
