/*
 * Holds a 2-D point as a pair of doubles and converts it to and from invariant-culture text such
 * as "3.5,7", and to a System.Drawing.Point. The static parsers split text on a set of separators.
 * A single number becomes a point with equal coordinates and two numbers become X and Y. ToPoints
 * reads a flat list as consecutive X,Y pairs, and FromPoints writes them back in the same form.
 */
using System;
using System.Globalization;
using System.Text;


namespace WebAlvetor.ImageGlue.Internal
{
	internal sealed class IGPoint
	{
		private double mX;
		private double mY;
		/// <summary>
		/// Leaves both coordinates at zero.
		/// </summary>
		public IGPoint() {}
		public IGPoint(int inX, int inY)
		{
			X = inX;
			Y = inY;
		}
		public IGPoint(double inX, double inY)
		{
			X = inX;
			Y = inY;
		}
		/// <summary>
		/// Copies the two coordinates, so later changes to inPoint do not affect the new point.
		/// </summary>
		public IGPoint(IGPoint inPoint)
		{
			X = inPoint.X;
			Y = inPoint.Y;
		}
		/// <summary>
		/// Reads and writes "X,Y" with invariant formatting. The setter always splits on a comma,
		/// whatever the default separator is, so "4" becomes (4,4).
		/// </summary>
		public string String
		{
			get
			{
				return String.Format(NumberFormatInfo.InvariantInfo, "{0},{1}", X, Y);
			}
			set
			{
				IGPoint temp = ToPoint(value, ',');
				X = temp.X;
				Y = temp.Y;
			}
		}
		public double X
		{
			get { return mX; }
			set { mX = value; }
		}
		public double Y
		{
			get { return mY; }
			set { mY = value; }
		}
		public System.Drawing.Point Point
		{
			// Utils.ToInt32 turns each coordinate into an integer pixel position.
			get { return new System.Drawing.Point(Utils.ToInt32(X), Utils.ToInt32(Y)); }
			set { X = value.X; Y = value.Y; }
		}
		public double Distance(IGPoint inPoint)
		{
			double dx = this.X - inPoint.X;
			double dy = this.Y - inPoint.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

        internal static IGPoint ToPoint(string inText)
        {
            return ToPoint(inText, TextConv.DefaultSep);
        }
        /// <summary>
        /// One part gives (v,v) and two parts give (x,y), so "2.5,4" becomes (2.5,4). Any other
        /// part count returns null, while text that is not a number makes Double.Parse throw
        /// instead.
        /// </summary>
        internal static IGPoint ToPoint(string inText, params char[] sep)
        {
            string[] strings = inText.Split(sep);
            if (strings != null)
            {
                if (strings.Length == 1 || strings.Length == 2)
                {
                    IGPoint result = new IGPoint();
                    if (strings.Length == 2)
                    {
                        result.X = Double.Parse(strings[0], NumberFormatInfo.InvariantInfo);
                        result.Y = Double.Parse(strings[1], NumberFormatInfo.InvariantInfo);
                    }
                    else if (strings.Length == 1)
                    {
                        result.X = Double.Parse(strings[0], NumberFormatInfo.InvariantInfo);
                        result.Y = result.X;
                    }
                    return result;
                }
            }
            return null;
        }

        internal static IGPoint[] ToPoints(string inText)
        {
			return ToPoints(inText, TextConv.DefaultSep);
        }
        internal static IGPoint[] ToPoints(string inText, params char[] sep)
        {
			string[] strings = inText.Split(sep);
			// An odd part count returns null because the last X would have no Y; "1,2,3,4" gives
			// (1,2) and (3,4).
			if (strings == null || (strings.Length % 2) != 0)
			{
				return null;
			}
			IGPoint[] result = new IGPoint[strings.Length / 2];
			for (int j = 0, i = 0; i < result.Length && j < strings.Length - 1; i++)
			{
				result[i] = new IGPoint();
				result[i].X = Double.Parse(strings[j++], NumberFormatInfo.InvariantInfo);
				result[i].Y = Double.Parse(strings[j++], NumberFormatInfo.InvariantInfo);
			}
			return result;
        }
		/// <summary>
		/// Each pair is written as "X,Y" followed by a space, so the text ends with a space; an
		/// empty array gives an empty string.
		/// </summary>
		internal static string FromPoints(IGPoint[] inPoints)
		{
			StringBuilder sb = new StringBuilder();
			foreach (IGPoint pt in inPoints)
			{
				sb.AppendFormat(NumberFormatInfo.InvariantInfo, "{0},{1} ", pt.X, pt.Y);
			}
			return sb.ToString();
		}
	}
}
