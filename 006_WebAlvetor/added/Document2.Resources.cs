using System.IO;

// Resources, read by ImageBitmap.GetPixMap when the current page renders no pixmap.
partial class Document2
{
    internal sealed class ManifestResources
    {
        internal byte[] GetBytes(string name)
        {
            using (Stream stream = typeof(HashedNameBase).Assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    return null;
                }
                using (MemoryStream buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
        }
    }

    private static readonly ManifestResources manifestResources = new ManifestResources();

    internal ManifestResources Resources { get { return manifestResources; } }
}
