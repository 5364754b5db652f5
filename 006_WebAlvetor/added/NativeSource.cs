internal partial class NativeSource
{
}
