// Stand-in for the native PDF engine of the Leadtools PDF filter (absent): reads PDF pages through
// Magick.NET (which rasterizes with Ghostscript, Debian package ghostscript) and writes PDF files.
using System;
using System.IO;
using System.Runtime.InteropServices;
using ImageMagick;

namespace Leadtools.Internal
{
    public static unsafe class LtPdfEngine
    {
        public static int Info(_INFODISPATCH* dispatch)
        {
            var pages = MagickImageInfo.ReadCollection(new string(dispatch->FileName)).GetEnumerator();
            int total = 0;
            IMagickImageInfo page = null;
            while (pages.MoveNext())
            {
                total++;
                if (total == dispatch->PageNumber)
                    page = pages.Current;
            }
            if (page == null)
                return DefaultCodec.Failure;

            dispatch->Width = (int)page.Width;
            dispatch->Height = (int)page.Height;
            dispatch->BitsPerPixel = 24;
            dispatch->XResolution = (int)page.Density.X;
            dispatch->YResolution = (int)page.Density.Y;
            dispatch->TotalPages = total;
            return DefaultCodec.Success;
        }

        public static int Load(_LOADDISPATCH* dispatch)
        {
            var settings = new MagickReadSettings
            {
                FrameIndex = (uint)(dispatch->PageNumber - 1),
                FrameCount = 1,
                Density = new Density(dispatch->Resolution > 0 ? dispatch->Resolution : 72),
            };
            var image = new MagickImage(new string(dispatch->FileName), settings);
            image.Alpha(AlphaAction.Off);
            var raster = new RasterImage(image, 24, RasterImageFormat.RasPdf);
            dispatch->Image = GCHandle.ToIntPtr(GCHandle.Alloc(raster));
            return DefaultCodec.Success;
        }

        public static int Save(_SAVEDISPATCH* dispatch)
        {
            string fileName = new string(dispatch->FileName);
            var image = (RasterImage)GCHandle.FromIntPtr(dispatch->Image).Target;
            using (var pages = new MagickImageCollection())
            {
                if (dispatch->Append != 0 && File.Exists(fileName))
                    pages.Read(fileName);
                pages.Add(image.Image.Clone());
                pages.Write(fileName, MagickFormat.Pdf);
            }
            return DefaultCodec.Success;
        }

        public static int DeletePage(_DELETEPAGEDISPATCH* dispatch)
        {
            string fileName = new string(dispatch->FileName);
            using (var pages = new MagickImageCollection(fileName))
            {
                if (dispatch->PageNumber < 1 || dispatch->PageNumber > pages.Count)
                    return DefaultCodec.Failure;
                pages.RemoveAt(dispatch->PageNumber - 1);
                pages.Write(fileName, MagickFormat.Pdf);
            }
            return DefaultCodec.Success;
        }

        public static int SaveCmyk(_SAVECMYKARRAYDISPATCH* dispatch)
        {
            var images = (RasterImage[])GCHandle.FromIntPtr(dispatch->Images).Target;
            using (var pages = new MagickImageCollection())
            {
                foreach (RasterImage image in images)
                {
                    var page = image.Image.Clone();
                    page.ColorSpace = ColorSpace.CMYK;
                    pages.Add(page);
                }
                pages.Write(new string(dispatch->FileName), MagickFormat.Pdf);
            }
            return DefaultCodec.Success;
        }

        public static int FreeData(void* data, DATATYPE dataType)
        {
            GCHandle handle = GCHandle.FromIntPtr((IntPtr)data);
            (handle.Target as IDisposable)?.Dispose();
            handle.Free();
            return DefaultCodec.Success;
        }

        /// <summary>The managed engine keeps no per-thread data: nothing to free.</summary>
        public static void FreeThreadData(int flags)
        {
        }

        /// <summary>
        /// Renders every page of the PDF at dpi into the image file outputImage (PNG pages named
        /// outputImage-0, -1, ... when there are several); transparency keeps the page background
        /// transparent.
        /// </summary>
        public static int CreateComparisonImages(char* inputPdfFile, sbyte* outputImage, int dpi, int transparency)
        {
            var settings = new MagickReadSettings { Density = new Density(dpi) };
            if (transparency == 0)
                settings.BackgroundColor = MagickColors.White;
            using (var pages = new MagickImageCollection(new string(inputPdfFile), settings))
            {
                if (transparency == 0)
                {
                    foreach (var page in pages)
                        page.Alpha(AlphaAction.Remove);
                }
                pages.Write(new string(outputImage));
            }
            return DefaultCodec.Success;
        }
    }
}
