internal partial class NativeSecurity
{
}
