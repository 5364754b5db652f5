/*
 * Holds a path as two parallel arrays, a type byte per entry and the points, and gives the
 * debugger a compact text summary built from both.
 */
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ImageGlue8
{
    [DebuggerDisplay("{DebugDisplay}")]
    public sealed class PathData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _typeList;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PointF[] _ptList;

        public PathData()
        {
        }

        /// <summary>
        /// Walks as many entries as the shorter array holds. The PathTypeMask bits of each type
        /// choose 's', 'l' or 'b', followed by 0, 1 or 3 coordinate pairs with three decimals. Then
        /// 'd', 'm' and 'c' mark set flags, and entries are joined by ';'. For example, a line
        /// entry with CloseSubPath prints 'l', one pair, then 'c'.
        /// </summary>
        internal string DebugDisplay
        {
            get
            {
                StringBuilder debugDisplay = new StringBuilder();
                for (int i = 0; i < Math.Min(_typeList.Length, _ptList.Length); i++)
                {
                    if (i != 0)
                        debugDisplay.Append(";");
                    int numPoints = 0;
                    PathPointType type = (PathPointType)(_typeList[i]);
                    switch (type & PathPointType.PathTypeMask)
                    {
                        case PathPointType.Start:
                            debugDisplay.Append('s');
                            break;
                        case PathPointType.Line:
                            debugDisplay.Append('l');
                            numPoints = 1;
                            break;
                        case PathPointType.Bezier:
                            debugDisplay.Append('b');
                            numPoints = 3;
                            break;
                    }
                    for (int j = 0; j < numPoints; j++)
                    {
                        debugDisplay.Append($" {_ptList[j].X:f3},{_ptList[j].Y:f3}");
                    }
                    if ((type & PathPointType.DashMode) != 0)
                        debugDisplay.Append('d');
                    if ((type & PathPointType.PathMarker) != 0)
                        debugDisplay.Append('m');
                    if ((type & PathPointType.CloseSubPath) != 0)
                        debugDisplay.Append('c');
                }
                return debugDisplay.ToString();
            }
        }

        /// <summary>
        /// The array is stored and returned as the same reference, with no copy, and nothing ties
        /// its length to Points.
        /// </summary>
        public byte[] Types
        {
            get
            {
                return _typeList;
            }
            set
            {
                _typeList = value;
            }
        }

        public PointF[] Points
        {
            get
            {
                return _ptList;
            }
            set
            {
                _ptList = value;
            }
        }
    }
}
