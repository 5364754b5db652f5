/*
 * Exports one image for HTML output: it writes the image's bytes to a file in the export folder
 * and emits an absolutely positioned <img> element that points at that file. Embed creates the
 * file and fixes its name, and Write uses that name for the src attribute, so Embed has to run
 * before Write. The view rectangle set by SetView and the image size are exposed through the
 * IEmbeddedImage members. The wrapped image is owned here and released by Dispose.
 */
using System;
using System.IO;
using System.Xml;
using WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Exporter;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.HTML
{
    internal sealed class HTMLImage : IEmbeddedImage, IDisposable
    {
        /// <summary>
        /// Owned image source; Dispose releases it and sets it to null, so Embed, Width and Height
        /// can't be used after disposal.
        /// </summary>
        private TranformedImage mImage;
        private double mViewX, mViewY, mViewWidth, mViewHeight;
        /// <summary>
        /// Null until Embed has run; it doubles as the "already written" flag and as the source of
        /// File.
        /// </summary>
        private string mFile;
        private string mFolder;
        private string mName;

        public HTMLImage(TranformedImage inImage, string inName, string inFolder)
        {
            mImage = inImage;
            mFolder = inFolder;
            mName = inName;
        }

        public void Dispose()
        {
            if (mImage != null)
            {
                mImage.Dispose();
                mImage = null;
            }
        }
        
        public void Embed()
        {
            // Embedding is done once only; later calls keep the first file. FileMode.CreateNew
            // throws if a file of that name already exists in the folder.
            if (mFile != null)
                return;
            
            // The extension follows the encoder the image will use: for example name "img3" with
            // the PNG encoder becomes "img3.png", otherwise "img3.jpg".
            mFile = mName + (mImage.UsePngEncoder ? ".png" : ".jpg");
            using (FileStream stream = new FileStream(System.IO.Path.Combine(mFolder, mFile), FileMode.CreateNew, FileAccess.Write))
                mImage.Write(this, stream);
        }

        public void Write(ImageObject inImageObj, System.Xml.XmlWriter inWriter, string folderUrl)
        {
            inWriter.WriteStartElement("img");
            // All lengths are in points and z-index is the object's Id. The opacity part is left
            // out when Alpha is exactly 1. For Alpha 0.5 it adds
            // "opacity:0.5;filter:alpha(opacity=50);", giving the same value both as a fraction
            // and as a percentage.
            inWriter.WriteAttributeString("style", string.Format("position:absolute;left:{0}pt;top:{1}pt;width:{2}pt;height:{3}pt;z-index:{4};{5}",
                TextUtils.MakeString(inImageObj.Rect.Left), TextUtils.MakeString(inImageObj.Rect.Bottom), TextUtils.MakeString(inImageObj.Rect.Width), TextUtils.MakeString(inImageObj.Rect.Height), TextUtils.MakeString((double)inImageObj.Id),
                inImageObj.Alpha == 1 ? "" : string.Format("opacity:{0};filter:alpha(opacity={1});", TextUtils.MakeString(inImageObj.Alpha), TextUtils.MakeString(inImageObj.Alpha * 100D))));
            // File comes from the name set by Embed; if Embed hasn't run, Path.GetFileName(null)
            // returns null and src becomes just folderUrl.
            inWriter.WriteAttributeString("src", folderUrl + File);  
            inWriter.WriteAttributeString("alt", inImageObj.Name);
            inWriter.WriteEndElement();

            return;
        }

        public void SetView(double x, double y, double width, double height)
        {
            mViewX = x;
            mViewY = y;
            mViewWidth = width;
            mViewHeight = height;
        }

        public double Width
        {
            get { return mImage.Width; }
        }

        public double Height
        {
            get { return mImage.Height; }
        }

        public double ViewX
        {
            get { return mViewX; }
        }

        public double ViewY
        {
            get { return mViewY; }
        }

        public double ViewWidth
        {
            get { return mViewWidth; }
        }

        public double ViewHeight
        {
            get { return mViewHeight; }
        }

        public string File
        {
            get { return System.IO.Path.GetFileName(mFile); }
        }

        bool IEmbeddedImage.UsesTransformedResolution
        {
            // Always false for HTML images.
            get { return false; }
        }
    }
}
