/*
 * Two serializable data holders: one carries the input for an RTF import task, and the other
 * carries its result. The parameters hold either a source path or source bytes. Each setter clears
 * the other field, so at most one source is set, and each setter returns the same object so calls
 * can be chained. The stream overload copies the input into memory first and then stores the
 * bytes. The result object carries the output bytes and a byte count, and hands the bytes back as
 * a stream on request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Markup;
using System.Xml.Schema;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Windows.Xps;
using System.Printing;
using System.Linq;

namespace RTFtoXPS
{
    #region Cross domain data

    // Serializable so it can be passed between appdomains.
    [Serializable]
    sealed class ImportRtfTaskParameters
    {
        // From path.
        public String SrcPath;
        // Or from byte array.
        public Byte[] SrcData;
        // Destination path.
        public String DstPath;
        // Page size in points.
        public Double PageWidthPoints = 595.2239999999999;
        public Double PageHeightPoints = 841.8240000000001;

        public ImportRtfTaskParameters(double widthPoints, double heightPoints)
        {
            this.PageWidthPoints = widthPoints;
            this.PageHeightPoints = heightPoints;
        }

        public ImportRtfTaskParameters SetSrcPath(String value)
        {
            SrcPath = value;
            SrcData = null;
            return this;
        }
        public ImportRtfTaskParameters SetSrcData(Byte[] value)
        {
            SrcPath = null;
            SrcData = value;
            return this;
        }
        public ImportRtfTaskParameters SetSrcData(Stream value)
        {
            // The copy reads from the stream's current position to its end, and the caller's
            // stream is left open because only the temporary copy is disposed.
            var ms = new MemoryStream();
            try
            {
                value.CopyTo(ms);
                // ToArray copies the buffer, so the stored array stays valid after the temporary
                // stream is disposed.
                this.SetSrcData(ms.ToArray());
            }
            finally
            {
                ms.Dispose();
            }
            return this;
        }
    }

    // Serializable so it can be passed between appdomains.
    [Serializable]
    sealed class ImportRtfTaskReturn
    {
        // Destination buffer.
        public Byte[] Data;
        // Private bytes used.
        public Int64 PrivateBytes;

        public Stream GetStream()
        {
            // No data gives null. Otherwise each call returns a new stream over the same Data
            // array, positioned at the start.
            if (Data == null)
                return null;
            return new MemoryStream(Data);
        }
    }
    #endregion
}
