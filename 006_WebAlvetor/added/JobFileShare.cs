// The worker invoker's target framework.
internal enum JobFileShare
{
}
