/*
 * Represents a color whose state lives in the dws value `pinned`. Getters read it through
 * cra.aqco, and setters write to it, then call bgvt to refresh the cached efj component list and
 * fire the single change handler set by bgxg. Static factories build colors from integer or double
 * channels, or from operand arrays and an operator name found in a pn list; bgut writes a color
 * back as operands plus an operator. An instance releases `pinned` on Dispose or finalization only
 * when it owns it, meaning `obj` is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;

namespace WebAlvetor.ABCpdf10
{
	[Category("Component")]
	internal sealed class XColor : IDisposable, IEquatable<XColor>, IComparable<XColor>
	{
		/// <summary>
		/// Shared by every instance; bgxf draws all of its random channel values from this one
		/// generator.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Random rand = new Random();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal dws pinned;

		/// <summary>
		/// A null value marks `pinned` as owned by this instance, so bgur releases it; the internal
		/// constructor can pass a non-null object to mark a handle that must not be released here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object obj;

		/// <summary>
		/// Caches the components of `pinned` as a list, exposed through bgvm; bgvt(true) refreshes
		/// it after each change.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private efj list;

		/// <summary>
		/// The one change handler called by bgvt, set with `chState` by bgxg; bgur sets it to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColor.egk chEvent;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object chState;

		/// <summary>
		/// Wraps an existing handle; ownership depends on `o`, as described for `obj`.
		/// </summary>
		internal XColor(dws p, object o)
		{
			this.pinned = p;
			this.obj = o;
			this.list = new efj(this);
		}

		[Category("Settings")]
		[Description("XColor constructor.")]
		public XColor()
		{
			// Creates a fresh handle owned by this instance, since `obj` stays null; throws when
			// the new handle reports ozz.
			this.pinned = dws.bcvp();
			if (this.pinned.ozz())
				throw cff.akrf(car.aive(-715230578));
			this.obj = null;
			this.list = new efj(this);
		}

		internal delegate void egk(XColor p0, object p1);

		internal static XColor bguf(pn dict)
		{
			// bgup finds the last recognised color operator in dict; a result of -1 means none was
			// found, so null is returned instead of throwing.
			int index = XColor.bgup(dict);
			if (index < 0)
				return (XColor) null;
			amx spaceName = (object) dict[index] as amx;
			if (spaceName == null)
				throw cff.akrf(car.aive(-715229851));
			// amx.tsu returns the operands for the operator at index; a null result is treated as
			// a malformed list.
			bge[] plbge = amx.tsu(dict, index);
			if (plbge == null)
				throw cff.akrf(car.aive(-715229869));
			return XColor.bgug(plbge, spaceName.tsp());
		}

		[Category("Settings")]
		public static XColor bgug(bge[] values, string space)
		{
			int count = values.Length;
			XColor output = new XColor();
			// In the first three branches the stored space value equals the required operand
			// count: 1, 3 or 4. A count mismatch throws before any component is copied.
			if (space == car.aive(-715248863) || space == car.aive(-715248855))
			{
				if (count != 1)
					throw cff.akrf(car.aive(-715229952));
				output.bgwp((cqu) 1);
			}
			else if (space == car.aive(-715249087) || space == car.aive(-715249034))
			{
				if (count != 3)
					throw cff.akrf(car.aive(-715229751));
				output.bgwp((cqu) 3);
			}
			else if (space == car.aive(-715249072) || space == car.aive(-715249064))
			{
				if (count != 4)
					throw cff.akrf(car.aive(-715229776));
				output.bgwp((cqu) 4);
			}
			else
			{
				// Only the two strings tested into `named` may carry a trailing name. The other
				// two strings accepted here use space 4096 without any name.
				bool named = space == car.aive(-715248914) || space == car.aive(-715249132);
				if (!named && space != car.aive(-715248909) && space != car.aive(-715248904))
				{
					output.Dispose();
					throw cff.akrf(car.aive(-715230086));
				}
				if (named && values.Length != 0)
				{
					// When the last operand is a bgd, it becomes the name and is excluded from the
					// components. For example, operands [0.2, 0.5, name] give the name plus count
					// 2.
					bgd last = (object) values[values.Length - 1] as bgd;
					if (last != null)
					{
						output.bgwr(last.aasr());
						--count;
					}
				}
				// The space is set first, then bgel sizes the list to count, so that the copy loop
				// below can index positions 0 to count-1.
				output.bgwp((cqu) 4096);
				output.list.bgel(count);
			}
			for (int index = 0; index < count; ++index)
			{
				// Every remaining operand must be a go. A bgd left in an unnamed operand list
				// fails here and throws.
				go number = (object) values[index] as go;
				if (number == null)
				{
					output.Dispose();
					throw cff.akrf(car.aive(-715230113));
				}
				output.bgvm()[index] = number.has();
			}
			return output;
		}

		[Category("Settings")]
		public static XColor bguh(pn obj)
		{
			// Only lists of 1, 3 or 4 numbers are accepted, and the count becomes the space value.
			// For example, three numbers give space 3.
			int count = obj.Count;
			if (count != 1 && count != 3 && count != 4)
				throw cff.akrf(car.aive(-715230194));
			XColor xcolor = new XColor();
			xcolor.bgwp((cqu) count);
			for (int index = 0; index < count; ++index)
			{
				go number = (object) obj[index] as go;
				if (number == null)
				{
					xcolor.Dispose();
					throw cff.akrf(car.aive(-715230113));
				}
				xcolor.bgvm()[index] = number.has();
			}
			return xcolor;
		}

		[Category("Settings")]
		public static XColor bgui(int rgb)
		{
			XColor xcolor = new XColor();
			xcolor.bgwv(rgb);
			return xcolor;
		}

		[Category("Settings")]
		public static XColor bguj(int r, int g, int b)
		{
			XColor xcolor = new XColor();
			xcolor.bgwx(r, g, b);
			return xcolor;
		}

		[Category("Settings")]
		public static XColor bguk(int c, int m, int y, int k)
		{
			XColor xcolor = new XColor();
			xcolor.bgwz(c, m, y, k);
			return xcolor;
		}

		[Category("Settings")]
		public static XColor bgul(double gray)
		{
			XColor xcolor = new XColor();
			xcolor.bgxb(gray);
			return xcolor;
		}

		[Category("Settings")]
		public static XColor bgum(double gray, double alpha)
		{
			XColor xcolor = new XColor();
			xcolor.bgxc(gray, alpha);
			return xcolor;
		}

		[Category("Settings")]
		public static XColor bgun(double r, double g, double b)
		{
			XColor xcolor = new XColor();
			xcolor.bgxd(r, g, b);
			return xcolor;
		}

		[Category("Settings")]
		public static XColor bguo(double c, double m, double y, double k)
		{
			XColor xcolor = new XColor();
			xcolor.bgxe(c, m, y, k);
			return xcolor;
		}

		internal static int bgup(pn dict)
		{
			// Only one string from each fill/stroke pair is searched for here. The result's Item2
			// is used as the index into dict, and the last match wins: matches at positions 2 and
			// 7 return 7.
			IList<Tuple<string, int>> tupleList = amx.tss(dict, new string[5]
			{
				car.aive(-715248863),
				car.aive(-715249087),
				car.aive(-715249072),
				car.aive(-715248909),
				car.aive(-715248914)
			});
			if (tupleList.Count == 0)
				return -1;
			return tupleList[tupleList.Count - 1].Item2;
		}

		[Category("Settings")]
		public XColor bguq()
		{
			// The copy gets its own handle and a null `obj`, so it owns and later releases that
			// handle independently of this color.
			return new XColor(cra.aqco<dws>(this, this.pinned.bcvq()), (object) null);
		}

		[Description("XColor destructor.")]
		[Category("Settings")]
		~XColor()
		{
			this.bgur(false);
		}

		[Category("Settings")]
		[Description("Dispose of the XColor.")]
		public void Dispose()
		{
			this.bgur(true);
			GC.SuppressFinalize((object) this);
		}

		[Category("Settings")]
		protected void bgur(bool flag)
		{
			// The handler is cleared first, so no change notification can run while or after the
			// handle is released.
			this.bgxg((XColor.egk) null, (object) null);
			if (!this.pinned.ozz())
			{
				// Only an owned handle is released with paa; a borrowed one is merely forgotten.
				if (this.obj == null)
					this.pinned.paa();
				this.pinned = default(dws);
			}
			this.obj = (object) null;
			// Keeps this object reachable until the release above has completed.
			GC.KeepAlive((object) this);
		}

		[Description("A string representation of the color.")]
		[Category("Settings")]
		public override string ToString()
		{
			return this.ifh();
		}

		[Category("Settings")]
		public pn bgus()
		{
			pn array = new pn();
			// Each component is copied into a new go, in list order.
			int count = this.bgvm().Count;
			for (int index = 0; index < count; ++index)
				array.kgp(new go(this.bgvm()[index]));
			return array;
		}

		/// <summary>
		/// Writes the components at pos and then the operator after them, so they end up in operand
		/// order. For space 4096 with a name, the name goes after the components, before the
		/// operator. pos is advanced as each item is inserted.
		/// </summary>
		internal void bgut(pn obj, int pos, bool strokeOp)
		{
			// For spaces 1, 3 and 4 the component count must match the space value, or the method
			// throws. Space 4096 accepts any count, and any other space throws.
			cqu space = this.bgwo();
			string key;
			switch (space)
			{
				case (cqu) 1:
					if (this.bgvm().Count != 1)
						throw new ArgumentException(car.aive(-715229986));
					key = strokeOp ? car.aive(-715248855) : car.aive(-715248863);
					break;

				case (cqu) 3:
					if (this.bgvm().Count != 3)
						throw new ArgumentException(car.aive(-715230064));
					key = strokeOp ? car.aive(-715249034) : car.aive(-715249087);
					break;

				case (cqu) 4:
					if (this.bgvm().Count != 4)
						throw new ArgumentException(car.aive(-715229357));
					key = strokeOp ? car.aive(-715249064) : car.aive(-715249072);
					break;

				case (cqu) 4096:
					key = strokeOp ? car.aive(-715249132) : car.aive(-715248914);
					break;

				default:
					throw new ArgumentException(car.aive(-715229421));
			}
			for (int index = 0; index < this.bgvm().Count; ++index)
				obj.Insert(pos++, new go(this.bgvm()[index]));
			if (space == (cqu) 4096 && this.bgwq() != null)
				obj.Insert(pos++, new bgd(this.bgwq()));
			obj.Insert(pos, new amx(key));
		}

		public string ifh()
		{
			return cra.aqco<string>(this, this.pinned.bcvu());
		}

		public void bguu(string fe)
		{
			this.pinned.bcvv(fe);
			// GC.KeepAlive stops finalization, which would release `pinned` in bgur, from running
			// before the handle call finishes. Every setter below follows this pattern.
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bguv()
		{
			return cra.aqco<int>(this, this.pinned.bcvw());
		}

		public void bguw(int Value)
		{
			this.pinned.bcvx(XColor.bgvn(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bgux()
		{
			return cra.aqco<int>(this, this.pinned.bcvy());
		}

		public void bguy(int Value)
		{
			this.pinned.bcvz(XColor.bgvn(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bguz()
		{
			return cra.aqco<int>(this, this.pinned.bcwa());
		}

		public void bgva(int Value)
		{
			this.pinned.bcwb(XColor.bgvn(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bgvb()
		{
			return cra.aqco<int>(this, this.pinned.bcwc());
		}

		public void beex(int Value)
		{
			this.pinned.bcwd(XColor.bgvn(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bgvc()
		{
			return cra.aqco<int>(this, this.pinned.bcwe());
		}

		public void bgvd(int Value)
		{
			this.pinned.bcwf(XColor.bgvo(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bgve()
		{
			return cra.aqco<int>(this, this.pinned.bcwg());
		}

		public void bgvf(int Value)
		{
			this.pinned.bcwh(XColor.bgvo(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bgvg()
		{
			return cra.aqco<int>(this, this.pinned.bcwi());
		}

		public void bgvh(int Value)
		{
			this.pinned.bcwj(XColor.bgvo(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bgvi()
		{
			return cra.aqco<int>(this, this.pinned.bcwk());
		}

		public void bgvj(int Value)
		{
			this.pinned.bcwl(XColor.bgvo(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public int bgvk()
		{
			return cra.aqco<int>(this, this.pinned.bcwm());
		}

		public void bgvl(int Value)
		{
			this.pinned.bcwn(XColor.bgvn(Value));
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		/// <summary>
		/// The efj list is returned directly, not as a copy, so writes through it reach this
		/// color's list.
		/// </summary>
		public IList<double> bgvm()
		{
			return (IList<double>) this.list;
		}

		private static int bgvn(int v)
		{
			return v;
		}

		private static int bgvo(int v)
		{
			return v;
		}

		internal int bgvp()
		{
			return cra.aqco<int>(this, this.pinned.bcws());
		}

		internal void bgvq(int count)
		{
			this.pinned.bcwt(count);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		internal double bgvr(int k)
		{
			// k is checked against the live component count bgvp, which covers 0 to count-1.
			if (k < 0 || k >= this.bgvp())
				throw new ArgumentOutOfRangeException(car.aive(-715229239));
			return cra.aqco<double>(this, this.pinned.bcwu(k));
		}

		internal void bgvs(int k, double Value)
		{
			if (k < 0 || k >= this.bgvp())
				throw new ArgumentOutOfRangeException(car.aive(-715229246));
			this.pinned.bcwv(k, Value);
			GC.KeepAlive((object) this);
		}

		internal void bgvt(bool getVals)
		{
			// Refreshes the cached list from `pinned` before the handler runs, so the handler sees
			// current components.
			if (getVals)
				this.list.bgek();
			if (this.chEvent == null)
				return;
			XColor.egk handler = this.chEvent;
			try
			{
				// The field is cleared during the call, so a change made inside the handler
				// reaches bgvt again without calling the handler a second time.
				this.chEvent = (XColor.egk) null;
				handler(this, this.chState);
			}
			finally
			{
				// The original handler is restored in the finally block even if it throws. If the
				// handler installed a new handler, the new one is kept instead.
				if (this.chEvent == null)
					this.chEvent = handler;
			}
		}

		internal double bgvu(int space, int component)
		{
			// Works on a copy, so converting to the requested space leaves this color's space
			// unchanged. The result is clamped: a value of 1.3 is returned as 1.0, and -0.2 as
			// 0.0.
			XColor xcolor = this.bguq();
			xcolor.bgwp((cqu) space);
			double d = cra.aqco<double>(xcolor, xcolor.pinned.bcwu(component));
			if (d < 0.0)
				d = 0.0;
			if (d > 1.0)
				d = 1.0;
			return d;
		}

		internal void bgvv(int space, int component, double value)
		{
			// Unlike bgvu, this method switches this color itself to the given space before
			// writing the clamped component.
			this.bgwp((cqu) space);
			if (value < 0.0)
				value = 0.0;
			if (value > 1.0)
				value = 1.0;
			this.pinned.bcwv(component, value);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		internal double bgvw()
		{
			// Components 0 to 2 of space 3, component 0 of space 1, and components 0 to 3 of space
			// 4 are each read or written through bgvu or bgvv.
			return this.bgvu(3, 0);
		}

		internal void bgvx(double v)
		{
			this.bgvv(3, 0, v);
		}

		internal double bgvy()
		{
			return this.bgvu(3, 1);
		}

		internal void bgvz(double v)
		{
			this.bgvv(3, 1, v);
		}

		internal double bgwa()
		{
			return this.bgvu(3, 2);
		}

		internal void bgwb(double v)
		{
			this.bgvv(3, 2, v);
		}

		internal double bgwc()
		{
			return this.bgvu(1, 0);
		}

		internal void bgwd(double v)
		{
			this.bgvv(1, 0, v);
		}

		internal double bgwe()
		{
			return this.bgvu(4, 0);
		}

		internal void bgwf(double v)
		{
			this.bgvv(4, 0, v);
		}

		internal double bgwg()
		{
			return this.bgvu(4, 1);
		}

		internal void bgwh(double v)
		{
			this.bgvv(4, 1, v);
		}

		internal double bgwi()
		{
			return this.bgvu(4, 2);
		}

		internal void bgwj(double v)
		{
			this.bgvv(4, 2, v);
		}

		internal double bgwk()
		{
			return this.bgvu(4, 3);
		}

		internal void bgwl(double v)
		{
			this.bgvv(4, 3, v);
		}

		internal double bgwm()
		{
			return cra.aqco<double>(this, this.pinned.bcwo());
		}

		internal void bgwn(double v)
		{
			this.pinned.bcwp(v);
			GC.KeepAlive((object) this);
		}

		public cqu bgwo()
		{
			return (cqu) cra.aqco<int>(this, this.pinned.bcww());
		}

		public void bgwp(cqu v)
		{
			this.pinned.bcwx((int) v);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public string bgwq()
		{
			return cra.aqco<string>(this, this.pinned.bcwq());
		}

		public void bgwr(string v)
		{
			this.pinned.bcwr(v);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		public Color bgws()
		{
			// bgvk supplies the alpha and comes first, since FromArgb takes alpha, red, green,
			// blue.
			return Color.FromArgb(this.bgvk(), this.bguv(), this.bgux(), this.bguz());
		}

		public void bgwt(Color color)
		{
			this.bguw((int) color.R);
			this.bguy((int) color.G);
			this.bgva((int) color.B);
			this.bgvl((int) color.A);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgwu(XColor color)
		{
			dws.bcwy(this.pinned, color.pinned);
			GC.KeepAlive((object) this);
			GC.KeepAlive((object) color);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgwv(int rgb)
		{
			// The alpha defaults to 255, which bcwn stores.
			this.bgww(rgb, (int) byte.MaxValue);
		}

		[Category("Settings")]
		public void bgww(int rgb, int k)
		{
			// The space is set before the channels, and the channels are written straight to the
			// handle. This gives a single bgvt call at the end instead of one per channel.
			this.pinned.bcwx(1);
			this.pinned.bcwd(rgb);
			this.pinned.bcwn(k);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgwx(int r, int g, int b)
		{
			this.bgwy(r, g, b, (int) byte.MaxValue);
		}

		[Category("Settings")]
		public void bgwy(int r, int g, int b, int k)
		{
			this.pinned.bcwx(3);
			this.pinned.bcvx(r);
			this.pinned.bcvz(g);
			this.pinned.bcwb(b);
			this.pinned.bcwn(k);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgwz(int c, int m, int y, int k)
		{
			this.bgxa(c, m, y, k, (int) byte.MaxValue);
		}

		[Category("Settings")]
		public void bgxa(int c, int m, int y, int k, int alpha)
		{
			this.pinned.bcwx(4);
			this.pinned.bcwf(c);
			this.pinned.bcwh(m);
			this.pinned.bcwj(y);
			this.pinned.bcwl(k);
			this.pinned.bcwn(alpha);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgxb(double gray)
		{
			// Space 4096 with bcwt(1) gives a single component; bgxc, bgxd and bgxe set counts 2,
			// 3 and 4 in the same way.
			this.pinned.bcwx(4096);
			this.pinned.bcwt(1);
			this.pinned.bcwv(0, gray);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgxc(double gray, double alpha)
		{
			this.pinned.bcwx(4096);
			this.pinned.bcwt(2);
			this.pinned.bcwv(0, gray);
			this.pinned.bcwv(1, alpha);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgxd(double r, double g, double b)
		{
			this.pinned.bcwx(4096);
			this.pinned.bcwt(3);
			this.pinned.bcwv(0, r);
			this.pinned.bcwv(1, g);
			this.pinned.bcwv(2, b);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgxe(double c, double m, double y, double k)
		{
			this.pinned.bcwx(4096);
			this.pinned.bcwt(4);
			this.pinned.bcwv(0, c);
			this.pinned.bcwv(1, m);
			this.pinned.bcwv(2, y);
			this.pinned.bcwv(3, k);
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		public void bgxf()
		{
			// Alpha is set to 255 first. Ranges then depend on the space: 0–255 for spaces 1 and
			// 3, 0–100 for space 4 (Next(101)), and k/255 in [0,1] for each component of any other
			// space.
			this.pinned.bcwn((int) byte.MaxValue);
			switch (this.bgwo())
			{
				case (cqu) 1:
					this.pinned.bcwd(XColor.rand.Next(256));
					break;

				case (cqu) 3:
					this.pinned.bcvx(XColor.rand.Next(256));
					this.pinned.bcvz(XColor.rand.Next(256));
					this.pinned.bcwb(XColor.rand.Next(256));
					break;

				case (cqu) 4:
					this.pinned.bcwf(XColor.rand.Next(101));
					this.pinned.bcwh(XColor.rand.Next(101));
					this.pinned.bcwj(XColor.rand.Next(101));
					this.pinned.bcwl(XColor.rand.Next(101));
					break;

				default:
					for (int k = 0; k < this.bgvm().Count; ++k)
						this.pinned.bcwv(k, (double) XColor.rand.Next(256) / (int) byte.MaxValue);
					break;
			}
			GC.KeepAlive((object) this);
			this.bgvt(true);
		}

		[Category("Settings")]
		[Description("Test whether the two colors are the same.")]
		public bool Equals(XColor other)
		{
			// A null `other` compares unequal; otherwise equality is decided by bcvr on the two
			// handles.
			int num = other != null && this.pinned.bcvr(other.pinned) ? 1 : 0;
			GC.KeepAlive((object) this);
			GC.KeepAlive((object) other);
			return num != 0;
		}

		[Description("Test whether the two colors are the same.")]
		[Category("Settings")]
		public override bool Equals(object obj)
		{
			return this.Equals(obj as XColor);
		}

		[Description("A hash code for the XColor.")]
		[Category("Settings")]
		public override int GetHashCode()
		{
			return cra.aqco<int>(this, this.pinned.bcvt());
		}

		public int CompareTo(XColor other)
		{
			// A null `other` gives 1, so a non-null color sorts after null.
			int num = other == null ? 1 : this.pinned.bcvs(other.pinned);
			GC.KeepAlive((object) this);
			GC.KeepAlive((object) other);
			return num;
		}

		/// <summary>
		/// Replaces any earlier handler; only one handler is stored at a time.
		/// </summary>
		internal void bgxg(XColor.egk h, object state)
		{
			this.chEvent = h;
			this.chState = state;
		}
	}
}
