// Stand-in for the Meridium web library (utilities, HTML parser, link editor): owner type of the shared script functions.
namespace Meridium.Web.JScript
{
    public class Functions
    {
    }
}
