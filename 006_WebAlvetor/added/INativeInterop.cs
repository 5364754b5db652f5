internal partial interface INativeInterop
{
}
