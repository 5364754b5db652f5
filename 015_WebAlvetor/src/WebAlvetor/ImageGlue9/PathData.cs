using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;

namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// Represents the points and types that make up a <see cref="GraphicsPath"/> object.
    /// </summary>
    [DebuggerDisplayAttribute("{DebugDisplay}")]
    public sealed class PathData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _typeList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PointF[] _ptList;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathData"/> class.
        /// </summary>
        public PathData()
        {
        }

        /// <summary>
        /// Shows one entry per point, up to the shorter of the two arrays. Both arrays must be set,
        /// or this throws.
        /// </summary>
        internal string DebugDisplay
        {
            get
            {
                var sb = new StringBuilder();
                for (int i = 0; i < Math.Min(_typeList.Length, _ptList.Length); i++)
                {
                    if (i != 0) sb.Append(", ");
                    int count = 0;
                    PathPointType pt = (PathPointType)_typeList[i];
                    switch (pt & PathPointType.PathTypeMask)
                    {
                        case PathPointType.Start: sb.Append('s'); break;
                        case PathPointType.Line: sb.Append('l'); count = 1; break;
                        case PathPointType.Bezier: sb.Append('b'); count = 3; break;
                    }
                    // Indexes from the start of the point list rather than from the current entry,
                    // so every entry shows the same leading points.
                    for (int j = 0; j < count; j++)
                    {
                        sb.Append($"{_ptList[j].X:0.##}:{_ptList[j].Y:0.##} ");
                    }
                    if ((pt & PathPointType.DashMode) != 0)
                        sb.Append("[dash mode]");
                    if ((pt & PathPointType.PathMarker) != 0)
                        sb.Append("[marker]");
                    if ((pt & PathPointType.CloseSubPath) != 0)
                        sb.Append("[close]");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets or sets an array of point types for the <see cref="GraphicsPath"/> object.
        /// </summary>
        public byte[] Types
        {
            get { return _typeList; }
            set { _typeList = value; }
        }
        /// <summary>
        /// Gets or sets an array of points for the <see cref="GraphicsPath"/> object.
        /// </summary>
        public PointF[] Points
        {
            get { return _ptList; }
            set { _ptList = value; }
        }
    }
}
