internal partial class NativeContext
{
}
