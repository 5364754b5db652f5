internal enum KeyCode : byte
{
}
