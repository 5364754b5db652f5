/*
 * Turns a glyph renderer's state into XML elements and path strings. The constructor builds an
 * ElementRenderer from parts of the DocumentContext and the key, and stores the context and
 * XmlDocument in base fields. WriteToXml reads bounds, fill, stroke and shadow settings from that
 * renderer and writes nested elements under a given parent; the private helpers supply the
 * stroke's style, effect and dash text. FormatPathGeometry walks a geometry's figures and segments
 * through a factory type and emits one command per segment. CreateRenderedGlyph hands a transform
 * and a GlyphElement factory to the renderer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using WebAlvetor.IG.Internal;

#pragma warning disable 219


		/// <summary>
		/// T0 must be a Codecs.Builder&lt;T0, T1&gt; with a parameterless constructor. T1 is also
		/// the geometry type that FormatPathGeometry accepts.
		/// </summary>
		internal sealed class GlyphPathExporter<T0, T1> : XmlBackedResource<T0, T1> where T0 : Codecs.Builder<T0, T1>, new()
		{
			/// <summary>
			/// Created once in the constructor and read by every writer and bounds accessor, so the
			/// output always reflects the renderer's state at call time.
			/// </summary>
			private ElementRenderer<T0, T1> renderer;
			private string caption;

			public GlyphPathExporter(
				DocumentContext<T0, T1> Context,
				XmlDocument xmlDocument,
				uint Key
				) : base()
			{
				this.renderer=new ElementRenderer<T0, T1>(Context.mdi(), Context.mdo().uhl(), Context.mdo().uhm(), Key, Context.mdv());
				base.adfl=Context;
				base.document=xmlDocument;
				// GetFontIdentifier later returns this same style id.
				this.aemk(this.renderer.GetStyleId());
			}

			protected override void SetIsDirty(
				bool bRichText
				)
			{
				base.SetIsDirty(bRichText);
			}

			public override bool WriteToXml(
				XmlElement parent
				)
			{
				// A null abix() means nothing is written and false is returned. Otherwise the same
				// value becomes the last attribute of xmlElement1.
				if (this.abix()==null)
				{
					return false;
				}
				try
				{
					XmlBuilder builder=new XmlBuilder(null);
					// xmlElement0 goes under parent and xmlElement1 under xmlElement0. The fill,
					// stroke and trailing children below all attach to xmlElement1.
					XmlElement xmlElement0=builder.pst(this.document,parent, builder.pss(StringTable.adwg(1990327327),(string)null,StringTable.adwg(1990327340)));
					XmlElement xmlElement1=builder.psv(this.document,xmlElement0, builder.pss(StringTable.adwg(1990327407),(string)null,StringTable.adwg(1990327421)), new XmlBuilder.XmlAttribute2[]{
						builder.pss(StringTable.adwg(1990214874),XmlWriterHelper.FormatBounds(this.GetBoundsLeft(), this.__ndef873423611b706daadf844(), this.GetBoundsRight(), this.GetBoundsBottom(), XmlWriterHelper.ComputeOffset(this.renderer.GetStyleId()))),
						builder.pss(StringTable.adwg(1990327449),this.renderer.HasFill()?StringTable.adwg(1990467416):StringTable.adwg(1990524271)),
						builder.pss(StringTable.adwg(1990327470),this.renderer.HasStroke()?StringTable.adwg(1990467416):StringTable.adwg(1990524271)),
						builder.pss(StringTable.adwg(1990327484),this.renderer.FormatCoordinates(20,20)),
						builder.pss(StringTable.adwg(1990327500),this.renderer.FormatEmptyLabel(20,20)),
						builder.pss(StringTable.adwg(1990327518),this.abix())
					});
					// The fill child carries the line width. The fill color is set on xmlElement1
					// itself, while the paint attributes go on this child.
					if (this.renderer.HasFill())
					{
						XmlElement xmlElement2=builder.psv(this.document,xmlElement1, builder.pss(StringTable.adwg(1990327521),(string)null,StringTable.adwg(1990327421)), new XmlBuilder.XmlAttribute2[]{
							builder.pss(StringTable.adwg(1990327542),NumberText.FormatNumber(this.renderer.GetLineWidth()))
						});
						if (this.renderer.GetFillColor() != null)
						{
							xmlElement1.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990324996),StringTable.adwg(1990523648)+NumberText.FormatTriplet(this.renderer.GetFillColor().Value)));
						}
						if (this.renderer.GetFillPaint() != null)
						{
							// The cast sits inside the try, so a paint of another type raises
							// InvalidCastException and the method returns false.
							GlyphElement<T0, T1> fillElement=(GlyphElement<T0, T1>)(this.renderer.GetFillPaint());
							xmlElement2.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990214865),StringTable.adwg(1990325012),fillElement.fjq()));
							xmlElement2.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990210314),StringTable.adwg(1990325086),string.Format(StringTable.adwg(1990325132),fillElement.fjr())));
							xmlElement2.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990325147),StringTable.adwg(1990467416)));
							xmlElement2.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990519233),StringTable.adwg(1990325161)));
						}
					}
					// Mirrors the fill branch with stroke values. Whenever stroke is on,
					// xmlElement1 also gets the half-extent attribute, which is followed by a
					// fixed suffix string.
					if (this.renderer.HasStroke())
					{
						XmlElement xmlElement3=builder.psv(this.document,xmlElement1, builder.pss(StringTable.adwg(1990325181),(string)null,StringTable.adwg(1990327421)), new XmlBuilder.XmlAttribute2[]{
							builder.pss(StringTable.adwg(1990325196),GetBorderStyleName()),
							builder.pss(StringTable.adwg(1990325212),NumberText.FormatNumber(this.renderer.GetShadowStyle().GetHeight())),
							builder.pss(StringTable.adwg(1990325229),GetBorderEffectName()),
							builder.pss(StringTable.adwg(1990325234),GetDashPattern()),
							builder.pss(StringTable.adwg(1990327542),NumberText.FormatNumber(this.renderer.GetLineWidth()))
						});
						xmlElement1.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990324738),NumberText.FormatNumber(this.renderer.GetHalfExtent())+StringTable.adwg(1990468121)));
						if (this.renderer.GetStrokeColor() != null)
						{
							xmlElement1.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990324765),StringTable.adwg(1990523648)+NumberText.FormatTriplet(this.renderer.GetStrokeColor().Value)));
						}
						if (this.renderer.GetStrokePaint() != null)
						{
							GlyphElement<T0, T1> strokeElement=(GlyphElement<T0, T1>)(this.renderer.GetStrokePaint());
							xmlElement3.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990324783),StringTable.adwg(1990325012),strokeElement.fjq()));
							xmlElement3.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990210314),StringTable.adwg(1990325086),string.Format(StringTable.adwg(1990324786),strokeElement.fjr())));
							xmlElement3.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990325147),StringTable.adwg(1990467416)));
							xmlElement3.SetAttributeNode(builder.psu(this.document,StringTable.adwg(1990519233),StringTable.adwg(1990325161)));
						}
					}
					// These last two children are written whatever the fill and stroke flags are.
					builder.psv(this.document,xmlElement1, builder.pss(StringTable.adwg(1990324811),(string)null,StringTable.adwg(1990324826)), new XmlBuilder.XmlAttribute2[]{
						builder.pss(StringTable.adwg(1990324878),StringTable.adwg(1990198719)),
						builder.pss(StringTable.adwg(1990324892),StringTable.adwg(1990198719))
					});
					builder.pst(this.document,xmlElement1, builder.pss(StringTable.adwg(1990324898),(string)null,StringTable.adwg(1990324826)));
				}
				catch (Exception)
				{
					// Any exception during building turns into false. This method removes nothing
					// that was built before the failure.
					return false;
				}
				return true;
			}

			/// <summary>
			/// A null transform leaves the point unchanged. Each coordinate is rounded with
			/// Math.Round's default to-even rule before the int cast, so 2.5 becomes 2 and 3.5
			/// becomes 4. The two numbers are joined by a fixed separator string.
			/// </summary>
			private static string FormatPoint(
				Matrix2 transform,
				Point2D point
				)
			{
				if (transform!=null)
				{
					point=transform.ahnq(point);
				}
				return NumberText.FormatNumber((int)Math.Round(point.yqy,0))+StringTable.adwg(1990522412)+NumberText.FormatNumber((int)Math.Round(point.yqz,0));
			}

			/// <summary>
			/// Builds one string for a whole geometry. Each figure gets a start command and point,
			/// one command per segment, then either a closing token (when the figure predicate
			/// holds) or a space. The string ends with a final 'e', so an empty figure list yields
			/// just "e".
			/// </summary>
			public static string FormatPathGeometry<FactoryT,FigureT,SegmentT,LineSegmentT,PolyLineSegmentT,BezierSegmentT,PolyBezierSegmentT,QuadraticBezierSegmentT,PolyQuadraticBezierSegmentT,ArcSegmentT,FigureListT,SegmentListT,PointListT>(
				T1 geometry,
				Matrix2 transform) where FactoryT : IDocumentGraph<T1,FigureT,SegmentT,LineSegmentT,PolyLineSegmentT,BezierSegmentT,PolyBezierSegmentT,QuadraticBezierSegmentT,PolyQuadraticBezierSegmentT,ArcSegmentT,FigureListT,SegmentListT,PointListT>, new() where FigureListT : IList<FigureT> where SegmentListT : IList<SegmentT> where PointListT : IList<Point2D>
			{
				FactoryT factory=new FactoryT();
				StringBuilder path=new StringBuilder();
				FigureListT figures=factory.__nd5b08c1010771a667b3c4a9f(geometry);
				foreach (FigureT figure in figures)
				{
					path.Append(StringTable.adwg(1990324927)).Append(FormatPoint(transform,factory.__n572b0cf27ed323522583d05c(figure)));
					SegmentListT segments=factory.__n6ed2347b47966c2247b7fa09(figures,figure);
					foreach (SegmentT segment in segments)
					{
						LineSegmentT lineSegment;
						BezierSegmentT bezierSegment;
						// Segment kinds are tried in this order: line, Bezier, poly-line,
						// poly-Bezier. The first test that succeeds decides how the segment is
						// written.
						if (factory.__n8d69859dbab4604b58b3c404(segment,out lineSegment))
						{
							path.Append(StringTable.adwg(1990324928)).Append(FormatPoint(transform,factory.__n6d510cad7b57f099890ae062(lineSegment)));
						}
						else if (factory.__ne8e4c276f6f4d9297333f28e(segment,out bezierSegment))
						{
							// A Bezier segment writes three points after its command, separated by
							// single spaces.
							path.Append(StringTable.adwg(1990324938)).Append(FormatPoint(transform,factory.__ncc7f7e80b9d11b5364d624cf(bezierSegment))).Append(' ').Append(FormatPoint(transform,factory.__n819dc8acbfd6867c887eb235(bezierSegment))).Append(' ').Append(FormatPoint(transform,factory.__nb0a7dae252e4e4bcff020806(bezierSegment)));
						}
						else
						{
							PolyLineSegmentT polyLineSegment;
							if (factory.__ndd8b936d491aeb79e52bc9da(segment,out polyLineSegment))
							{
								PointListT points=factory.__n334295da6a2bddc963589725(segments,polyLineSegment);
								// Each poly-line point gets its own line command, so a three-point
								// poly-line produces the same text as three line segments.
								foreach (Point2D point in points)
								{
									path.Append(StringTable.adwg(1990324928)).Append(FormatPoint(transform,point));
								}
								continue;
							}
							PolyBezierSegmentT polyBezierSegment;
							if (factory.__n762ff5ca4f4008f9c237c243(segment,out polyBezierSegment))
							{
								PointListT bezierPoints=factory.__n334295da6a2bddc963589725(segments,polyBezierSegment);
								// Points are used in groups of three and leftovers are dropped.
								// With seven points, the loop runs for indexes 0 and 3, and the
								// point at index 6 is not written.
								for (int index=0;index+3<=bezierPoints.Count;index+=3)
								{
									path.Append(StringTable.adwg(1990324938)).Append(FormatPoint(transform,bezierPoints[index])).Append(' ').Append(FormatPoint(transform,bezierPoints[index+1])).Append(' ').Append(FormatPoint(transform,bezierPoints[index+2]));
								}
							}
							else
							{
								// A segment that none of the four tests accepts aborts the whole
								// call, so no partial path string is returned.
								throw new InvalidOperationException(StringTable.adwg(1990213458));
							}
						}
					}
					if (factory.__n6e8805a14c47eb5b712d1e62(figure))
					{
						path.Append(StringTable.adwg(1990324956));
					}
					else
					{
                        path.Append(' ');
					}
				}
				path.Append('e');
				return path.ToString();
			}

			public override string CreateRenderedGlyph(
				NativeInvoker2 ApNormalMode,
				in FieldSpec.FieldValue fieldValue
				)
			{
				// The transform is built from 1, 0, 0, -1, 0 and the value of adfl.mdo().uhh().
				// The field value is forwarded to Prepare as an in argument.
				Matrix2 transform=new Matrix2(1.0,0.0,0.0,-1.0,0.0,adfl.mdo().uhh());
				return this.renderer.Prepare(ApNormalMode,transform,in fieldValue,new CallbackHelpers.GlyphFactory((ElementContext context, string name)=>{
					// Every glyph the renderer requests becomes a new GlyphElement bound to this
					// exporter and the given context; the name argument is ignored.
					return new GlyphElement<T0, T1>(this, context);
				}));
			}

			private string GetBorderStyleName()
			{
				// Rules not listed fall back to the same text as Solid. The Dashed string here is
				// the same one GetBorderEffectName returns for Dashed.
				switch(renderer.GetShadowStyle().GetRule())
				{
					case NativeInvoker2.Alignment.Underline:
						return StringTable.adwg(1990518178);
					case NativeInvoker2.Alignment.Solid:
						return StringTable.adwg(1990518198);
					case NativeInvoker2.Alignment.Dashed:
						return StringTable.adwg(1990518174);
					default:
						return StringTable.adwg(1990518198);
				}
			}

			private string GetBorderEffectName()
			{
				// Projections not listed fall back to the same text as Solid.
				switch (renderer.GetShadowStyle().GetProjection())
				{
					case NativeInvoker2.Offset.Solid:
						return StringTable.adwg(1990324966);
					case NativeInvoker2.Offset.Cloudy:
						return StringTable.adwg(1990518153);
					case NativeInvoker2.Offset.Dashed:
						return StringTable.adwg(1990518174);
					default:
						return StringTable.adwg(1990324966);
				}
			}

			private string GetDashPattern()
			{
				ProjectionParameters parameters=renderer.GetShadowStyle();
				// No coefficients gives one fixed string. A positive tolerance returns a different
				// fixed string before any coefficient is read.
				if (parameters.GetCoefficients().Length==0)
				{
					return StringTable.adwg(1990324969);
				}
				else
				{
					StringBuilder pattern=new StringBuilder();
					if (parameters.GetTolerance()>0.0)
					{
						return StringTable.adwg(1990324989);
					}
					// Each coefficient is divided by the width and rounded to even. For example,
					// coefficients 6, 3 and 2 with width 2 give 3, 2 (from 1.5) and 1, each
					// followed by a space.
					for (int index=0;index<parameters.GetCoefficients().Length;index++)
					{
						pattern.Append(NumberText.FormatNumber(Math.Round(parameters.GetCoefficients()[index]/parameters.GetWidth(),0)));
						pattern.Append(' ');
					}
					// An odd count repeats the first value once more, so the example above ends as
					// "3 2 1 3" with no trailing space; an even count keeps its trailing space.
					if (parameters.GetCoefficients().Length%2!=0)
					{
						pattern.Append(NumberText.FormatNumber(Math.Round(parameters.GetCoefficients()[0]/parameters.GetWidth(),0)));
					}
					return pattern.ToString();
				}
			}

			public override string ToString()
			{
				// Text comes entirely from the renderer.
				return this.renderer.ToString();
			}

			public override uint GetFontIdentifier()
			{
				return this.renderer.GetStyleId();
			}

			public override double GetBoundsLeft()
			{
				// Each of the four bounds accessors calls GetBounds() again and reads one field:
				// fyy, fyz, fza and fzb, in the order WriteToXml passes them to FormatBounds.
				return this.renderer.GetBounds().fyy;
			}

			public override double __ndef873423611b706daadf844()
			{
				return this.renderer.GetBounds().fyz;
			}

			public override double GetBoundsRight()
			{
				return this.renderer.GetBounds().fza;
			}

			public override double GetBoundsBottom()
			{
				return this.renderer.GetBounds().fzb;
			}
		}
