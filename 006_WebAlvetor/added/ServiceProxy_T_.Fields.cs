partial class ServiceProxy<T>
{
	private DeferredCallSite callSite;
}
