/*
 * Wraps a rectangle whose values live in an NRect.D, and forwards every property read and write
 * and every geometric operation to it. FitIn places this rectangle inside another one according to
 * an alignment and a scale mode. Accessors call GC.KeepAlive on the held object after they touch
 * _nd, so that object stays reachable until the access finishes. FitIn reads both rectangles
 * through these same properties and computes a new box. In ShowAll and NoBorder modes it writes
 * the box back through SetRect only when the box differs from the current one.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal
{
	[StructLayout(LayoutKind.Auto)]
	internal struct DirectRect
	{
		/// <summary>
		/// Held only so that the GC.KeepAlive calls after each _nd access keep it reachable; no
		/// member reads its contents.
		/// </summary>
		private object _rect;
		/// <summary>
		/// Performs every read, write and operation on the rectangle; this struct adds only the
		/// keep-alive calls and the FitIn layout logic.
		/// </summary>
		private NRect.D _nd;

		public DirectRect(object rect, NRect n)
		{
			_rect = rect;
			_nd = new NRect.D(n);
		}

		public override string ToString()
		{
			return this.String;
		}

		public string String
		{
			get
			{
				string r = _nd.String;
				// The value is read into r first so that the owner is still reachable while _nd is
				// being read.
				GC.KeepAlive(_rect);
				return r;
			}
			set
			{
				_nd.String = value;
				GC.KeepAlive(_rect);
			}
		}

		public double Top
		{
			get
			{
				double r = _nd.Top;
				GC.KeepAlive(_rect);
				return r;
			}
			set
			{
				_nd.Top = value;
				GC.KeepAlive(this);
			}
		}

		public double Left
		{
			get
			{
				double r = _nd.Left;
				GC.KeepAlive(_rect);
				return r;
			}
			set
			{
				_nd.Left = value;
				GC.KeepAlive(_rect);
			}
		}

		public double Bottom
		{
			get
			{
				double r = _nd.Bottom;
				GC.KeepAlive(_rect);
				return r;
			}
			set
			{
				_nd.Bottom = value;
				GC.KeepAlive(_rect);
			}
		}

		public double Right
		{
			get
			{
				double r = _nd.Right;
				GC.KeepAlive(_rect);
				return r;
			}
			set
			{
				_nd.Right = value;
				GC.KeepAlive(_rect);
			}
		}
		
		public double Width
		{
			get
			{
				double r = _nd.Width;
				GC.KeepAlive(_rect);
				return r;
			}
			set
			{
				_nd.Width = value;
				GC.KeepAlive(_rect);
			}
		}
		
		public double Height
		{
			get
			{
				double r = _nd.Height;
				GC.KeepAlive(_rect);
				return r;
			}
			set
			{
				_nd.Height = value;
				GC.KeepAlive(_rect);
			}
		}

		public void Move(double x, double y)
		{
			_nd.Move(x, y);
			GC.KeepAlive(_rect);
		}

		public void Magnify(double x, double y)
		{
			_nd.Magnify(x, y);
			GC.KeepAlive(_rect);
		}

		public void Position(double x, double y)
		{
			_nd.Position(x, y);
			GC.KeepAlive(_rect);
		}
		
		public void Inset(double x, double y)
		{
			_nd.Inset(x, y);
			GC.KeepAlive(_rect);
		}

		public void Resize(double w, double h)
		{
			_nd.Resize(w, h);
			GC.KeepAlive(_rect);
		}

		public void SetRect(double x, double y, double w, double h)
		{
			_nd.ResizeAndPosition(x, y, w, h);
			GC.KeepAlive(_rect);
		}

		/// <summary>
		/// Copies another rectangle's four sides into this one. It reads all four before writing
		/// any, so the copy is correct even when rect was copied from this same value.
		/// </summary>
		public void SetRect(DirectRect rect)
		{
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
			rect._nd.GetSides(ref x1, ref y1, ref x2, ref y2);
			GC.KeepAlive(rect._rect);
			_nd.SetSides(x1, y1, x2, y2);
			GC.KeepAlive(_rect);
		}

		/// <summary>
		/// Returns the four side coordinates through the ref arguments. Callers must initialise
		/// them, as SetRect(DirectRect) does with zeros.
		/// </summary>
		public void GetSides(ref double x1, ref double y1, ref double x2, ref double y2)
		{
			_nd.GetSides(ref x1, ref y1, ref x2, ref y2);
			GC.KeepAlive(_rect);
		}

		public void SetSides(double x1, double y1, double x2, double y2)
		{
			_nd.SetSides(x1, y1, x2, y2);
			GC.KeepAlive(_rect);
		}

		public void Intersect(DirectRect rect)
		{
			NRect.D.Intersect(this._nd, rect._nd);
			GC.KeepAlive(this._rect);
			GC.KeepAlive(rect);
		}

		/// <summary>
		/// Moves and resizes this rectangle, treated as content, to sit inside rect. Widths,
		/// heights and edges are read from both rectangles before anything is written, so the
		/// layout uses the sizes as they were on entry.
		/// </summary>
		public void FitIn(DirectRect rect, ContentAlign align, ContentScaleMode scaleMode)
		{
			switch (scaleMode)
			{
				// ShowAll scales the content uniformly until it fits entirely inside rect, then
				// aligns it within the space left over.
				case ContentScaleMode.ShowAll:
				{
					double oldW = rect.Width;
					double oldH = rect.Height;
					double newW = this.Width;
					double newH = this.Height;
					double w;
					double h;

					// When a dimension is zero or negative on both rectangles, no ratio is taken
					// on that axis. The smaller value is kept there, and the other axis takes
					// rect's size.
					if (newW <= Double.Epsilon && oldW <= Double.Epsilon && newH <= Double.Epsilon && oldH <= Double.Epsilon)
					{
						w = Math.Min(newW, oldW);
						h = Math.Min(newH, oldH);
					}
					else if (newW <= Double.Epsilon && oldW <= Double.Epsilon)
					{
						w = Math.Min(newW, oldW);
						h = oldH;
					}
					else if (newH <= Double.Epsilon && oldH <= Double.Epsilon)
					{
						h = Math.Min(newH, oldH);
						w = oldW;
					}
					else
					{
						// The axis with the smaller ratio limits the scale. For example, with rect
						// at 200x100 and content at 50x50, wRatio is 4 and hRatio is 2, so h is
						// 100 and w is 50*2 = 100.
						double wRatio = oldW / newW;
						double hRatio = oldH / newH;

						// A NaN ratio means some size is NaN. Each axis takes rect's size unless
						// that size is itself NaN, in which case the content's size is kept.
						if (double.IsNaN(wRatio) || double.IsNaN(hRatio))
						{
							w = (double.IsNaN(oldW) ? newW : oldW);
							h = (double.IsNaN(oldH) ? newH : oldH);
						}
						else if (Double.IsInfinity(wRatio) && Double.IsInfinity(hRatio))
						{
							// Both ratios are infinite when the content has zero width and height
							// but rect does not. The content then takes rect's size outright.
							w = oldW;
							h = oldH;
						}
						else if (wRatio <= hRatio)
						{
							w = oldW;
							h = newH * wRatio;
						}
						else
						{
							h = oldH;
							w = newW * hRatio;
						}
					}
					
					// x starts at rect's left edge. For Right, it shifts by the whole spare width;
					// for Left, it stays put; for any other masked value, including neither flag,
					// it shifts by half. In the 200x100 example, centring gives x = rect.Left +
					// (200-100)*0.5 = rect.Left + 50.
					double x = rect.Left;
					switch (align & (ContentAlign.Left | ContentAlign.Right))
					{
						case ContentAlign.Right:
						{
							if (w != oldW) { x += oldW - w; }
							break;
						}
						case ContentAlign.Left:
						{
							break;
						}
						default:
						{
							if (w != oldW) { x += (oldW - w) * 0.5; }
							break;
						}
					}

					// y starts at rect's bottom edge and follows the same rule with the spare
					// height: Top shifts by the whole spare height, Bottom does not shift, and any
					// other value shifts by half.
					double y = rect.Bottom;
					switch (align & (ContentAlign.Top | ContentAlign.Bottom))
					{
						case ContentAlign.Top:
						{
							if (h != oldH) { y += oldH - h; }
							break;
						}
						case ContentAlign.Bottom:
						{
							break;
						}
						default:
						{
							if (h != oldH) { y += (oldH - h) * 0.5; }
							break;
						}
					}

					// Writes only when the size or the lower-left position actually changed, so a
					// rectangle that already fits is left untouched.
					if (w != newW || h != newH || x != this.Left || y != this.Bottom)
					{
						this.SetRect(x, y, w, h);
					}
					break;
				}

				// NoBorder scales uniformly until the content covers rect completely, so one axis
				// may overhang. Degenerate sizes take the larger value instead of the smaller one.
				case ContentScaleMode.NoBorder:
				{
					double oldW = rect.Width;
					double oldH = rect.Height;
					double newW = this.Width;
					double newH = this.Height;
					double w;
					double h;

					if (newW <= Double.Epsilon && oldW <= Double.Epsilon && newH <= Double.Epsilon && oldH <= Double.Epsilon)
					{
						w = Math.Max(newW, oldW);
						h = Math.Max(newH, oldH);
					}
					else if (newW <= Double.Epsilon && oldW <= Double.Epsilon)
					{
						w = Math.Max(newW, oldW);
						h = oldH;
					}
					else if (newH <= Double.Epsilon && oldH <= Double.Epsilon)
					{
						h = Math.Max(newH, oldH);
						w = oldW;
					}
					else
					{
						// Here the larger ratio wins. With rect at 200x100 and content at 50x50,
						// wRatio 4 >= hRatio 2 gives w = 200 and h = 50*4 = 200, which overhangs
						// rect by 50 above and below when centred.
						double wRatio = oldW / newW;
						double hRatio = oldH / newH;

						if (double.IsNaN(wRatio) || double.IsNaN(hRatio))
						{
							w = (double.IsNaN(oldW) ? newW : oldW);
							h = (double.IsNaN(oldH) ? newH : oldH);
						}
						else if (Double.IsInfinity(wRatio) && Double.IsInfinity(hRatio))
						{
							w = oldW;
							h = oldH;
						}
						else if (wRatio >= hRatio)
						{
							w = oldW;
							h = newH * wRatio;
						}
						else
						{
							h = oldH;
							w = newW * hRatio;
						}
					}

					double x = rect.Left;
					switch (align & (ContentAlign.Left | ContentAlign.Right))
					{
						case ContentAlign.Right:
						{
							if (w != oldW) { x += oldW - w; }
							break;
						}
						case ContentAlign.Left:
						{
							break;
						}
						default:
						{
							if (w != oldW) { x += (oldW - w) * 0.5; }
							break;
						}
					}

					double y = rect.Bottom;
					switch (align & (ContentAlign.Top | ContentAlign.Bottom))
					{
						case ContentAlign.Top:
						{
							if (h != oldH) { y += oldH - h; }
							break;
						}
						case ContentAlign.Bottom:
						{
							break;
						}
						default:
						{
							if (h != oldH) { y += (oldH - h) * 0.5; }
							break;
						}
					}

					if (w != newW || h != newH || x != this.Left || y != this.Bottom)
					{
						this.SetRect(x, y, w, h);
					}
					break;
				}
				
				// ExactFit copies rect's sides directly, so the aspect ratio is not kept.
				case ContentScaleMode.ExactFit:
				{
					this.SetRect(rect);
					break;
				}
				
				// NoScale keeps the content's width and height and only moves it. For each axis it
				// anchors one edge of rect, or the centre, and then derives the opposite edge from
				// the content's size.
				case ContentScaleMode.NoScale:
				{
					double x1, x2, y1, y2, t;
					bool resize;
					
					switch (align & (ContentAlign.Left | ContentAlign.Right))
					{
						case ContentAlign.Left:
						{
							// For Left, x2 is filled in later from x1 plus the width, once a write
							// is known to be needed.
							x2 = 0;
							x1 = rect.Left;
							// A left-aligned move is needed only if the left edge differs. The
							// same pattern applies to the right, top and bottom anchors below.
							resize = (x1 != this.Left);
							break;
						}
						case ContentAlign.Right:
						{
							x1 = 0;
							x2 = rect.Right;
							resize = (x2 != this.Right);
							break;
						}
						default:
						{
							// Centring always forces a write. For example, with rect running from
							// 0 to 100 and width 40, x1 = (0+100-40)*0.5 = 30 and x2 = 70.
							t = this.Width;
							x1 = (rect.Left + rect.Right - t) * 0.5;
							x2 = x1 + t;
							resize = true;
							break;
						}
					}

					switch (align & (ContentAlign.Top | ContentAlign.Bottom))
					{
						case ContentAlign.Top:
						{
							y1 = 0;
							y2 = rect.Top;
							// The vertical anchor is compared only if the horizontal one did not
							// already require a write.
							if (!resize) { resize = (y2 != this.Top); }
							break;
						}
						case ContentAlign.Bottom:
						{
							y2 = 0;
							y1 = rect.Bottom;
							if (!resize) { resize = (y1 != this.Bottom); }
							break;
						}
						default:
						{
							t = this.Height;
							y1 = (rect.Bottom + rect.Top - t) * 0.5;
							y2 = y1 + t;
							resize = true;
							break;
						}
					}

					// Completes the sides left as zero placeholders. Centred axes already hold
					// both edges and pass through unchanged.
					if (resize)
					{
						switch (align & (ContentAlign.Left | ContentAlign.Right))
						{
							case ContentAlign.Left:
							{
								x2 = x1 + this.Width;
								break;
							}
							case ContentAlign.Right:
							{
								x1 = x2 - this.Width;
								break;
							}
						}
						
						switch (align & (ContentAlign.Top | ContentAlign.Bottom))
						{
							case ContentAlign.Top:
							{
								y1 = y2 - this.Height;
								break;
							}
							case ContentAlign.Bottom:
							{
								y2 = y1 + this.Height;
								break;
							}
						}

						this.SetSides(x1, y1, x2, y2);
					}
					break;
				}
				default:
				{
					// Any other enum value, including a combination or a cast number, is rejected.
					throw PDFException.Create("Invalid ContentScaleMode.");
				}
			}
		}
	}
}
