using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
	/// <summary>A fragment of text.</summary>
	[Category("Component")]
	sealed partial class TextFragment
	{
		/// <summary>Initializes a new instance of the TextFragment class.</summary>
		internal TextFragment()
		{
			fragment=new FragmentText();
		}

		/// <summary>Initializes a new instance of the TextFragment class with information from the specified TextFragment.</summary>
		/// <param name="s">TextFragment from which to copy information.</param>
		internal TextFragment(TextFragment s)
		{
			fragment=s.fragment;
			startIndex=s.startIndex;
			endIndex=s.endIndex;
			bounds=s.bounds;
			assign=s.assign;
		}
		internal TextFragment(TextFragment s,int start,int end):this(s)
		{
			if(start==startIndex && end==endIndex) return;
			startIndex=start;
			endIndex=end;
			bounds=null;
		}
		/// <summary>Initializes a new instance of the TextFragment class covering a range of characters of a fragment.</summary>
		/// <param name="fragment">Owning FragmentText.</param>
		/// <param name="start">Index of the first character in the fragment.</param>
		/// <param name="end">Index after the last character in the fragment.</param>
		internal TextFragment(FragmentText fragment,int start,int end)
		{
			this.fragment=fragment;
			startIndex=start;
			endIndex=end;
		}
		/// <summary>Initializes a new instance of the TextFragment class covering the whole fragment.</summary>
		/// <param name="fragment">Owning FragmentText.</param>
		internal TextFragment(FragmentText fragment)
		{
			this.fragment=fragment;
			startIndex=0;
			endIndex=fragment.text.Length;
		}

		/// <summary>Gets a value identifying the page of the fragment.</summary>
		public int GetPageIndex()
		{
			return fragment.pageIndex;
		}
		/// <summary>Sets a value identifying the page of the fragment.</summary>
		public void SetPageIndex(int value)
		{
			fragment.pageIndex=value;
		}

		/// <summary>Gets a value identifying the font of a fragment.</summary>
		public int FontIndex()
		{
			return FragmentText.CleanAtomIndex(fragment.fontIndex);
		}
		/// <summary>Gets a value identifying the Xobject of a fragment.</summary>
		public int XobjectIndex()
		{
			return FragmentText.CleanAtomIndex(fragment.xobjectIndex);
		}
		/// <summary>Gets a value identifying the parent content of a fragment.</summary>
		public int ContentIndex()
		{
			return FragmentText.CleanAtomIndex(fragment.contentIndex);
		}

		/// <summary>Gets a value indicating the exponent of the fragment.</summary>
		public int Exponent()
		{
			return fragment.exponent;
		}
		/// <summary>Gets the index of the first character of this fragment.</summary>
		public int Index()
		{
			return GetStartIndex();
		}
		/// <summary>Returns the string value of this fragment.</summary>
		public string Value()
		{
			return fragment.text.Substring(startIndex,endIndex-startIndex);
		}

		public string FullText()
		{
			return fragment.text;
		}

		public CoordRect GetBounds()
		{ 
			if(this.bounds==null) this.bounds=CalcBounds(null);
			return this.bounds;
		}

		public void Highlight()
		{
			PointF[] pts=CalcLineInfo(-0.2,0.8);

			CoordRect rect=new CoordRect();
			rect.Set(pts[0].X,pts[0].Y,pts[1].X-pts[0].X,pts[1].Y-pts[0].Y);
			Content lp=fragment.document.Appearance();
			lp.SetPage(GetPageIndex());
			lp.Transform().Parse(fragment.transform);
			lp.Rect().SetRect(rect.GetRect());
		}

		internal FragmentText FindFragment()
		{
			return fragment;
		}

		/// <summary>
		/// angle is computed once and cached; -1 marks it as not yet known.
		/// </summary>
		public int Angle()
		{
			if(angle<0)
			{
				// Without a transform the angle is taken as 0 without evaluating the matrix.
				if(String.IsNullOrEmpty(fragment.transform))
					angle=0;
				else
				{
					double fx=1.0;
					double fy=0.0;
					double gx,gy;
					Matrix().Transform(fx,fy,out gx,out gy);

					gx-=Matrix().OffsetX();
					gy-=Matrix().OffsetY();

					// compute angle between matrices
					double c=fx*gy-gx*fy;
					// Cross and dot products with the unit x vector give the signed rotation; a
					// 90° turn maps (1,0) to (0,1), so c=1, d=0 and the angle is 90.
					double d=fx*gx+fy*gy;
					double ang=Math.Atan2(c,d)*(180.0/Math.PI);
					if(ang<0.0) ang+=360.0;
					angle=(int)Math.Round(ang);
					// Rounding 359.6 gives 360, so the modulo folds it back to 0.
					angle%=360;
				}
			}

			return angle;
		}
		public Ink GetInk()
		{
			Tuple<XEval,Atom> o=fragment.document.FindAtom(GetPageIndex(),FontIndex(),Names.Ink,fragment.resourceKey);
			if(o==null) return null;
			
			return (object)o.Item1 as Ink;
		}
		public double GetCharWidth()
		{
			return Matrix().Zoom(0.0,1.0);
		}
		public XColor GetCharColor()
		{
			if(fragment.fillColorObj!=null && fragment.fillColorObj.Contains("rg"))
			{
				return XColor.FromStream(ContentStream.Parse(fragment.fillColorObj));
			}
			else
			{
				XColor color=new XColor();
				if(fragment.fillColor!=null) color.Parse(fragment.fillColor.Replace(Names.CS,String.Empty));
				return color;
			}
		}
		public WebAlvetor.ABCpdf11.Objects.ColorSpace GetCharColorSpace()
		{
			if(fragment.fillColorObj!=null && fragment.fillColorObj.Contains("cs"))
			{
				ContentStream s=ContentStream.Parse(fragment.fillColorObj);
				IList<Tuple<string,int>> args=Tokenizer.Tokens(s,new string[] { "cs" });

				if(args.Count>0)
				{
					NameObject o=(NameObject)Tokenizer.ValueAt(s,args[args.Count-1].Item2);
					if(o!=null)
					{
						Tuple<XEval,Atom> t=fragment.document.FindAtom(GetPageIndex(),FontIndex(),Names.ColorSpace,o.Text());
						if(t==null) return null;
						
						WebAlvetor.ABCpdf11.Objects.ColorSpace cs=(object)t.Item1 as WebAlvetor.ABCpdf11.Objects.ColorSpace;
						if(cs!=null) return cs;

						Content lp=fragment.document.Appearance();
						XEval xe=new XEval(t.Item2.ToString(),lp.DefaultColorSpace());
						return (object)xe.GetValue() as WebAlvetor.ABCpdf11.Objects.ColorSpace;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// The difference between the two axis angles measures skew; an unskewed matrix returns 0
		/// and a 30° shear returns 30.
		/// </summary>
		public double GetCharAngle()
		{
			TransformMatrix m=new TransformMatrix(fragment.transform);
			double fx=0,fy=0,gx=0,gy=0;
			try
			{
				m.Transform(1,0,out fx,out fy); // unit vector on text baseline
				m.Transform(0,1,out gx,out gy); // unit vector on text "vertical"
				// The offset is subtracted so only the linear part acts on the unit vectors.
				fx-=m.OffsetX(); fy-=m.OffsetY();
				gx-=m.OffsetX(); gy-=m.OffsetY();
			}
			finally { m.Dispose(); }
			double a=Math.Atan2(fy,fx); // angle between unit vector on baseline and horizontal
			double b=Math.Atan2(gy,gx)-a; // angle between unit vector on text "vertical" and vertical
			return (Math.PI/2-b)/Math.PI*180;
		}
		internal bool IsContained(PointF p)
		{
			if(fragment.shadeControl==null) return true;
			return fragment.shadeControl.Contains(p);
		}

		internal TransformMatrix Matrix()
		{
			if(matrix==null)
			{
				matrix=new TransformMatrix(fragment.transform);

				// A fragment that starts mid-string is shifted along the baseline by the width of
				// the preceding characters, in thousandths of text space.
				if(startIndex>0)
				{ 
					double dx=fragment.WidthOf(0,startIndex)/1000.0;
					TransformMatrix tx=new TransformMatrix(1,0,0,1,dx,0);
					matrix.Append(tx);
				}
			}
			return matrix;
		}

		internal int GetStartIndex()
		{
			return startIndex;
		}
		internal int GetEndIndex()
		{
			return endIndex;
		}
		internal int GetAssignment()
		{
			return assign;
		}
		internal void SetAssignment(int a)
		{
			assign=a;
		}
		// calc bounds of a string
		internal CoordRect CalcBounds(TransformMatrix matrix)
		{
			// The box runs from 0.2 below the baseline to 0.8 above it in text units, so the
			// height equals the font size before transformation.
			PointF[] pts=CalcTransform(matrix,-0.2,0.8);
			CoordRect cr=new CoordRect();
			cr.Set(pts[0].X,pts[0].Y,pts[1].X-pts[0].X,pts[1].Y-pts[0].Y);
			return cr;
		}

		internal PointF[] CalcTransform(TransformMatrix matrix,double b,double e)
		{
			PointF[] pts=CalcLineInfo(b,e);
			TransformMatrix m=new TransformMatrix(fragment.transform);
			try
			{
				if(matrix!=null) m.Multiply(matrix);
				m.Transform(pts);
			} 
			finally { m.Dispose(); }
			return pts;
		}

		PointF[] CalcLineInfo(double y1,double y2)
		{
			double dx=fragment.WidthOf(0,startIndex)/1000.0;
			double w=fragment.WidthOf(startIndex,endIndex)/1000.0;
			PointF[] pts=new PointF[2];
			pts[0].X=(float)dx;
			pts[0].Y=(float)y1;
			pts[1].X=(float)(dx+w);
			pts[1].Y=(float)y2;
			return pts;
		}
		internal PointF[] CalcMids()
		{
			double x=0;
			int[] wt=fragment.Widths();
			PointF[] pts=new PointF[endIndex-startIndex];
			// Positions accumulate over every character, so characters before startIndex still
			// advance x.
			for(int n=0;n<wt.Length;n++)
			{
				double ox=x+wt[n]/1000.0;
				if(n>=startIndex && n<endIndex)
				{
					pts[n-startIndex].X=(float)((x+ox)/2);
					pts[n-startIndex].Y=0.3f;
				}
				x=ox;
			}

			TransformMatrix m=new TransformMatrix(fragment.transform);
			try
			{
				m.Transform(pts);
			}
			finally { m.Dispose(); }
			return pts;
		}
		
		internal PointF[] CalcRects(float l,float r,float h0,float h1)
		{
			double x=0;
			int[] wt=fragment.Widths();
			PointF[] pts=new PointF[(endIndex-startIndex)*4];
			float l1,r1;
			for(int i=0;i<wt.Length;i++)
			{
				double ox=wt[i]/1000.0;
				double cx=x+ox;
				if(i>=startIndex && i<endIndex)
				{
					float _x=(float)x;
					// l and r are fractions of each character's advance width, so 0 and 1 span the
					// whole glyph cell.
					l1=(float)ox*l;
					r1=(float)ox*r;
					int n=(i-startIndex)*4;
					pts[n].X=_x+l1; pts[n].Y=h0; n++;
					pts[n].X=_x+r1; pts[n].Y=h0; n++;
					pts[n].X=_x+l1; pts[n].Y=h1; n++;
					pts[n].X=_x+r1; pts[n].Y=h1;
				}
				x=cx;
			}

			TransformMatrix m=new TransformMatrix(fragment.transform);
			try
			{
				m.Transform(pts);
			}
			finally { m.Dispose(); }
			return pts;
		}

		internal Fit CompareFitControl(TextFragment tf,double lineDepth,double spaceDepth,char control,bool sort)
		{
			return GetFit(tf,this,lineDepth,spaceDepth,control,sort);
		}
	 
		/// <summary>
		/// Fits are measured in o1's unrotated frame so the gaps read as horizontal distance and
		/// baseline offset.
		/// </summary>
		static internal Fit GetFit(TextFragment o1,TextFragment o2,double lineDepth,double spaceDepth,char control,bool sort)
		{
			if(o1==null || o2==null) return Fit.OK;
			if(o1.fragment.pageIndex!=o2.fragment.pageIndex) return Fit.Unrelated;
			if(o1.fragment.text.Length==0 || o2.fragment.text.Length==0) return Fit.Unrelated;

			Fit fit=Fit.OK;

			TransformMatrix om=null;
			if(o1.Angle()!=0)
			{
				om=new TransformMatrix();
				om.Rotate(-o1.Angle(),o1.GetBounds().Left(),o1.GetBounds().Bottom());
			}
			CoordRect r1=(om==null)?o1.GetBounds():o1.CalcBounds(om);
			CoordRect r2=(om==null)?o2.GetBounds():o2.CalcBounds(om);

			double h=Math.Max(r1.Height(),r2.Height());
			double l=Math.Abs(r1.Bottom()-r2.Bottom());
			// With sort set, the gap is measured from whichever fragment lies further left.
			double x=(!sort || r2.Left()>r1.Left())?
				r2.Left()-r1.Right():
				r1.Left()-r2.Right();

			// With h=10, an overlap beyond 50 units, or a baseline shift over 5 together with an
			// overlap or a gap over 10, means a new line.
			if(x<-h*5) fit=Fit.Unrelated;
			// too far below, may be new line but may be figure
			else if(l>h/2 && x<0) fit=Fit.Unrelated;
			// too much above, may be new line but may be superscript
			else if(l>h/2 && x>h) fit=Fit.Unrelated;
			else if(control!=' ' && x>h*spaceDepth) fit=Fit.Space;
			else if(x>h*lineDepth) fit=Fit.Partial;

			// space check
			if(control!=' ')
			{
				int o1I=o1.fragment.text.Length-1;
				// A trailing or leading space wider than spaceDepth em, stored in thousandths,
				// forces a separator regardless of measured gap.
				if(o1.fragment.text[o1I]==' ' && o1.fragment.Widths()[o1I]>spaceDepth*1000) fit=Fit.Space;
				else if(o2.fragment.text[0]==' ' && o2.fragment.Widths()[0]>spaceDepth*1000) fit=Fit.Space;
			}

			// no extra separator where the join already holds the control character
			if(fit==Fit.Space)
			{
				// Text indexing here relies on the earlier empty-text check returning Unrelated.
				if(o1.fragment.text[o1.fragment.text.Length-1]==control) fit=Fit.OK;
				else if(o2.fragment.text[0]==control) fit=Fit.OK;
			}
			// no extra separator where the join already holds white space
			if(fit==Fit.Partial)
			{
				if(Char.IsWhiteSpace(o1.fragment.text[o1.fragment.text.Length-1])) fit=Fit.OK;
				else if(Char.IsWhiteSpace(o2.fragment.text[0])) fit=Fit.OK;
			}

			return fit;
		}
		internal static string GetFitText(Fit fit,char control)
		{
			switch(fit)
			{
				// Partial fits join with Names.EmS, Space fits with the control character and
				// Unrelated fits with a new line.
				case Fit.Partial: return Names.EmS;
				case Fit.Space: return new string(control,1);
				case Fit.Unrelated: return Names.NewLine;
				default: return String.Empty;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FragmentText fragment;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int startIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int endIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CoordRect bounds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int assign;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TransformMatrix matrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int angle=-1;
	}
}
