/// <summary>
/// Holds a rectangle as two DoublePoint corners: minCorner gives Left and Top, maxCorner gives
/// Right and Bottom, and Width and Height are derived as differences. Edge setters move one side
/// alone, while the origin setters shift both corners by the same delta; Offset, MoveToOrigin and
/// PositionWithin build on those. ShrinkTo, ScaleTo and FitTo treat Right and Bottom as extents
/// measured from zero and rescale all four edges proportionally. Only ParseBounds sorts coordinates
/// so that min lies below max.
/// </summary>
internal sealed class BoundingBox3  
  {
  private DoublePoint minCorner;
  private DoublePoint maxCorner;
  public BoundingBox3()
    {
    this.SetMinCorner(new DoublePoint());this.SetMaxCorner(new DoublePoint());}
  /// <summary>
  /// The two values set only the max corner; the min corner is a parameterless DoublePoint.
  /// </summary>
  public BoundingBox3(System.Double x0,System.Double x1)
    {
    this.SetMinCorner(new DoublePoint());this.SetMaxCorner(new DoublePoint(x0,x1));}
  public BoundingBox3(BoundingBox3 a)
    {
    // The copy builds new DoublePoint objects from a's corners instead of reusing a's corner
    // references; a null source throws IGException.
    if(a==null) 
      {
      throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.adwg(1990432704));
      }this.SetMinCorner(new DoublePoint(a.MinCorner()));this.SetMaxCorner(new DoublePoint(a.MaxCorner()));}
  public BoundingBox3(System.Double x0,System.Double x1,System.Double x2,System.Double x3)
    {
    // The arguments are left, top, width, height, and the max corner is min plus size. For
    // example, (10,20,30,40) gives left 10, top 20, right 40, bottom 60.
    this.SetMinCorner(new DoublePoint(x0,x1));this.SetMaxCorner(new DoublePoint(
      this.MinCorner().GetX()+x2,
      this.MinCorner().GetY()+x3));}
  internal BoundingBox3(System.String a)
    {
    this.SetMinCorner(new DoublePoint());this.SetMaxCorner(new DoublePoint());this.ParseBounds(a);}
  internal System.Drawing.Rectangle ToRectangle()
    {
    // Each of left, top, width and height is rounded on its own, and width is taken from the
    // unrounded edges.
    return(new System.Drawing.Rectangle(
      MiscUtil.RoundToInt(this.Left()),
      MiscUtil.RoundToInt(this.Top()),
      MiscUtil.RoundToInt(this.Width()),
      MiscUtil.RoundToInt(this.Height())));
    }
  public System.String ToText()
    {
    // Emits the four edges in Left, Top, Right, Bottom order, using invariant number formatting so
    // the output does not vary with culture.
    return(System.String.Format(
      System.Globalization.NumberFormatInfo.InvariantInfo,
      StringTable.adwg(1990333575),
      new System.Object[]
        {
        this.Left(),
        this.Top(),
        this.Right(),
        this.Bottom()
        }));
    }
  public void ParseBounds(
    System.String a)
    {
    var pt0=DoublePoint.ParsePoints(a);
    // Exactly two points are required. Each axis is sorted, so (50,10) and (20,40) give left 20,
    // right 50, top 10, bottom 40. A null result or any other count throws IGException naming the
    // input.
    if(pt0!=null && pt0.Length==2)
      {
      this.SetLeft(System.Math.Min(pt0[0].GetX(),pt0[1].GetX()));
      this.SetRight(System.Math.Max(pt0[0].GetX(),pt0[1].GetX()));
      this.SetTop(System.Math.Min(pt0[0].GetY(),pt0[1].GetY()));
      this.SetBottom(System.Math.Max(pt0[0].GetY(),pt0[1].GetY()));
      }else
      {
      throw WebAlvetor.ImageGlue.Internal.IGException.Create(System.String.Format(StringTable.adwg(1990432750),a));
      }
    }
  public System.Double OriginY()
    {
    return(this.MinCorner().GetY());
    }
  public void SetOriginY(
    System.Double value)
    {
    // Moves the whole box vertically while keeping its height: with top 10 and bottom 30, setting
    // 50 makes delta -40 and bottom 70.
    var delta=this.MinCorner().GetY()-value;this.MinCorner().SetY(value);this.MaxCorner().SetY(
      this.MaxCorner().GetY()-delta);}
  public System.Double OriginX()
    {
    return(this.MinCorner().GetX());
    }
  public void SetOriginX(
    System.Double value)
    {
    // The horizontal counterpart of SetOriginY; width is preserved.
    var delta=this.MinCorner().GetX()-value;this.MinCorner().SetX(value);this.MaxCorner().SetX(
      this.MaxCorner().GetX()-delta);}
  public System.Double Top()
    {
    return(this.MinCorner().GetY());
    }
  public void SetTop(
    System.Double value)
    {
    // Moves only the top edge. Nothing stops Top from passing Bottom, in which case Height turns
    // negative.
    this.MinCorner().SetY(value);
    }
  public System.Double Left()
    {
    return(this.MinCorner().GetX());
    }
  public void SetLeft(
    System.Double value)
    {
    this.MinCorner().SetX(value);
    }
  public System.Double Bottom()
    {
    return(this.MaxCorner().GetY());
    }
  public void SetBottom(
    System.Double value)
    {
    this.MaxCorner().SetY(value);
    }
  public System.Double Right()
    {
    return(this.MaxCorner().GetX());
    }
  public void SetRight(
    System.Double value)
    {
    this.MaxCorner().SetX(value);
    }
  public System.Double Width()
    {
    return(this.Right()-this.Left());
    }
  public void SetWidth(
    System.Double value)
    {
    // Width is measured from the current Left, so changing Left afterwards changes Width again.
    this.SetRight(this.Left()+value);
    }
  public System.Double Height()
    {
    return(this.Bottom()-this.Top());
    }
  public void SetHeight(
    System.Double value)
    {
    this.SetBottom(this.Top()+value);
    }
  public void Offset(
    System.Double a,
    System.Double b)
    {
    // Relative translation built on the origin setters, so both width and height stay the same.
    this.SetOriginX(this.OriginX()+a);this.SetOriginY(
      this.OriginY()+b);}
  public void Inflate(
    System.Double hsave,
    System.Double vsave)
    {
    // Positive arguments pull each edge toward the center: a width of 100 with hsave 10 becomes
    // 80. Negative arguments grow the box.
    this.SetTop(this.Top()+vsave);this.SetBottom(this.Bottom()-vsave);this.SetLeft(
      this.Left()+hsave);this.SetRight(
      this.Right()-hsave);}
  internal void MoveToOrigin()
    {
    // Puts Left and Top at zero, leaving Right and Bottom equal to the width and height.
    this.Offset(-this.OriginX(),-this.OriginY());
    }
  public void PositionWithin(
    BoundingBox3 a,
    System.Double hbefore,
    System.Double vbefore)
    {
    // The shift is added to the current position, so the fractions place the box as intended only
    // when it starts at zero. Example: a at left 100, width 200, this width 50, hbefore 0.5 gives
    // an offset of (int)75 + 100 = 175. The cast truncates toward zero.
    this.Offset(
      (System.Int32)(hbefore*(a.Width()-this.Width()))+a.Left(),
      (System.Int32)(vbefore*(a.Height()-this.Height()))+a.Top());
    }
  public void ClampTo(
    BoundingBox3 rect)
    {
    // Each edge is clamped separately. A box lying wholly outside rect can end with Top below
    // Bottom or Left beyond Right.
    if(this.Top()<rect.Top())
      {
      this.SetTop(rect.Top());
      }if(this.Left()<rect.Left())
      {
      this.SetLeft(rect.Left());
      }if(this.Bottom()>rect.Bottom())
      {
      this.SetBottom(rect.Bottom());
      }if(this.Right()>rect.Right())
      {
      this.SetRight(rect.Right());
      }}
  public void FitTo(
    BoundingBox3 a,
    System.Boolean forceratio)
    {
    // Working on a copy of a moved to the origin means only a's size matters, and a itself is left
    // untouched. A non-positive target size first zeroes this box, and the comparisons below still
    // run afterwards.
    var clone=new BoundingBox3(a);clone.MoveToOrigin();if(clone.Right()<=0.0 || clone.Bottom()<=0.0)
      {
      this.SetRight(0.0);this.SetBottom(0.0);this.SetLeft(0.0);this.SetTop(0.0);}if(this.Right()>clone.Right() || this.Bottom()>clone.Bottom())
      {
      // Oversized boxes shrink. Boxes that already fit are enlarged to the target width only when
      // forceratio is true.
      this.ShrinkTo(clone);}else if(forceratio==true)
      {
      this.ScaleTo(clone);}}
  public void ShrinkTo(
    BoundingBox3 a)
    {
    // Width is fitted first, scaling Bottom, Top and Left by the same ratio. If the box is still
    // too tall, it is then fitted by height. Example: right 200 and bottom 100 into 100x100 gives
    // right 100 and bottom 50, so the second step is skipped.
    if(this.Right()>a.Right() || this.Bottom()>a.Bottom())
      {
      System.Double mult=((System.Double)0);
      var pt0=((System.Double)0);
      if(this.Right()>a.Right())
        {
        mult=a.Right();if(this.Right()!=0.0)
          {
          pt0=a.Right()*this.Bottom()/this.Right();
          }if(this.Bottom()!=0.0)
          {
          this.SetTop(this.Top()*pt0/this.Bottom());
          }if(this.Right()!=0.0)
          {
          this.SetLeft(this.Left()*mult/this.Right());
          }this.SetBottom(pt0);this.SetRight(mult);}if(this.Bottom()>a.Bottom())
        {
        pt0=a.Bottom();if(this.Bottom()!=0.0)
          {
          mult=a.Bottom()*this.Right()/this.Bottom();
          }if(this.Bottom()!=0.0)
          {
          this.SetTop(this.Top()*pt0/this.Bottom());
          }if(this.Right()!=0.0)
          {
          this.SetLeft(this.Left()*mult/this.Right());
          }this.SetBottom(pt0);this.SetRight(mult);}}}
  public void ScaleTo(
    BoundingBox3 a)
    {
    // Sets Right to a.Right and scales Bottom by the same ratio to keep the aspect: right 50 and
    // bottom 25 scaled to 200 give bottom 100. A zero Right makes Bottom 0.
    var mult=a.Right();var pt0=(this.Right()!=0.0)? a.Right()*this.Bottom()/this.Right():0.0;if(this.Bottom()!=0.0)
      {
      this.SetTop(this.Top()*pt0/this.Bottom());
      }if(this.Right()!=0.0)
      {
      this.SetLeft(this.Left()*mult/this.Right());
      }this.SetBottom(pt0);this.SetRight(mult);}
  public void Flush()
    {
    // Both corners round their own values through RoundValues.
    this.minCorner.RoundValues();this.maxCorner.RoundValues();
    }
  public DoublePoint MinCorner()
    {
    return(this.minCorner);
    }
  public void SetMinCorner(
    DoublePoint value)
    {
    this.minCorner=value;
    }
  public DoublePoint MaxCorner()
    {
    return(this.maxCorner);
    }
  public void SetMaxCorner(
    DoublePoint value)
    {
    this.maxCorner=value;
    }
  }
