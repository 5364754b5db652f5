// Stand-in for RazorEngine (not served): values are written as they are, without HTML encoding.
namespace RazorEngine.Text
{
    public class RawStringFactory : IEncodedStringFactory
    {
    }
}
