/*
 * Encodes an image and sends it, as base64, in a VisionClient request with the Web feature, then
 * queues the task in PendingTasks. An image whose larger side exceeds AppConfig.GetMaxWidth() is
 * first cloned and registered in the source document's object store. The clone is resampled,
 * saved, and removed from the store again.
 */
using System;
using System.IO;

internal sealed class ThumbnailJob : ExportBase {
    


    public ThumbnailJob(PageRenderer3 renderer) : base(renderer) {
    }
    

    public void QueueThumbnail(PixMap image) {
        PixMap scaled;
        WebLabelTask task;
        Document2 document = AppConfig.Source;
        task = new WebLabelTask(this, image);
        int largest;
        MemoryStream stream;
        byte[] bytes;
        double ratio;
        Document2 scratch = new Document2();
        try {
            scaled = image;
            largest = Math.Max(scaled.Width, scaled.Height);
            string base64;
            if (largest > AppConfig.GetMaxWidth()) {
                // The larger side lands exactly on the limit and the aspect ratio is kept: with a
                // limit of 1024, a 2048×1536 image gives a ratio of 0.5 and becomes 1024×768.
                ratio = AppConfig.GetMaxWidth() / (double)largest;
                var width = Convert.ToInt32(image.Width * ratio);
                var height = Convert.ToInt32(image.Height * ratio);
                scaled = (PixMap)scaled.CloneObject();
                document.IndirectObjectStore.AddObject(scaled);
                scaled.Resample(width, height);
            }
            stream = new MemoryStream();
            scaled.Save3(stream, ManifestStrings.ResolveString(-42384299));
            bytes = stream.ToArray();
            // Only a clone made above is removed; the passed image was never added to the store
            // here.
            if (!object.ReferenceEquals(scaled, image))
                document.IndirectObjectStore.Remove(scaled);
            base64 = Convert.ToBase64String(bytes, 0, bytes.Length);
            task.context = new VisionClient(base64, AppConfig.GetTitle());
            task.context.Feature = VisionClient.FeatureKind.Web;
            if (AppConfig.GetTextResolver() != null)
                task.context.Poster = AppConfig.GetTextResolver();
            task.context.Send();
        } finally {
            ((System.IDisposable)scratch).Dispose();
        }
        // The task is queued only after Send returns. If anything above throws, the finally block
        // still disposes scratch, but nothing is queued.
        PendingTasks.Add(task);
    }
}
