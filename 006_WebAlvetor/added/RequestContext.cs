internal partial class RequestContext
{
}
