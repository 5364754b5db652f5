/*
 * A mutable two-double point with arithmetic, distance, rounding and conversion to and from
 * System.Drawing.Point. Parse and ParseMany split text on separator characters and read each part
 * with invariant number formatting. ToInvariantString and FormatAll write points back out with
 * resolved format strings. Add, Subtract, Scale and Round change the instance in place rather than
 * returning a new one.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;

sealed internal class Vector2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    double xValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    double yValue;

    public Vector2() : base()
    {

    }

    public Vector2( int x, int y )
    {
        this.SetX( x );
        this.SetY( y );
    }

    public Vector2( double x, double y )
    {
        this.SetX( x );
        this.SetY( y );
    }

    public Vector2( Vector2 pointF )
    {
        this.SetX( pointF.GetX() );
        this.SetY( pointF.GetY() );
    }

    public string ToInvariantString()
    {
        return string.Format( NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42291516), GetX(), GetY() );
    }
    /// <summary>
    /// Only a comma separates the parts here. Text with more than two parts makes Parse return
    /// null, and the next line then throws NullReferenceException.
    /// </summary>
    public void ParseFrom( string value )
    {
        Vector2 pf = Parse( value, new char[] { ',' } );
        this.SetX( pf.GetX() );
        this.SetY( pf.GetY() );
    }
    public double GetX()
    {
        return xValue;
    }
    public void SetX( double value )
    {
        xValue = value;
    }
    public double GetY()
    {
        return yValue;
    }
    public void SetY( double value )
    {
        yValue = value;
    }
    /// <summary>
    /// Each coordinate is rounded separately through GeneralUtilities.RoundToInt before the Point
    /// is built.
    /// </summary>
    public Point ToPoint()
    {
        return new Point( GeneralUtilities.RoundToInt( GetX()), GeneralUtilities.RoundToInt( GetY()) );
    }
    public void FromPoint( System.Drawing.Point value )
    {
        this.SetX( value.X );
        this.SetY( value.Y );
    }

    public double DistanceTo( Vector2 pf )
    {
        double x = GetX() - pf.GetX();
        double y = GetY() - pf.GetY();
        return Math.Sqrt( x * x + y * y );
    }

    public void Subtract( Vector2 pointF )
    {
        this.SetX(this.GetX() - pointF.GetX());
        this.SetY(this.GetY() - pointF.GetY());
    }
    public void Add(Vector2 pointF)
    {
        this.SetX(this.GetX() + pointF.GetX());
        this.SetY(this.GetY() + pointF.GetY());
    }
    /// <summary>
    /// Multiplies each axis by its own factor; for example, (2, 3) scaled by 10 and 0.5 becomes
    /// (20, 1.5).
    /// </summary>
    public void Scale(double startX, double startY)
    {
        this.SetX(this.GetX() * startX);
        this.SetY(this.GetY() * startY);
    }
    /// <summary>
    /// Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4. ToPoint
    /// uses GeneralUtilities.RoundToInt instead.
    /// </summary>
    public void Round()
    {
        xValue = Math.Round( xValue );
        yValue = Math.Round( yValue );
    }

    internal static Vector2 Parse( string value )
    {
        return Parse( value, ValueParser2.Separators );
    }
    /// <summary>
    /// One part sets both coordinates: "3" gives (3, 3). Two parts give X and Y: "1,2" gives (1,
    /// 2). Three or more parts return null. An empty or non-numeric part, as in "1,", makes
    /// double.Parse throw FormatException.
    /// </summary>
    internal static Vector2 Parse( string value, char[] cs )
    {
        string[] rgs = value.Split( cs );
        if( rgs != null )
        {
            if( rgs.Length == 1 || rgs.Length == 2 )
            {
                Vector2 pf = new Vector2();
                if( rgs.Length == 2 )
                {
                    pf.SetX( double.Parse( rgs[ 0 ], NumberFormatInfo.InvariantInfo ) );
                    pf.SetY( double.Parse( rgs[ 1 ], NumberFormatInfo.InvariantInfo ) );
                }
                else if( rgs.Length == 1 )
                {
                    pf.SetX( double.Parse( rgs[ 0 ], NumberFormatInfo.InvariantInfo ) );
                    pf.SetY( pf.GetX() );
                }
                return pf;
            }
        }
        return null;
    }
    internal static Vector2[] ParseMany( string value )
    {
        return ParseMany( value, ValueParser2.Separators );
    }
    /// <summary>
    /// Parts are taken in consecutive pairs, so "1,2,3,4" gives (1, 2) and (3, 4). An odd count
    /// returns null, including an empty string, which splits into a single empty part.
    /// </summary>
    internal static Vector2[] ParseMany( string value, char[] cs )
    {
        string[] rgs = value.Split( cs );
        if( rgs == null || ( rgs.Length % 2 ) != 0 )
        {
            return null;
        }
        Vector2[] rg = new Vector2[ rgs.Length / 2 ];
        for( int n0 = 0, n1 = 0; n1 < rg.Length && n0 < ( rgs.Length - 1 ); n1++ )
        {
            rg[ n1 ] = new Vector2();
            rg[ n1 ].SetX( double.Parse( rgs[ n0++ ], NumberFormatInfo.InvariantInfo ) );
            rg[ n1 ].SetY( double.Parse( rgs[ n0++ ], NumberFormatInfo.InvariantInfo ) );
        }
        return rg;
    }
    /// <summary>
    /// Each point is appended with the same resolved format. The loop adds no separator of its own,
    /// and an empty array yields an empty string.
    /// </summary>
    internal static string FormatAll( Vector2[] pfs )
    {
        StringBuilder sbl = new StringBuilder();
        foreach( Vector2 pf in pfs )
        {
            sbl.AppendFormat( NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42400097), pf.GetX(), pf.GetY() );
        }
        return sbl.ToString();
    }
}
