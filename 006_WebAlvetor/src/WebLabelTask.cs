/// <summary>
/// Finishes a thumbnail job by reading a Vision web-detection response. When best-guess labels
/// exist, the first label is stored as a string atom on the target's content while the page's
/// document is locked.
/// </summary>
internal sealed class WebLabelTask(ThumbnailJob a, PixMap b) : ContextBase(a)
{
    public PixMap target = b;

    public override void Finish()
    {
        _ = owner.pageRenderer;
        Document2 page = owner.pageRenderer.Source;
        VisionClient.AnnotateImageResponse response = context.ReadResponse();
        // A missing response or detection, or an empty label list, leaves the target untouched.
        if (response == null || response.webDetection == null || response.webDetection.bestGuessLabels == null || response.webDetection.bestGuessLabels.Count == 0)
        {
            return;
        }
        try
        {
            string label = response.webDetection.bestGuessLabels[0].label;
            // The lock makes this write wait for any other code that locks the same Document2.
            lock (page)
            {
                WebAlvetor.IG.Atoms.Atom.SetChild(target.Content, ManifestStrings.ResolveString(-42384219), new StringAtom(label));
            }
        }
        catch (System.Exception) { }
    }
}
