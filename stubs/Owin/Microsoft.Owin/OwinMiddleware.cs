// Stand-in for OWIN/Katana (not served): a step of the pipeline; true when it has answered the request.
using System.Threading.Tasks;

namespace Microsoft.Owin
{
    public abstract class OwinMiddleware
    {
        public abstract Task<bool> Invoke(IOwinContext context);
    }
}
