internal enum ClipEvent
{
    EnterFrame = 0,
    Initialize = 1,
    Load = 2,
}
