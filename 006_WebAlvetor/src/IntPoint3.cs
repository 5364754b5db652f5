/*
 * Integer point stored inside an IntPoint5 and read and written through X and Y accessors; Empty
 * gives the default point (0, 0).
 */
using System.Diagnostics;
#nullable disable

	internal struct IntPoint3
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPoint5 point;

		public IntPoint3(int x, int y)
		{
			point.X = x;
			point.Y = y;
		}

		public static IntPoint3 Empty()
		{
			return default(IntPoint3);
		}

		public int GetX()
		{
			return point.X;
		}

		public void SetX(int value)
		{
			point.X = value;
		}

		public int GetY()
		{
			return point.Y;
		}

		public void SetY(int value)
		{
			point.Y = value;
		}

		public bool IsZero()
		{
			return GetX() == 0 && GetY() == 0;
		}

		/// <summary>
		/// Only another boxed IntPoint3 can be equal, and X and Y must both match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is IntPoint3)
			{
				IntPoint3 other = (IntPoint3)obj;
				if (other.point.X == point.X)
				{
					return other.point.Y == point.Y;
				}
				return false;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return point.GetHashCode();
		}

		/// <summary>
		/// Converts implicitly to IntPoint5 and explicitly to DoublePoint2 by copying X and Y.
		/// </summary>
		public static implicit operator IntPoint5(IntPoint3 size)
		{
			return new IntPoint5(size.GetX(), size.GetY());
		}

		public static explicit operator DoublePoint2(IntPoint3 size)
		{
			return new DoublePoint2(size.GetX(), size.GetY());
		}
	}
