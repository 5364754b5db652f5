/*
 * Wraps a color whose values live behind the native handle in _iShdw, and reads or writes them
 * through that handle. Every setter writes through the handle, then calls GC.KeepAlive, then calls
 * OnChanged; OnChanged refreshes the components list returned by GetComponents and runs the single
 * registered change handler. The static factories build a default color and apply one setter.
 * FromOperation, FromAtoms and FromArray build a color from operator and number atoms, and
 * InsertOperators writes a color back as operands followed by an operator atom. A handle received
 * together with a non-null owner is never released by Dispose; one created here or by Clone is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11
{
	/// <summary>
	/// A color held in native storage.
	/// </summary>
	[Category("Component")]
	internal sealed class XColor : IDisposable, IEquatable<XColor>, IComparable<XColor>
	{
		/// <summary>
		/// Handle through which every getter and setter reaches the color's values. When its ozz()
		/// reports true, the public constructor throws and Dispose leaves it alone.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal dws _iShdw;
		/// <summary>
		/// Non-null only when the internal constructor was given an owner; Dispose then clears the
		/// reference without releasing the handle.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Object _iOwner;
		/// <summary>
		/// Shared by all instances and read only by Randomize.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Random random = new Random();

		/// <summary>
		/// The one handler OnChanged calls; it is set to null while it runs, so changes made from
		/// inside it do not call it again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ChangeHandler _changed;
		/// <summary>
		/// State stored with the handler and passed back to it as its second argument.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Object _sender;
		/// <summary>
		/// Components list returned by GetComponents; OnChanged(true) calls its aovn, and FromAtoms
		/// calls aovo with the spot component count before writing values into it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private cok colors;

		internal delegate void ChangeHandler(XColor sender, Object state);

		/// <summary>
		/// Replaces any earlier handler rather than adding to it; passing null removes it, which
		/// Dispose does first.
		/// </summary>
		internal void SetChangeHandler(ChangeHandler handler, Object state)
		{
			this._changed = handler;
			this._sender = state;
		}

		/// <summary>
		/// Wraps an existing handle instead of creating one; a non-null e means some other object
		/// keeps ownership, so Dispose will not release b.
		/// </summary>
		internal XColor(dws b, Object e)
		{
			_iShdw = b;
			_iOwner = e;
			colors = new cok(this);
		}

		/// <summary>
		/// Creates a default color.
		/// </summary>
		[Category("Settings")]
		[Description("XColor constructor.")]
		public XColor()
		{
			// A new handle is created and checked at once, so a failure surfaces here rather than
			// on the first getter or setter.
			_iShdw = dws.bcvp();
			if (_iShdw.ozz())
			{
				throw cff.akrf(car.aive(-715230578));
			}
			_iOwner = null;
			colors = new cok(this);
		}

		/// <summary>
		/// Returns null when atoms holds no color operator the search knows; otherwise the last
		/// such operator and the operands before it decide the color, so an earlier color in the
		/// same list is ignored.
		/// </summary>
		internal static XColor FromOperation(ahw atoms)
		{
			int index = XColor.FindLastColorOperator(atoms);
			if (index < 0)
			{
				return null;
			}
			ank obj = atoms[index] as ank;
			if (obj == null)
			{
				throw cff.akrf(car.aive(-715229851));
			}
			// Operands are gathered from the atoms before index and handed to FromAtoms with the
			// operator's text.
			Atom[] operands = ank.txr(atoms, index);
			if (operands == null)
			{
				throw cff.akrf(car.aive(-715229869));
			}
			return XColor.FromAtoms(operands, obj.txm());
		}

		/// <summary>
		/// Each operator name pairs with a second, stroking name, as InsertOperators shows, and
		/// both map to the same format. Gray needs exactly 1 operand, RGB 3 and CMYK 4; a spot
		/// operator takes any count. An unknown operator or a non-number operand disposes the new
		/// color and throws.
		/// </summary>
		[Category("Settings")]
		public static XColor FromAtoms(Atom[] atoms, string op)
		{
			int num = atoms.Length;
			XColor color = new XColor();
			if (op == car.aive(-715248863) || op == car.aive(-715248855))
			{
				if (num != 1)
				{
					throw cff.akrf(car.aive(-715229952));
				}
				color.SetFormat(cgw.Gray);
			}
			else if (op == car.aive(-715249087) || op == car.aive(-715249034))
			{
				if (num != 3)
				{
					throw cff.akrf(car.aive(-715229751));
				}
				color.SetFormat(cgw.Rgb);
			}
			else if (op == car.aive(-715249072) || op == car.aive(-715249064))
			{
				if (num != 4)
				{
					throw cff.akrf(car.aive(-715229776));
				}
				color.SetFormat(cgw.Cmyk);
			}
			else if (op == car.aive(-715248914) || op == car.aive(-715249132)
				|| op == car.aive(-715248909) || op == car.aive(-715248904))
			{
				// For the two named spot operators, a trailing name atom becomes the symbol and is
				// not counted as a component. For example, operands 0.2, 0.5 and a name give num 2
				// and components 0.2 and 0.5.
				bool named = op == car.aive(-715248914) || op == car.aive(-715249132);
				if (named && atoms.Length > 0)
				{
					hs name = atoms[atoms.Length - 1] as hs;
					if (name != null)
					{
						color.SetSymbol(name.hgz());
						num--;
					}
				}
				color.SetFormat(cgw.Spot);
				// The component count must be applied before the loop below indexes into
				// GetComponents.
				color.colors.aovo(num);
			}
			else
			{
				color.Dispose();
				throw cff.akrf(car.aive(-715230086));
			}
			// Operands are read in order, so atom i becomes component i; the count check above
			// guarantees num entries for fixed formats.
			for (int i = 0; i < num; i++)
			{
				dqo number = atoms[i] as dqo;
				if (number == null)
				{
					color.Dispose();
					throw cff.akrf(car.aive(-715230113));
				}
				color.GetComponents()[i] = number.baqh();
			}
			return color;
		}

		[Category("Settings")]
		public static XColor FromArray(ahw atoms)
		{
			// The array's length alone chooses the format: 1, 3 and 4 are accepted, and any other
			// length, including 0, throws before a color is created.
			int count = atoms.Count;
			if (count != 1 && count != 3 && count != 4)
			{
				throw cff.akrf(car.aive(-715230194));
			}
			XColor color = new XColor();
			// The count is cast straight to a cgw value, matching the numbers SetGray, SetRgb and
			// SetCmyk pass to bcwx (1, 3 and 4).
			color.SetFormat((cgw)count);
			for (int i = 0; i < count; i++)
			{
				dqo number = atoms[i] as dqo;
				if (number == null)
				{
					color.Dispose();
					throw cff.akrf(car.aive(-715230113));
				}
				color.GetComponents()[i] = number.baqh();
			}
			return color;
		}

		/// <summary>
		/// Each From* factory below creates a default color, then applies the same-named Set*
		/// overload, so the scaling rules of those setters apply: the int forms pass values on as
		/// given, while the double forms divide gray and RGB by 255 and CMYK by 100.
		/// </summary>
		[Category("Settings")]
		public static XColor FromGray(int value)
		{
			XColor xColor = new XColor();
			xColor.SetGray(value);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromGray(double value)
		{
			XColor xColor = new XColor();
			xColor.SetGray(value);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromRgb(int red, int green, int blue)
		{
			XColor xColor = new XColor();
			xColor.SetRgb(red, green, blue);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromRgb(double red, double green, double blue)
		{
			XColor xColor = new XColor();
			xColor.SetRgb(red, green, blue);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromCmyk(int cyan, int magenta, int yellow, int black)
		{
			XColor xColor = new XColor();
			xColor.SetCmyk(cyan, magenta, yellow, black);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromCmyk(double cyan, double magenta, double yellow, double black)
		{
			XColor xColor = new XColor();
			xColor.SetCmyk(cyan, magenta, yellow, black);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromSpot(double first)
		{
			XColor xColor = new XColor();
			xColor.SetSpot(first);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromSpot(double first, double second)
		{
			XColor xColor = new XColor();
			xColor.SetSpot(first, second);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromSpot(double first, double second, double third)
		{
			XColor xColor = new XColor();
			xColor.SetSpot(first, second, third);
			return xColor;
		}

		[Category("Settings")]
		public static XColor FromSpot(double first, double second, double third, double fourth)
		{
			XColor xColor = new XColor();
			xColor.SetSpot(first, second, third, fourth);
			return xColor;
		}

		internal static int FindLastColorOperator(ahw atoms)
		{
			// Only five names are searched, all of them non-stroking names (the ones
			// InsertOperators emits when stroke is false), so a list holding only stroking color
			// operators yields -1.
			IList<Tuple<string, int>> list = ank.txp(atoms, new string[]
			{
				car.aive(-715248863),
				car.aive(-715249087),
				car.aive(-715249072),
				car.aive(-715248909),
				car.aive(-715248914)
			});
			if (list.Count == 0)
			{
				return -1;
			}
			// Item2 of the last match is taken as the operator's position; with matches at 2 and 9
			// the result is 9.
			return list[list.Count - 1].Item2;
		}

		[Category("Settings")]
		public XColor Clone()
		{
			// The result gets a null owner, so disposing the clone releases its own handle and
			// leaves this color untouched.
			return new XColor(cra.aqco<dws>(this, this._iShdw.bcvq()), null);
		}

		[Category("Settings")]
		[Description("XColor destructor.")]
		~XColor()
		{
			// Runs only when Dispose was never called, since Dispose suppresses finalization.
			this.Dispose(false);
		}

		[Category("Settings")]
		[Description("Dispose of the XColor.")]
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Category("Settings")]
		protected void Dispose(bool disposing)
		{
			// disposing is not consulted, so the finalizer and Dispose do the same work; the
			// handler is dropped first so no callback runs during teardown.
			this.SetChangeHandler(null, null);
			if (!this._iShdw.ozz())
			{
				// Only an unowned handle is released; an owned one is merely forgotten, and
				// resetting to default makes a second Dispose skip this block.
				if (this._iOwner == null)
				{
					this._iShdw.paa();
				}
				this._iShdw = default(dws);
			}
			this._iOwner = null;
			// Keeps this object reachable until the handle work above has finished, so the
			// finalizer cannot run in the middle of it.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Retrieves a string representation of the color.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the color.")]
		public override string ToString()
		{
			return this.GetName();
		}

		/// <summary>
		/// Makes an array of the color components.
		/// </summary>
		[Category("Settings")]
		public ahw ToArray()
		{
			// Each component becomes a number atom in component order; unlike InsertOperators, no
			// symbol or operator is added.
			ahw ahw = new ahw();
			int count = this.GetComponents().Count;
			for (int i = 0; i < count; i++)
			{
				ahw.rpl(new dqo(this.GetComponents()[i]));
			}
			return ahw;
		}

		/// <summary>
		/// Inserts the components, then the optional spot name, then the operator, starting at
		/// index, so the operands come before their operator. stroke chooses the stroking operator
		/// name.
		/// </summary>
		internal void InsertOperators(ahw list, int index, bool stroke)
		{
			// Fixed formats check their component count and throw ArgumentException on a mismatch;
			// a spot color is not checked. Any format outside the four cases throws.
			cgw color = this.GetFormat();
			string symbol;
			switch (color)
			{
				case cgw.Gray:
					if (this.GetComponents().Count != 1)
					{
						throw new ArgumentException(car.aive(-715229986));
					}
					symbol = stroke ? car.aive(-715248855) : car.aive(-715248863);
					break;
				case cgw.Rgb:
					if (this.GetComponents().Count != 3)
					{
						throw new ArgumentException(car.aive(-715230064));
					}
					symbol = stroke ? car.aive(-715249034) : car.aive(-715249087);
					break;
				case cgw.Cmyk:
					if (this.GetComponents().Count != 4)
					{
						throw new ArgumentException(car.aive(-715229357));
					}
					symbol = stroke ? car.aive(-715249064) : car.aive(-715249072);
					break;
				case cgw.Spot:
					symbol = stroke ? car.aive(-715249132) : car.aive(-715248914);
					break;
				default:
					throw new ArgumentException(car.aive(-715229421));
			}
			// index advances with each insert, so the values stay in order. For an RGB color
			// inserted at 5, the components go to 5, 6 and 7, and the operator goes to 8.
			for (int num = 0; num < this.GetComponents().Count; num++)
			{
				list.Insert(index++, new dqo(this.GetComponents()[num]));
			}
			if (color == cgw.Spot && this.GetSymbol() != null)
			{
				list.Insert(index++, new hs(this.GetSymbol()));
			}
			// The operator goes last so that its operands sit just before it; FromOperation reads
			// them back in that same layout.
			list.Insert(index, new ank(symbol));
		}

		/// <summary>
		/// A human-readable string identifying the color.
		/// </summary>
		public string GetName()
		{
			return cra.aqco<string>(this, this._iShdw.bcvu());
		}

		public void SetName(string value)
		{
			this._iShdw.bcvv(value);
			GC.KeepAlive(this);
			// Like every setter here, this notifies with componentsChanged true, so the components
			// list is refreshed even for a name change.
			this.OnChanged(true);
		}

		/// <summary>
		/// The red component of the color, if appropriate.
		/// </summary>
		public int GetRed()
		{
			return cra.aqco<int>(this, this._iShdw.bcvw());
		}

		public void SetRed(int value)
		{
			// The red, green, blue, gray, cyan, magenta, yellow, black and alpha setters all share
			// this pattern: pass the value through the matching To*Component helper, write it to
			// the handle, keep the object alive, then notify.
			this._iShdw.bcvx(XColor.ToRgbComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The green component of the color, if appropriate.
		/// </summary>
		public int GetGreen()
		{
			return cra.aqco<int>(this, this._iShdw.bcvy());
		}

		public void SetGreen(int value)
		{
			this._iShdw.bcvz(XColor.ToRgbComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The blue component of the color, if appropriate.
		/// </summary>
		public int GetBlue()
		{
			return cra.aqco<int>(this, this._iShdw.bcwa());
		}

		public void SetBlue(int value)
		{
			this._iShdw.bcwb(XColor.ToRgbComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The gray component of the color, if appropriate.
		/// </summary>
		public int GetGrayComponent()
		{
			return cra.aqco<int>(this, this._iShdw.bcwc());
		}

		public void SetGrayComponent(int value)
		{
			this._iShdw.bcwd(XColor.ToRgbComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The cyan component of the color, if appropriate.
		/// </summary>
		public int GetCyan()
		{
			return cra.aqco<int>(this, this._iShdw.bcwe());
		}

		public void SetCyan(int value)
		{
			this._iShdw.bcwf(XColor.ToCmykComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The magenta component of the color, if appropriate.
		/// </summary>
		public int GetMagenta()
		{
			return cra.aqco<int>(this, this._iShdw.bcwg());
		}

		public void SetMagenta(int value)
		{
			this._iShdw.bcwh(XColor.ToCmykComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The yellow component of the color, if appropriate.
		/// </summary>
		public int GetYellow()
		{
			return cra.aqco<int>(this, this._iShdw.bcwi());
		}

		public void SetYellow(int value)
		{
			this._iShdw.bcwj(XColor.ToCmykComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The black component of the color, if appropriate.
		/// </summary>
		public int GetBlack()
		{
			return cra.aqco<int>(this, this._iShdw.bcwk());
		}

		public void SetBlack(int value)
		{
			this._iShdw.bcwl(XColor.ToCmykComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The alpha component of the color.
		/// </summary>
		public int GetAlpha()
		{
			return cra.aqco<int>(this, this._iShdw.bcwm());
		}

		public void SetAlpha(int value)
		{
			this._iShdw.bcwn(XColor.ToRgbComponent(value));
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// The components of the color.
		/// </summary>
		public IList<double> GetComponents()
		{
			return this.colors;
		}

		/// <summary>
		/// Converts an r,g,b component to component value.
		/// </summary>
		private static int ToRgbComponent(int value)
		{
			return value;
		}

		/// <summary>
		/// Converts a c,m,y,k component to a component value.
		/// </summary>
		private static int ToCmykComponent(int value)
		{
			return value;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal int GetComponentCount()
		{
			return cra.aqco<int>(this, this._iShdw.bcws());
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal void SetComponentCount(int count)
		{
			this._iShdw.bcwt(count);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal double GetComponent(int index)
		{
			// Valid indexes run from 0 to count-1; with 3 components, index 3 throws
			// ArgumentOutOfRangeException.
			if (index < 0 || index >= this.GetComponentCount())
			{
				throw new ArgumentOutOfRangeException(car.aive(-715490434));
			}
			return cra.aqco<double>(this, this._iShdw.bcwu(index));
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal void SetComponent(int index, double value)
		{
			if (index < 0 || index >= this.GetComponentCount())
			{
				throw new ArgumentOutOfRangeException(car.aive(-715490485));
			}
			this._iShdw.bcwv(index, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal void OnChanged(bool componentsChanged)
		{
			// componentsChanged controls only the list refresh; the handler, when one is set, runs
			// in both cases.
			if (componentsChanged)
			{
				this.colors.aovn();
			}
			if (this._changed == null)
			{
				return;
			}
			ChangeHandler handler = this._changed;
			try
			{
				// Clearing the field before the call stops the handler from re-entering itself
				// when it changes this color.
				this._changed = null;
				handler.Invoke(this, this._sender);
			}
			finally
			{
				// The saved handler is restored even if it threw, unless it registered a
				// replacement during the call, which then wins.
				if (this._changed == null)
				{
					this._changed = handler;
				}
			}
		}

		internal double GetConvertedComponent(int format, int index)
		{
			// The conversion is done on a clone, so reading a level never changes this color's
			// format.
			XColor xColor = this.Clone();
			xColor.SetFormat((cgw)format);
			double num = cra.aqco<double>(xColor, xColor._iShdw.bcwu(index));
			// The converted value is clamped to 0..1, so 1.2 reads as 1.0 and -0.1 as 0.0.
			if (num < 0.0)
			{
				num = 0.0;
			}
			if (num > 1.0)
			{
				num = 1.0;
			}
			return num;
		}

		internal void SetConvertedComponent(int format, int index, double value)
		{
			// Writing a level converts this color itself to the given format first, and then
			// clamps and stores the one component.
			this.SetFormat((cgw)format);
			if (value < 0.0)
			{
				value = 0.0;
			}
			if (value > 1.0)
			{
				value = 1.0;
			}
			this._iShdw.bcwv(index, value);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		internal double GetRedLevel()
		{
			// Formats 3, 1 and 4 are the same numbers SetRgb, SetGray and SetCmyk write, so red,
			// green and blue use indexes 0 to 2 of format 3, gray uses index 0 of format 1, and
			// cyan through black use 0 to 3 of format 4.
			return this.GetConvertedComponent(3, 0);
		}

		internal void SetRedLevel(double value)
		{
			this.SetConvertedComponent(3, 0, value);
		}

		internal double GetGreenLevel()
		{
			return this.GetConvertedComponent(3, 1);
		}

		internal void SetGreenLevel(double value)
		{
			this.SetConvertedComponent(3, 1, value);
		}

		internal double GetBlueLevel()
		{
			return this.GetConvertedComponent(3, 2);
		}

		internal void SetBlueLevel(double value)
		{
			this.SetConvertedComponent(3, 2, value);
		}

		internal double GetGrayLevel()
		{
			return this.GetConvertedComponent(1, 0);
		}

		internal void SetGrayLevel(double value)
		{
			this.SetConvertedComponent(1, 0, value);
		}

		internal double GetCyanLevel()
		{
			return this.GetConvertedComponent(4, 0);
		}

		internal void SetCyanLevel(double value)
		{
			this.SetConvertedComponent(4, 0, value);
		}

		internal double GetMagentaLevel()
		{
			return this.GetConvertedComponent(4, 1);
		}

		internal void SetMagentaLevel(double value)
		{
			this.SetConvertedComponent(4, 1, value);
		}

		internal double GetYellowLevel()
		{
			return this.GetConvertedComponent(4, 2);
		}

		internal void SetYellowLevel(double value)
		{
			this.SetConvertedComponent(4, 2, value);
		}

		internal double GetBlackLevel()
		{
			return this.GetConvertedComponent(4, 3);
		}

		internal void SetBlackLevel(double value)
		{
			this.SetConvertedComponent(4, 3, value);
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal double GetAlphaLevel()
		{
			return cra.aqco<double>(this, this._iShdw.bcwo());
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal void SetAlphaLevel(double value)
		{
			this._iShdw.bcwp(value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Get the format of the color.
		/// </summary>
		public cgw GetFormat()
		{
			return (cgw)cra.aqco<int>(this, this._iShdw.bcww());
		}

		/// <summary>
		/// Set the format of the color.
		/// </summary>
		public void SetFormat(cgw value)
		{
			// The format is stored as an int, and every write notifies with componentsChanged true
			// because the component count may differ from one format to another.
			this._iShdw.bcwx((int)value);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		public string GetSymbol()
		{
			return cra.aqco<string>(this, this._iShdw.bcwq());
		}

		public void SetSymbol(string value)
		{
			this._iShdw.bcwr(value);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Provides a .NET Drawing Color with the same components as this XColor.
		/// </summary>
		public System.Drawing.Color GetDrawingColor()
		{
			// Color.FromArgb throws ArgumentException if any of the four values falls outside
			// 0..255.
			return System.Drawing.Color.FromArgb(this.GetAlpha(), this.GetRed(), this.GetGreen(), this.GetBlue());
		}

		public void SetDrawingColor(System.Drawing.Color value)
		{
			// Each setter notifies on its own, so a registered handler runs five times here: once
			// per channel and once more at the end.
			this.SetRed(value.R);
			this.SetGreen(value.G);
			this.SetBlue(value.B);
			this.SetAlpha(value.A);
			this.OnChanged(true);
		}

		/// <summary>
		/// Copies another color.
		/// </summary>
		[Category("Settings")]
		public void CopyFrom(XColor other)
		{
			// A null other throws NullReferenceException when its handle is read, before any copy
			// takes place.
			dws.bcwy(this._iShdw, other._iShdw);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a gray color.
		/// </summary>
		[Category("Settings")]
		public void SetGray(int gray)
		{
			this.SetGray(gray, 255);
		}

		/// <summary>
		/// Makes a gray color with an alpha component.
		/// </summary>
		[Category("Settings")]
		public void SetGray(int gray, int alpha)
		{
			// Format 1 is set first; the int gray and alpha are then written through the integer
			// setters without scaling.
			this._iShdw.bcwx(1);
			this._iShdw.bcwd(gray);
			this._iShdw.bcwn(alpha);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a gray color.
		/// </summary>
		[Category("Settings")]
		public void SetGray(double gray)
		{
			this.SetGray(gray, 256.0);
		}

		/// <summary>
		/// Makes a gray color with an alpha component.
		/// </summary>
		[Category("Settings")]
		public void SetGray(double gray, double alpha)
		{
			// The gray level is stored on a 0..1 scale: 128 is stored as about 0.502 and 255 as
			// 1.0.
			this._iShdw.bcwx(1);
			this._iShdw.bcwt(1);
			this._iShdw.bcwv(0, gray / 255.0);
			this._iShdw.bcwp(alpha / 255.0);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes an rgb color.
		/// </summary>
		[Category("Settings")]
		public void SetRgb(int red, int green, int blue)
		{
			this.SetRgb(red, green, blue, 255);
		}

		/// <summary>
		/// Makes an rgb color with an alpha component.
		/// </summary>
		[Category("Settings")]
		public void SetRgb(int red, int green, int blue, int alpha)
		{
			// Format 3 is set, then the three channels and alpha are written as given through the
			// integer setters.
			this._iShdw.bcwx(3);
			this._iShdw.bcvx(red);
			this._iShdw.bcvz(green);
			this._iShdw.bcwb(blue);
			this._iShdw.bcwn(alpha);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes an rgb color.
		/// </summary>
		[Category("Settings")]
		public void SetRgb(double red, double green, double blue)
		{
			this.SetRgb(red, green, blue, 256.0);
		}

		/// <summary>
		/// Makes an rgb color with an alpha component.
		/// </summary>
		[Category("Settings")]
		public void SetRgb(double red, double green, double blue, double alpha)
		{
			// The count is set to 3 before the indexed writes; each channel is divided by 255, so
			// (255, 51, 0) becomes (1.0, 0.2, 0.0).
			this._iShdw.bcwx(3);
			this._iShdw.bcwt(3);
			this._iShdw.bcwv(0, red / 255.0);
			this._iShdw.bcwv(1, green / 255.0);
			this._iShdw.bcwv(2, blue / 255.0);
			this._iShdw.bcwp(alpha / 255.0);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a cmyk color.
		/// </summary>
		[Category("Settings")]
		public void SetCmyk(int cyan, int magenta, int yellow, int black)
		{
			this.SetCmyk(cyan, magenta, yellow, black, 255);
		}

		/// <summary>
		/// Makes a cmyk color with an alpha component.
		/// </summary>
		[Category("Settings")]
		public void SetCmyk(int cyan, int magenta, int yellow, int black, int alpha)
		{
			this._iShdw.bcwx(4);
			this._iShdw.bcwf(cyan);
			this._iShdw.bcwh(magenta);
			this._iShdw.bcwj(yellow);
			this._iShdw.bcwl(black);
			this._iShdw.bcwn(alpha);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a cmyk color.
		/// </summary>
		[Category("Settings")]
		public void SetCmyk(double cyan, double magenta, double yellow, double black)
		{
			this.SetCmyk(cyan, magenta, yellow, black, 256.0);
		}

		/// <summary>
		/// Makes a cmyk color with an alpha component.
		/// </summary>
		[Category("Settings")]
		public void SetCmyk(double cyan, double magenta, double yellow, double black, double alpha)
		{
			// CMYK inputs are percentages: 50 becomes 0.5. Alpha is still divided by 255.
			this._iShdw.bcwx(4);
			this._iShdw.bcwt(4);
			this._iShdw.bcwv(0, cyan / 100.0);
			this._iShdw.bcwv(1, magenta / 100.0);
			this._iShdw.bcwv(2, yellow / 100.0);
			this._iShdw.bcwv(3, black / 100.0);
			this._iShdw.bcwp(alpha / 255.0);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a spot color with one component.
		/// </summary>
		[Category("Settings")]
		public void SetSpot(double first)
		{
			// Format 4096 marks a spot color. Values are stored without scaling, and any symbol
			// already set stays in place.
			this._iShdw.bcwx(4096);
			this._iShdw.bcwt(1);
			this._iShdw.bcwv(0, first);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a spot color with two components.
		/// </summary>
		[Category("Settings")]
		public void SetSpot(double first, double second)
		{
			this._iShdw.bcwx(4096);
			this._iShdw.bcwt(2);
			this._iShdw.bcwv(0, first);
			this._iShdw.bcwv(1, second);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a spot color with three components.
		/// </summary>
		[Category("Settings")]
		public void SetSpot(double first, double second, double third)
		{
			this._iShdw.bcwx(4096);
			this._iShdw.bcwt(3);
			this._iShdw.bcwv(0, first);
			this._iShdw.bcwv(1, second);
			this._iShdw.bcwv(2, third);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Makes a spot color with four components.
		/// </summary>
		[Category("Settings")]
		public void SetSpot(double first, double second, double third, double fourth)
		{
			this._iShdw.bcwx(4096);
			this._iShdw.bcwt(4);
			this._iShdw.bcwv(0, first);
			this._iShdw.bcwv(1, second);
			this._iShdw.bcwv(2, third);
			this._iShdw.bcwv(3, fourth);
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Sets random component values and a fully opaque alpha.
		/// </summary>
		[Category("Settings")]
		public void Randomize()
		{
			// Alpha is set to 255 and the format is kept. Gray and RGB channels get values from 0
			// to 255 and CMYK channels from 0 to 100, since Next excludes its upper bound.
			this._iShdw.bcwn(255);
			cgw format = this.GetFormat();
			if (format == cgw.Gray)
			{
				this._iShdw.bcwd(XColor.random.Next(256));
			}
			else if (format == cgw.Rgb)
			{
				this._iShdw.bcvx(XColor.random.Next(256));
				this._iShdw.bcvz(XColor.random.Next(256));
				this._iShdw.bcwb(XColor.random.Next(256));
			}
			else if (format == cgw.Cmyk)
			{
				this._iShdw.bcwf(XColor.random.Next(101));
				this._iShdw.bcwh(XColor.random.Next(101));
				this._iShdw.bcwj(XColor.random.Next(101));
				this._iShdw.bcwl(XColor.random.Next(101));
			}
			else
			{
				for (int i = 0; i < this.GetComponents().Count; i++)
				{
					// Any other format gets each component on a 0..1 scale in steps of 1/255; for
					// example, Next returning 51 gives 0.2.
					this._iShdw.bcwv(i, XColor.random.Next(256) / 255.0);
				}
			}
			GC.KeepAlive(this);
			this.OnChanged(true);
		}

		/// <summary>
		/// Test whether the two colors are the same.
		/// </summary>
		[Description("Test whether the two colors are the same.")]
		[Category("Settings")]
		public bool Equals(XColor other)
		{
			// A null other gives false without touching the native side.
			bool flag = other != null && this._iShdw.bcvr(other._iShdw);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return flag;
		}

		[Description("Test whether the two colors are the same.")]
		[Category("Settings")]
		public override bool Equals(object otherObject)
		{
			// Anything that is not an XColor becomes null through the cast and so compares
			// unequal.
			return this.Equals(otherObject as XColor);
		}

		/// <summary>
		/// A hash code for the color.
		/// </summary>
		[Category("Settings")]
		[Description("A hash code for the XColor.")]
		public override int GetHashCode()
		{
			// The hash comes from the native side, not from the managed fields.
			return cra.aqco<int>(this, this._iShdw.bcvt());
		}

		public int CompareTo(XColor other)
		{
			// A null other gives 1, so null sorts before any color; otherwise the order comes from
			// the native comparison.
			int result = (other == null) ? 1 : this._iShdw.bcvs(other._iShdw);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
	}
}
