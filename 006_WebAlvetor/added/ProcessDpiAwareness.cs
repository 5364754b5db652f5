internal enum ProcessDpiAwareness
{
}
