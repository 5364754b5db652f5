using System;
using System.IO;
using System.Xml.Serialization;
using ImageStoreNET.Classes.Interfaces;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.Internal;
using QuasaRo.ImageEffects;

namespace Imaging.Probe
{
    // effect <effect.xml> <image>: deserializes an AlphaMaskEffect and applies it to the image in place,
    //   the way the converter applies a format's custom effects (load, ApplyEffect, save in the loaded format).
    // pdfinfo <file.pdf> <page>: calls the PDF codec's info entry point as the toolkit does and prints the result.
    internal static class Probe
    {
        private static int Main(string[] args)
        {
            if (args[0] == "effect")
            {
                RasterCodecs.Startup();
                IRasterImageEffect effect;
                using (var stream = File.OpenRead(args[1]))
                    effect = (IRasterImageEffect)new XmlSerializer(typeof(AlphaMaskEffect)).Deserialize(stream);

                using (var codecs = new RasterCodecs())
                {
                    codecs.Options.Load.InitAlpha = true;
                    codecs.Options.Save.InitAlpha = true;
                    using (RasterImage image = codecs.Load(args[2]))
                    {
                        effect.ApplyEffect(image, codecs);
                        codecs.Save(image, args[2], image.OriginalFormat, image.BitsPerPixel);
                    }
                }
                RasterCodecs.Shutdown();
                return 0;
            }
            if (args[0] == "pdfinfo")
                return PdfInfo(args[1], int.Parse(args[2]));
            return 2;
        }

        private static unsafe int PdfInfo(string file, int page)
        {
            var codec = (DefaultCodec)Activator.CreateInstance(System.Reflection.Assembly.Load("Leadtools.Codecs.Pdf").GetType("Leadtools.Codecs.Pdf.PdfCodec", true), true);
            fixed (char* name = file)
            {
                var dispatch = new _INFODISPATCH { FileName = name, PageNumber = page };
                int result = codec.fltInfo((IntPtr)(&dispatch));
                Console.WriteLine("result={0} pages={1} width={2} height={3}", result, dispatch.TotalPages, dispatch.Width, dispatch.Height);
                return result == DefaultCodec.Success ? 0 : 1;
            }
        }
    }
}
