/*
 * Wraps a Document2 canvas as a raster image. Width and height come from the rounded page size, or
 * 0 when there is no canvas. SetSize creates or resets the canvas, sets its draw rectangle and
 * page size and adds a current page. LoadFromStream sizes the canvas from an opened image and adds
 * it. WriteToStream saves through the canvas options with a temporary quality.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract class RasterImageBase : IDisposable
{
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Document2 canvas;

      public abstract void Dispose();

      /// <summary>
      /// Extracts bits 8 to 15: flags 0x1234 give 0x12.
      /// </summary>
      public static int GetHighByte(ColorFlags flags) => (int) flags >> 8 & byte.MaxValue;

      public int GetWidth() => this.canvas == null ? 0 : (int) Math.Round(this.canvas.PageSize.Width);

      public int GetHeight() => this.canvas == null ? 0 : (int) Math.Round(this.canvas.PageSize.Height);

      /// <summary>
      /// An existing canvas is reset and reused rather than replaced.
      /// </summary>
      protected void SetSize(int width, int height)
      {
            if (this.canvas == null)
                  this.canvas = new Document2();
            else
                  this.canvas.Reset();
            this.canvas.DrawRectangle.SetBounds(0.0, 0.0, width, height);
            this.canvas.PageSize.SetBounds(0.0, 0.0, width, height);
            this.canvas.CurrentPage = this.canvas.AddPage();
      }

      protected void LoadFromStream(Stream stream)
      {
            ReadOptions options = new ReadOptions();
            options.PreserveTransparency = true;
            using (ManagedImage image = ManagedImage.OpenStream(stream, options))
            {
                  this.SetSize(image.FrameWidth, image.FrameHeight);
                  this.canvas.AddImage(image);
            }
      }

      public void WriteToStream(Stream stream, int? quality)
      {
            // The previous quality is restored in finally even when saving throws, so a per-call
            // quality never leaks into later writes.
            int previous = this.canvas.PdfOptionsProperty.Quality;
            try
            {
                  if (quality.HasValue)
                        this.canvas.PdfOptionsProperty.Quality = quality.Value;
                  this.canvas.PdfOptionsProperty.SaveToFile(ManifestStrings.ResolveString(-42287510), stream);
            }
            finally
            {
                  this.canvas.PdfOptionsProperty.Quality = previous;
            }
      }
}
