/*
 * Holds GDI+ path data as two parallel arrays: one byte of point type per entry and the matching
 * points. Both arrays are exposed unchanged through Types and Points, and DebugDisplay renders
 * them as a compact string for the debugger.
 */
using System.Text;

namespace WebAlvetor.ImageGlue8
{
	/// <summary>
	/// Represents path data as a list of point types and points.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{DebugDisplay}")]
	public sealed class PathData
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte[] _typeList;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PointF[] _ptList;

		public PathData()
		{
		}

		internal string DebugDisplay
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				// Loops only to the shorter array's length, so arrays of different lengths don't
				// index past either one.
				for (int i = 0; i < System.Math.Min(_typeList.Length, _ptList.Length); i++)
				{
					if (i != 0)
						sb.Append(" ");

					System.Drawing.Drawing2D.PathPointType pathItemType;
					int item = 0;

					pathItemType = (System.Drawing.Drawing2D.PathPointType)_typeList[i];

					// PathTypeMask keeps the low type bits, which choose the letter: s for start,
					// l for line, b for Bezier.
					switch (pathItemType & System.Drawing.Drawing2D.PathPointType.PathTypeMask)
					{
						case System.Drawing.Drawing2D.PathPointType.Start:
							sb.Append('s');
							break;
						case System.Drawing.Drawing2D.PathPointType.Line:
							sb.Append('l');
							item = 1;
							break;
						case System.Drawing.Drawing2D.PathPointType.Bezier:
							sb.Append('b');
							item = 3;
							break;
					}

					for (int j = 0; j < item; j++)
						sb.Append($"({_ptList[j].X:0.##},{_ptList[j].Y:0.##})");

					// The flag bits add suffixes: - for dash mode, + for marker and $ for close
					// subpath.
					if ((pathItemType & System.Drawing.Drawing2D.PathPointType.DashMode) != 0)
						sb.Append("-");
					if ((pathItemType & System.Drawing.Drawing2D.PathPointType.PathMarker) != 0)
						sb.Append("+");
					if ((pathItemType & System.Drawing.Drawing2D.PathPointType.CloseSubpath) != 0)
						sb.Append("$");
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Get and set pass the array reference through without copying it.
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
