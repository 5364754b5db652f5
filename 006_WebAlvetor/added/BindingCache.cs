// Restored for the build: missing from every copy; its members follow from the callers.
internal partial class BindingCache
{
}
