/*
 * Reads path-drawing records from a MessageReader in a fixed field order, each Deserialize
 * continuing from where the previous one stopped. PdfRegion reads the fill rule, then a count
 * followed by that many flag bytes and that many points. PdfPath adds blend info and an operation
 * byte whose bits say whether a fill brush, a stroke section, or both follow. PdfBrush reads a
 * type byte and, when the Pattern bit is set, a pattern bitmap, while PdfStrokeInfo reads line
 * geometry and dash settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf7.Internal.Render
{
    /// <summary>
    /// Paint description; Pattern stays null unless the type byte carries the Pattern flag.
    /// </summary>
    internal class PdfBrush : Deserializable
    {
        private PdfBrushType _type;
        private PdfPatternBitmap _pattern = null;

        public override void Deserialize(MessageReader reader)
        {
            _type = (PdfBrushType)reader.ReadByte();
            // The type is tested as a bit flag, so Pattern combined with other bits still reads
            // the bitmap that follows.
            if ((_type & PdfBrushType.Pattern) == PdfBrushType.Pattern)
            {
                _pattern = new PdfPatternBitmap();
                _pattern.Deserialize(reader);
            }
        }

        public PdfBrushType BrushType
        {
            get { return _type; }
        }

        public PdfPatternBitmap Pattern
        {
            get { return _pattern; }
        }
    }

    /// <summary>
    /// Stroke settings in stream order: line matrix, width, miter limit, cap, join, dash count and
    /// dashes, dash phase, flatness and smoothness.
    /// </summary>
    internal class PdfStrokeInfo : Deserializable
    {
        public override void Deserialize(MessageReader reader)
        {
            _lineMatrix.Deserialize(reader);
            _lineWidth = reader.ReadDouble();
            _miterLimit = reader.ReadDouble();
            _lineCap = (PdfLineCap)reader.ReadByte();
            _lineJoin = (PdfLineJoin)reader.ReadByte();
            // A 16-bit count comes before the dash values; they are appended to the existing list
            // instead of replacing it.
            int dashes = reader.ReadInt16();
            for (int i = 0; i < dashes; i++)
            {
                DashArray.Add(reader.ReadDouble());
            }
            _dashPhase = reader.ReadDouble();
            _flatness = reader.ReadDouble();
            _smoothness = reader.ReadDouble();
        }

        public PdfMatrix LineMatrix
        {
            get { return _lineMatrix; }
        }

        public double LineWidth
        {
            get { return _lineWidth; }
        }

        public double MiterLimit
        {
            get { return _miterLimit; }
        }

        public PdfLineCap LineCap
        {
            get { return _lineCap; }
        }

        public PdfLineJoin LineJoin
        {
            get { return _lineJoin; }
        }

        public List<double> DashArray
        {
            get { return _dashArray; }
        }

        public double DashPhase
        {
            get { return _dashPhase; }
        }

        public double Flatness
        {
            get { return _flatness; }
        }

        public double Smoothness
        {
            get { return _smoothness; }
        }
        private PdfMatrix _lineMatrix = new PdfMatrix();
        private List<double> _dashArray = new List<double>();
        private double _lineWidth;
        private double _miterLimit;
        private PdfLineCap _lineCap;
        private PdfLineJoin _lineJoin;
        private double _dashPhase;
        private double _flatness;
        private double _smoothness;
    }

    /// <summary>
    /// Region outline stored as parallel arrays: Flags[i] belongs to Points[i], and both have the
    /// length given by the preceding 16-bit count.
    /// </summary>
    internal class PdfRegion : Deserializable
    {
        public override void Deserialize(MessageReader reader)
        {
            _evenOdd = reader.ReadBoolean();
            int num = reader.ReadInt16();
            _flags = reader.ReadDirectByteArray(num);
            _points = reader.ReadDirectStructureArray<PointF>(num);
        }

        public bool EvenOdd
        {
            get { return _evenOdd; }
        }

        public byte[] Flags
        {
            get { return _flags; }
        }

        public PointF[] Points
        {
            get { return _points; }
        }

        /// <summary>
        /// Holds true until Deserialize reads the stored fill rule.
        /// </summary>
        private bool _evenOdd = true;
        private byte[] _flags = null;
        private PointF[] _points = null;
    }

    internal class PdfPath : PdfRegion
    {
        /// <summary>
        /// Bits of the operation byte that say which paint sections follow the blend info.
        /// </summary>
        [Flags]
        private enum OperationFlags : byte
        {
            None = 0,
            Fill = 1,
            Stroke = 2,
        }

        /// <summary>
        /// Reads, in order: the region data, the blend info, the operation byte, the fill brush,
        /// then the stroke info followed by its brush. A section whose bit is clear is not read,
        /// and its properties stay null.
        /// </summary>
        public override void Deserialize(MessageReader reader)
        {
            base.Deserialize(reader);
            _blendInfo.Deserialize(reader);
            OperationFlags operation = (OperationFlags)reader.ReadByte();
            if ((operation & OperationFlags.Fill) == OperationFlags.Fill)
            {
                _fill = new PdfBrush();
                Fill.Deserialize(reader);
            }
            if ((operation & OperationFlags.Stroke) == OperationFlags.Stroke)
            {
                _stroke = new PdfBrush();
                _strokeInfo = new PdfStrokeInfo();
                StrokeInfo.Deserialize(reader);
                Stroke.Deserialize(reader);
            }
        }

        public PdfBrush Fill
        {
            get { return _fill; }
        }

        public PdfBrush Stroke
        {
            get { return _stroke; }
        }

        public PdfStrokeInfo StrokeInfo
        {
            get { return _strokeInfo; }
        }

        public PdfBlendInfo BlendInfo
        {
            get { return _blendInfo; }
        }

        /// <summary>
        /// Opacity from BlendInfo, or fully opaque (1.0) when BlendInfo is null.
        /// </summary>
        public double Alpha
        {
            get
            {
                if (BlendInfo != null)
                {
                    return BlendInfo.Alpha;
                }
                return 1.0;
            }
        }

        /// <summary>
        /// Soft mask id from BlendInfo, or -1 when BlendInfo is null.
        /// </summary>
        public int SoftMaskId
        {
            get
            {
                if (BlendInfo != null)
                {
                    return BlendInfo.SoftMaskId;
                }
                return -1;
            }
        }

        PdfBlendInfo _blendInfo = new PdfBlendInfo();
        private PdfBrush _fill = null;
        private PdfBrush _stroke = null;
        private PdfStrokeInfo _strokeInfo = null;
    }
} // Namespace
