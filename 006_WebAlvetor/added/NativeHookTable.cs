internal partial class NativeHookTable
{
}
