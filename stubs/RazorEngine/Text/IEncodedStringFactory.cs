// Stand-in for RazorEngine (not served): how written values are encoded.
namespace RazorEngine.Text
{
    public interface IEncodedStringFactory
    {
    }
}
