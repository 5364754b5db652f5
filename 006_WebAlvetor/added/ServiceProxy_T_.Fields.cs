// Restored for the build: fields of ServiceProxy<T> missing from every copy; their types follow from what the code stores in them.
partial class ServiceProxy<T>
{
	private DeferredCallSite callSite;
}
