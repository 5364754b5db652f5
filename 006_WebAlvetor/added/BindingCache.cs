internal partial class BindingCache
{
}
