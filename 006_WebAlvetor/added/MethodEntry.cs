internal partial class MethodEntry
{
}
