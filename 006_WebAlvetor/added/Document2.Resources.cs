using System.IO;

// Restored for the build: Resources, read by ImageBitmap.GetPixMap when the current page renders no pixmap: "the
// canvas is cleared, reloaded from a stored resource and rendered once more" (`canvas.Resources.GetBytes(<name id>)`,
// then Clear() and Read(bytes)). The code's stored resources are the assembly's manifest resources, read by name
// (ImageMapWriter.LoadResource: typeof(HashedNameBase).Assembly.GetManifestResourceStream(name)); GetBytes reads one
// of them whole, null when the assembly has no resource of that name.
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
