/*
 * Applies a stored mask picture to a LEADTOOLS raster image as its alpha channel, pinning each
 * quarter of the mask to the matching corner of the target. The mask is held as a GDI+ Bitmap and
 * turned into PNG bytes for XML serialization. ApplyEffect loads those same bytes through the
 * codec, crops four quarter-size copies, and blends them onto a white canvas the size of the
 * target. It then attaches that canvas with SetAlphaImage.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using ImageConverterService.ImageEffects;
using ImageStoreNET.Classes.Interfaces;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.Drawing;
using Leadtools.ImageProcessing;
using Leadtools.ImageProcessing.Effects;

namespace QuasaRo.ImageEffects
{
    public class AlphaMaskEffect : IRasterImageEffect, IImageEffect
    {
        [XmlIgnore]
        public Bitmap MaskImage { get; set; }

        //for XML serialization
        [XmlElement("MaskImage"), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] MaskImageSerialized
        {
            get
            {
                if (this.MaskImage == null)
                    return null;

                using (var stream = new MemoryStream())
                {
                    // PNG is lossless and keeps transparency, so the bytes rebuild the same pixels
                    // when read back.
                    this.MaskImage.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
            set
            {
                if (value == null)
                    this.MaskImage = null;
                else
                {
                    // The stream is left open because a Bitmap built from a stream needs that
                    // stream for as long as the bitmap lives.
                    var stream = new MemoryStream(value);
                    this.MaskImage = new Bitmap(stream);
                }
            }
        }

        public void ApplyEffect(RasterImage image, RasterCodecs codec)
        {
            RasterImage mask;

            // This reads the property getter, so MaskImage is encoded to PNG again on every call.
            using (MemoryStream ms = new MemoryStream(this.MaskImageSerialized))
            {
                mask = codec.Load(ms);
            }

            // Integer division drops an odd last row or column: a 101x81 mask gives 50x40
            // quarters.
            int subWidth = mask.Width / 2;
            int subHeight = mask.Height / 2;


            // Four clones are needed because CropCommand trims the image it runs on in place.
            var topLeft = mask.Clone();
            var topRight = mask.Clone();
            var bottomLeft = mask.Clone();
            var bottomRight = mask.Clone();
            mask.Dispose();


            //Crop into 4 blocks
            new CropCommand(new LeadRect(new LeadPoint(0, 0), new LeadSize(subWidth, subHeight))).Run(topLeft);
            new CropCommand(new LeadRect(new LeadPoint(subWidth, 0), new LeadSize(subWidth, subHeight))).Run(topRight);
            new CropCommand(new LeadRect(new LeadPoint(0, subHeight), new LeadSize(subWidth, subHeight))).Run(bottomLeft);
            new CropCommand(new LeadRect(new LeadPoint(subWidth, subHeight), new LeadSize(subWidth, subHeight))).Run(bottomRight);

            // The canvas matches the target's size and pixel format, and the white fill keeps any
            // area outside the four corners white.
            RasterImage alpha = new RasterImage(RasterMemoryFlags.Conventional, image.Width, image.Height, image.BitsPerPixel, image.Order, image.ViewPerspective, image.GetPalette(), new byte[] { }, 0);
            alpha.Transparent = true;
            using (RasterGraphics graph = RasterImagePainter.CreateGraphics(alpha))
            {
                graph.Graphics.FillRectangle(Brushes.White, 0, 0, image.Width, image.Height);
            }

            AlphaBlendCommand alphaCommand;

            alphaCommand = new AlphaBlendCommand(topLeft, new LeadPoint(0, 0), new LeadRect(0, 0, subWidth, subHeight), 255);
            alphaCommand.Run(alpha);

            // Each corner is placed from the target's own edges: for a 400x300 target and 50x40
            // quarters, this one starts at x=350, y=0.
            alphaCommand = new AlphaBlendCommand(topRight, new LeadPoint(0, 0), new LeadRect(image.Width - subWidth, 0, subWidth, subHeight), 255);
            alphaCommand.Run(alpha);

            alphaCommand = new AlphaBlendCommand(bottomLeft, new LeadPoint(0, 0), new LeadRect(0, image.Height - subHeight, subWidth, subHeight), 255);
            alphaCommand.Run(alpha);

            alphaCommand = new AlphaBlendCommand(bottomRight, new LeadPoint(0, 0), new LeadRect(image.Width - subWidth, image.Height - subHeight, subWidth, subHeight), 255);
            alphaCommand.Run(alpha);

            // The alpha canvas is attached before anything is disposed, then the crops and the
            // canvas are released.
            image.SetAlphaImage(alpha);

            topLeft.Dispose();
            topRight.Dispose();
            bottomLeft.Dispose();
            bottomRight.Dispose();
            alpha.Dispose();
        }
    }
}
