/*
 * Provides script-callable operations for a two-component vector and a text-style object whose
 * fields are all optional. Every script-facing method follows one convention: it takes the
 * evaluator and the call arguments, checks that the call's target has the expected type, and
 * returns a non-null Expression2 either to report an error or to carry the pushed result. Style
 * values enter a FontObject positionally through ApplyArguments or one by one through
 * FontMeasureObject's property setters. They are merged between objects by CopyFrom and read back
 * by the matching getters. Size-like values are stored multiplied by 20 and divided by 20 again
 * when a script reads them.
 */
using System;

abstract partial class Expression2 : RegisterOperandBase {
	internal partial class Vector2 : Expression2.ScriptObject {
		internal sealed partial class OffsetProperties : Vector2 {
			/// <summary>
			/// Rejects a target that is not a Vector2 with an error built from three resolved
			/// strings. Otherwise it joins resolved literal pieces around X and Y, each formatted
			/// by Evaluator2.FormatNumber, and pushes the resulting string.
			/// </summary>
			Expression2 Format(Evaluator2 m_Interpreter, ref Expression2.CallArgs m_Arguments) {
				Vector2 m_Arg = m_Arguments.GetTarget() as Vector2;
				if (m_Arg==null) {
					return m_Interpreter.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042329), ManifestStrings.ResolveString(-42047778));
				}
				return m_Interpreter.PushString(ManifestStrings.ResolveString(-42042360)+Evaluator2.FormatNumber(m_Arg.X)+ManifestStrings.ResolveString(-42042362)+Evaluator2.FormatNumber(m_Arg.Y)+ManifestStrings.ResolveString(-42041671));
			}
			/// <summary>
			/// Returns a new Vector2 equal to the target plus the first argument, component by
			/// component, and leaves the target unchanged. If there is no argument or the argument
			/// is not a Vector2, the number that Undefined converts to is added to both components
			/// instead. For (1,2) plus (3,4) the result is (4,6).
			/// </summary>
			Expression2 Add(Evaluator2 m_Interpreter, ref Expression2.CallArgs m_Arguments) {
				Vector2 m_Arg = m_Arguments.GetTarget() as Vector2;
				if (m_Arg==null) {
					return m_Interpreter.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042329), ManifestStrings.ResolveString(-42041376));
				}
				Vector2 m_Arg2 = null;
				uint m_i = m_Arguments.GetArgumentCount();
				if (m_i>0) {
					Expression2 m_p;
					Expression2 m_ret1 = m_Arguments.GetArgument(m_Interpreter, 0u, out m_p);
					// A non-null result here means fetching the argument failed, so it is passed
					// through NullToUndefined and returned before any vector is built.
					if (m_ret1!=null) {
						return m_Interpreter.NullToUndefined(m_ret1);
					}
					m_Arg2 = m_p as Vector2;
				}
				// Copying first means the sum lands in a fresh object and the caller's vector
				// keeps its values.
				Vector2 m_TransformGroup = new Vector2(m_Interpreter.GetEnvironment(),m_Arg.X, m_Arg.Y);
				if (m_Arg2==null) {
					double m_v = Expression2.Undefined.Instance.GetNumber(m_Interpreter.GetEnvironment());
					m_TransformGroup.X+=m_v;
					m_TransformGroup.Y+=m_v;
				}
				else {
					m_TransformGroup.X+=m_Arg2.X;
					m_TransformGroup.Y+=m_Arg2.Y;
				}
				return m_Interpreter.PushOrNull(m_TransformGroup);
			}
			/// <summary>
			/// Pushes a new Vector2 with the target's X and Y in the current environment. Later
			/// changes to either vector do not touch the other.
			/// </summary>
			Expression2 Clone(Evaluator2 m_Interpreter, ref Expression2.CallArgs m_Arguments) {
				Vector2 m_Arg = m_Arguments.GetTarget() as Vector2;
				if (m_Arg==null) {
					return m_Interpreter.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042329), ManifestStrings.ResolveString(-42043354));
				}
				return m_Interpreter.PushOrNull(new Vector2(m_Interpreter.GetEnvironment(),m_Arg.X, m_Arg.Y));
			}
			/// <summary>
			/// Pushes true only when the first argument is a Vector2 whose X and Y both equal the
			/// target's under double ==. A missing argument gives false, and so does an ErrorValue
			/// from fetching it. Any other non-null fetch result is returned as it is. Because NaN
			/// is never == to anything, a vector with a NaN component does not equal even its own
			/// clone.
			/// </summary>
			Expression2 IsEqualTo(Evaluator2 m_Interpreter, ref Expression2.CallArgs m_Arguments) {
				Vector2 m_Arg = m_Arguments.GetTarget() as Vector2;
				if (m_Arg==null) {
					return m_Interpreter.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042329), ManifestStrings.ResolveString(-42041346));
				}
				if (m_Arguments.GetArgumentCount()<=0) {
					return m_Interpreter.PushBool(false);
				}
				Expression2 m_p;
				Expression2 m_ret1 = m_Arguments.GetArgument(m_Interpreter, 0u, out m_p);
				if (m_ret1!=null) {
					if (m_ret1 is ErrorValue) {
						return m_Interpreter.PushBool(false);
					}
					return m_ret1;
				}
				// An argument that is not a vector becomes null here, and the null check turns the
				// result into false.
				Vector2 m_Point = m_p as Vector2;
				return m_Interpreter.PushBool(m_Point!=null && m_Arg.X==m_Point.X && m_Arg.Y==m_Point.Y);
			}
			/// <summary>
			/// Rescales the target in place and pushes null; no new vector is made. The scale comes
			/// from the first argument through ToNumber, or from the number Undefined converts to
			/// when there is no argument.
			/// </summary>
			public Expression2 Normalize(Evaluator2 m_Interpreter, ref Expression2.CallArgs m_Arguments) {
				Vector2 m_Arg = m_Arguments.GetTarget() as Vector2;
				if (m_Arg==null) {
					return m_Interpreter.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042329), ManifestStrings.ResolveString(-42041397));
				}
				double m_scale;
				if (m_Arguments.GetArgumentCount()<=0) {
					m_scale = Expression2.Undefined.Instance.GetNumber(m_Interpreter.GetEnvironment());
				}
				else {
					m_scale=0;
					Expression2 p;
					// The ?? runs ToNumber only when GetArgument returned null, so a fetch error
					// skips the conversion and is returned. Presetting m_scale to 0 gives the
					// variable a value on every path the compiler checks.
					Expression2 m_ret = m_Arguments.GetArgument(m_Interpreter, 0u, out p)??p.ToNumber(m_Interpreter, out m_scale);
					if (m_ret!=null) {
						return m_Interpreter.NullToUndefined(m_ret);
					}
				}
				// The scale is squared so the factor can be computed from it and the squared
				// length under one square root.
				m_scale*=m_scale;
				double m_lengthSq = m_Arg.X*m_Arg.X + m_Arg.Y*m_Arg.Y;
				// Rescales the vector in place so its length equals the argument, keeping its
				// direction. For (3,4) with a scale of 10: the squared length is 9+16=25, the
				// factor is sqrt(100/25)=2, so X=6 and Y=8. A zero vector is left as it is.
				if (m_lengthSq>0) {
					// Because the scale was squared, a scale of -10 gives the same result as 10,
					// so the direction is kept rather than reversed.
					double m_factor = Math.Sqrt( m_scale / m_lengthSq );
					m_Arg.X *= m_factor;
					m_Arg.Y *= m_factor;
				}
				return m_Interpreter.PushNull();
			}
			/// <summary>
			/// Adds the first argument to X and the second to Y, in place, and pushes null. With no
			/// arguments both components get the number Undefined converts to; with one argument
			/// only Y gets it. For (1,2) with arguments 3 and 4 the vector becomes (4,6).
			/// </summary>
			public Expression2 Offset(Evaluator2 m_Interpreter, ref Expression2.CallArgs m_Arguments) {
				Vector2 m_Arg = m_Arguments.GetTarget() as Vector2;
				if (m_Arg==null) {
					return m_Interpreter.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042329), ManifestStrings.ResolveString(-42041381));
				}
				uint m_Pars = m_Arguments.GetArgumentCount();
				double m_angleX;
				double m_angleY;
				if (m_Pars<=0u) {
					m_angleX = Expression2.Undefined.Instance.GetNumber(m_Interpreter.GetEnvironment());
					m_angleY = m_angleX;
				}
				else {
					m_angleX = 0;
					Expression2 p;
					// Same fetch-then-convert chain as in Normalize. An error from either step is
					// returned at once.
					Expression2 m_ret = m_Arguments.GetArgument(m_Interpreter, 0u, out p)??p.ToNumber(m_Interpreter, out m_angleX);
					if (m_ret!=null) {
						return m_Interpreter.NullToUndefined(m_ret);
					}
					if (m_Pars<=1u) {
						m_angleY = Expression2.Undefined.Instance.GetNumber(m_Interpreter.GetEnvironment());
					}
					else {
						m_angleY = 0;
						m_ret = m_Arguments.GetArgument(m_Interpreter, 1u, out p)??p.ToNumber(m_Interpreter, out m_angleY);
						if (m_ret!=null) {
							return m_Interpreter.NullToUndefined(m_ret);
						}
					}
				}
				// Both components change only after every conversion succeeded, so a failing
				// second argument leaves the vector as it was.
				m_Arg.X+=m_angleX;
				m_Arg.Y+=m_angleY;
				return m_Interpreter.PushNull();
			}
			/// <summary>
			/// Mirrors Add but subtracts, again into a new Vector2. For (5,7) minus (2,3) the
			/// result is (3,4); without a vector argument, Undefined's number is subtracted from
			/// both components.
			/// </summary>
			Expression2 Subtract(Evaluator2 m_Interpreter, ref Expression2.CallArgs m_Arguments) {
				Vector2 m_Arg = m_Arguments.GetTarget() as Vector2;
				if (m_Arg==null) {
					return m_Interpreter.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42041759), ManifestStrings.ResolveString(-42042329), ManifestStrings.ResolveString(-42041388));
				}
				Vector2 m_Arg2 = null;
				uint m_i = m_Arguments.GetArgumentCount();
				if (m_i>0u) {
					Expression2 m_p;
					Expression2 m_ret1 = m_Arguments.GetArgument(m_Interpreter, 0u, out m_p);
					if (m_ret1!=null) {
						return m_Interpreter.NullToUndefined(m_ret1);
					}
					m_Arg2 = m_p as Vector2;
				}
				Vector2 m_TransformGroup = new Vector2(m_Interpreter.GetEnvironment(),m_Arg.X, m_Arg.Y);
				if (m_Arg2==null) {
					double m_v = Expression2.Undefined.Instance.GetNumber(m_Interpreter.GetEnvironment());
					m_TransformGroup.X-=m_v;
					m_TransformGroup.Y-=m_v;
				}
				else {
					m_TransformGroup.X-=m_Arg2.X;
					m_TransformGroup.Y-=m_Arg2.Y;
				}
				return m_Interpreter.PushOrNull(m_TransformGroup);
			}
		}
	}

	internal partial class FontObject : Expression2.ScriptObject {
		/// <summary>
		/// Every style field is nullable, and null means not set. Script getters report an unset
		/// field as empty, CopyFrom skips it, and script setters called without a usable value put
		/// it back to null.
		/// </summary>
		private string caption;
		private Nullable<bool> isBold;
		private Nullable<bool> isItalic;
		private Nullable<bool> isUnderlined;
		private Nullable<bool> isVisible;
		/// <summary>
		/// fontSize, the margins, padding and spacing hold the script value times 20 when written
		/// through ReadScaledDouble, and the script getters divide by 20. A size of 12 is stored as
		/// 240 and reads back as 12.
		/// </summary>
		private Nullable<double> fontSize;
		/// <summary>
		/// When written through ReadColor, the color always has its top byte set; the script getter
		/// masks that byte off again.
		/// </summary>
		private Nullable<Color32> color;
		private Nullable<ParagraphAlign> alignment;
		private Nullable<double> marginLeft;
		private Nullable<double> marginTop;
		private Nullable<double> marginRight;
		private Nullable<double> marginBottom;
		private Nullable<double> padding;
		private Nullable<double> spacing;
		/// <summary>
		/// The array is held by reference. CopyFrom assigns the same instance, so two objects can
		/// share one tab-stop array.
		/// </summary>
		private int[] tabStops;
		private Nullable<bool> isWrapped;
		private string format;
		private string culture;

		/// <summary>
		/// Used by FontMeasureObject, which passes null as the function while still handing realm
		/// and parent to the base.
		/// </summary>
		protected FontObject(Realm realm, ScriptObject parent, FunctionObject function) : base(realm, parent, function) { }
		public FontObject(ConversionContext context) : base(context.CreateContext(), context.databaseOps, context.powerFunction) { }
		public FontObject(bool flag) : base(flag) { }

		/// <summary>
		/// Hands back a FontMeasureObject, the subclass that registers the script properties. The
		/// function is used only for those property accessors; the base object itself is built with
		/// a null function.
		/// </summary>
		public static FontObject CreateStyle(Realm realm, FunctionObject function, ScriptObject parent) {
			return new FontMeasureObject(realm,function,parent);
		}

		/// <summary>
		/// These Get/Set pairs read and write the raw stored values with no scaling or checks. A
		/// size passed to SetFontSize is therefore in stored units, 20 times what the script getter
		/// shows.
		/// </summary>
		public string GetCaption() { return this.caption; }
		public void SetCaption(string value) { this.caption = value; }

		public Nullable<bool> GetIsBold() { return this.isBold; }
		public void SetIsBold(Nullable<bool> value) { this.isBold = value; }

		public Nullable<bool> GetIsItalic() { return this.isItalic; }
		public void SetIsItalic(Nullable<bool> value) { this.isItalic = value; }

		public Nullable<bool> GetIsUnderlined() { return this.isUnderlined; }
		public void SetIsUnderlined(Nullable<bool> value) { this.isUnderlined = value; }

		public Nullable<bool> GetIsVisible() { return this.isVisible; }
		public void SetIsVisible(Nullable<bool> value) { this.isVisible = value; }

		public Nullable<double> GetFontSize() { return this.fontSize; }
		public void SetFontSize(Nullable<double> value) { this.fontSize = value; }

		public Nullable<Color32> GetColor() { return this.color; }
		public void SetColor(Nullable<Color32> value) { this.color = value; }

		public Nullable<ParagraphAlign> GetAlignment() { return this.alignment; }
		public void SetAlignment(Nullable<ParagraphAlign> value) { this.alignment = value; }

		public Nullable<double> GetMarginLeft() { return this.marginLeft; }
		public void SetMarginLeft(Nullable<double> value) { this.marginLeft = value; }

		public Nullable<double> GetMarginTop() { return this.marginTop; }
		public void SetMarginTop(Nullable<double> value) { this.marginTop = value; }

		public Nullable<double> GetMarginRight() { return this.marginRight; }
		public void SetMarginRight(Nullable<double> value) { this.marginRight = value; }

		public Nullable<double> GetMarginBottom() { return this.marginBottom; }
		public void SetMarginBottom(Nullable<double> value) { this.marginBottom = value; }

		public Nullable<double> GetPadding() { return this.padding; }
		public void SetPadding(Nullable<double> value) { this.padding = value; }

		public Nullable<double> GetSpacing() { return this.spacing; }
		public void SetSpacing(Nullable<double> value) { this.spacing = value; }

		public int[] GetTabStops() { return this.tabStops; }
		public void SetTabStops(int[] value) { this.tabStops = value; }

		public Nullable<bool> GetIsWrapped() { return this.isWrapped; }
		public void SetIsWrapped(Nullable<bool> value) { this.isWrapped = value; }

		public string GetFormat() { return this.format; }
		public void SetFormat(string value) { this.format = value; }

		public string GetCulture() { return this.culture; }
		public void SetCulture(string value) { this.culture = value; }

		/// <summary>
		/// Returns 240 when no size is set or the stored size is zero or negative; otherwise it
		/// returns the stored value. In stored units 240 reads back through the script getter as
		/// 12. A NaN size is not &lt;= 0, so it is returned unchanged.
		/// </summary>
		public double GetFontSizeOrDefault() {
			if (this.fontSize == null) {
				return 240;
			}
			var v = this.fontSize.Value;
			if (v<=0) return 240;
			return v;
		}

		/// <summary>
		/// Fills fields from positional arguments in a fixed order: 0 caption, 1 size, 2 color, 3
		/// bold, 4 italic, 5 underline, 6 culture, 7 format, 8 alignment, 9 to 11 left, top and
		/// right margins, and 12 padding. With no arguments it returns null and changes nothing. An
		/// undefined or null argument leaves its field as it was, because every read passes
		/// clearIfEmpty as false.
		/// </summary>
		public Expression2 ApplyArguments(Evaluator2 evaluator, ref CallArgs args) {
			uint i = args.GetArgumentCount();
			if (i<=0) return null;

			Expression2 ret = ReadString(evaluator,ref args,0,ref this.caption,false);
			// Each step returns as soon as a read reports an error or no further argument exists.
			// With three arguments, caption, size and color are read and the method then returns
			// null. Fields written before a failing step keep their new values.
			if (ret!=null || i<=1) return ret;
			// Sizes and margins pass 20 as the scale, so an argument of 12 stores 240.
			ret = ReadScaledDouble(evaluator,ref args,1,ref this.fontSize,20,false);
			if (ret!=null || i<=2) return ret;
			ret = ReadColor(evaluator,ref args,2,false);
			if (ret!=null || i<=3) return ret;
			ret = ReadBool(evaluator,ref args,3,ref this.isBold,false);
			if (ret!=null || i<=4) return ret;
			ret = ReadBool(evaluator,ref args,4,ref this.isItalic,false);
			if (ret!=null || i<=5) return ret;
			ret = ReadBool(evaluator,ref args,5,ref this.isUnderlined,false);
			if (ret!=null || i<=6) return ret;
			ret = ReadString(evaluator,ref args,6,ref this.culture,false);
			if (ret!=null || i<=7) return ret;
			ret = ReadString(evaluator,ref args,7,ref this.format,false);
			if (ret!=null || i<=8) return ret;
			ret = ReadAlignment(evaluator,ref args,8,false);
			if (ret!=null || i<=9) return ret;
			ret = ReadScaledDouble(evaluator,ref args,9,ref this.marginLeft,20,false);
			if (ret!=null || i<=10) return ret;
			ret = ReadScaledDouble(evaluator,ref args,10,ref this.marginTop,20,false);
			if (ret!=null || i<=11) return ret;
			ret = ReadScaledDouble(evaluator,ref args,11,ref this.marginRight,20,false);
			if (ret!=null || i<=12) return ret;
			ret = ReadScaledDouble(evaluator,ref args,12,ref this.padding,20,false);
			return ret;
		}

		/// <summary>
		/// Overlays the source onto this object. Each field that is set in the source replaces the
		/// value here, while unset source fields leave existing values alone. If the source sets
		/// only isBold and this object has a size of 240, the result is bold with a size of 240. A
		/// null source throws NullReferenceException on the first field access.
		/// </summary>
		public void CopyFrom(FontObject source) {
			if (source.caption!=null) this.caption = source.caption;
			if (source.isBold!=null) this.isBold = source.isBold;
			if (source.isItalic!=null) this.isItalic = source.isItalic;
			if (source.isUnderlined!=null) this.isUnderlined = source.isUnderlined;
			if (source.isVisible!=null) this.isVisible = source.isVisible;
			if (source.fontSize!=null) this.fontSize = source.fontSize;
			if (source.color!=null) this.color = source.color;
			if (source.alignment!=null) this.alignment = source.alignment;
			if (source.marginLeft!=null) this.marginLeft = source.marginLeft;
			if (source.marginTop!=null) this.marginTop = source.marginTop;
			if (source.marginRight!=null) this.marginRight = source.marginRight;
			if (source.marginBottom!=null) this.marginBottom = source.marginBottom;
			if (source.padding!=null) this.padding = source.padding;
			if (source.spacing!=null) this.spacing = source.spacing;
			if (source.tabStops!=null) this.tabStops = source.tabStops;
			if (source.isWrapped!=null) this.isWrapped = source.isWrapped;
			if (source.format!=null) this.format = source.format;
			if (source.culture!=null) this.culture = source.culture;
		}

		/// <summary>
		/// The Read helpers share one contract. They return null on success or when the value was
		/// skipped, and a non-null Expression2 when fetching or converting the argument failed, in
		/// which case the target is left untouched. Undefined and NullValue.Empty are matched by
		/// reference; they clear the target only when clearIfEmpty is true, and otherwise leave it
		/// as it was.
		/// </summary>
		private static Expression2 ReadString(Evaluator2 evaluator, ref CallArgs args, uint index, ref string target, bool clearIfEmpty) {
			Expression2 p;
			Expression2 ret = args.GetArgument(evaluator, index, out p);
			if (ret!=null) {
				return ret;
			}
			if (p==Undefined.Instance || p==NullValue.Empty) {
				if (clearIfEmpty) target = null;
				return null;
			}
			string m;
			ret = p.ToText(evaluator, out m);
			if (ret!=null) {
				return ret;
			}
			target = m;
			return null;
		}

		/// <summary>
		/// ToBool has no error result, so only fetching the argument can fail here.
		/// </summary>
		private static Expression2 ReadBool(Evaluator2 evaluator, ref CallArgs args, uint index, ref Nullable<bool> target, bool clearIfEmpty) {
			Expression2 p;
			Expression2 ret = args.GetArgument(evaluator, index, out p);
			if (ret!=null) {
				return ret;
			}
			if (p==Undefined.Instance || p==NullValue.Empty) {
				if (clearIfEmpty) target = null;
				return null;
			}
			target = p.ToBool();
			return null;
		}

		/// <summary>
		/// The converted number is multiplied by scale before it is stored; with a scale of 20 an
		/// argument of 12 stores 240.
		/// </summary>
		private static Expression2 ReadScaledDouble(Evaluator2 evaluator, ref CallArgs args, uint index, ref Nullable<double> target, int scale, bool clearIfEmpty) {
			Expression2 p;
			Expression2 ret = args.GetArgument(evaluator, index, out p);
			if (ret!=null) {
				return ret;
			}
			if (p==Undefined.Instance || p==NullValue.Empty) {
				if (clearIfEmpty) target = null;
				return null;
			}
			double v;
			ret = p.ToNumber(evaluator, out v);
			if (ret!=null) {
				return ret;
			}
			target = v*scale;
			return null;
		}

		/// <summary>
		/// Instance method because it writes this.color directly instead of going through a ref
		/// parameter. The argument is converted to an int before the color is built.
		/// </summary>
		private Expression2 ReadColor(Evaluator2 evaluator, ref CallArgs args, uint index, bool clearIfEmpty) {
			Expression2 h;
			Expression2 ret = args.GetArgument(evaluator, index, out h);
			if (ret!=null) {
				return ret;
			}
			if (h==Undefined.Instance || h==NullValue.Empty) {
				if (clearIfEmpty) this.color = null;
				return null;
			}
			int p;
			ret=h.ToInteger(evaluator, out p);
			if (ret!=null) {
				return ret;
			}
			// ORing in 0xff000000 always sets the top byte. An input of 0x336699 becomes
			// 0xff336699, and an input of 0x80336699 also becomes 0xff336699, so whatever was in
			// the top byte is lost.
			this.color = Color32.FromArgb(p | unchecked((int)0xff000000));
			return null;
		}

		/// <summary>
		/// Matches the argument's text against four resolved names and sets the matching
		/// ParagraphAlign value. Undefined or null clears the field only when clearIfEmpty is true.
		/// </summary>
		private Expression2 ReadAlignment(Evaluator2 evaluator, ref CallArgs args, uint index, bool clearIfEmpty) {
			Expression2 i;
			Expression2 ret = args.GetArgument(evaluator, index, out i);
			if (ret!=null) {
				return ret;
			}
			if (i==Undefined.Instance || i==NullValue.Empty) {
				if (clearIfEmpty)
this.alignment = null;
				return null;
			}
			string v;
			ret=i.ToText(evaluator, out v);
			if (ret!=null) {
				return ret;
			}
			// The loop runs at most twice. The first pass compares the text exactly; if nothing
			// matched and the text is at most 7 characters long, it is lowercased with the
			// invariant culture and compared once more. Longer text gets only the exact
			// comparison.
			bool lowered = false;
			while (true) {
				if (v==ManifestStrings.ResolveString(-42042246)) {
					this.alignment = ParagraphAlign.Left;
					return null;
				}
				if (v==ManifestStrings.ResolveString(-42042289)) {
					this.alignment = ParagraphAlign.Right;
					return null;
				}
				if (v==ManifestStrings.ResolveString(-42057009)) {
					this.alignment = ParagraphAlign.Center;
					return null;
				}
				if (v==ManifestStrings.ResolveString(-42057683)) {
					this.alignment = ParagraphAlign.Justify;
					return null;
				}
				if (lowered || v.Length>7) break;
				lowered = true;
				v = v.ToLowerInvariant();
			}
			// Text that matches no name clears the alignment even when clearIfEmpty is false,
			// unlike an undefined or null argument, which leaves it alone.
			this.alignment = null;
			return null;
		}

		internal sealed partial class FontMeasureObject : FontObject {
			/// <summary>
			/// Registers each style field as a script property backed by a getter and setter pair,
			/// all flagged DontEnum and DontDelete. The property name passed to AddMember is the
			/// same resolved string that the accessors use in their wrong-target errors.
			/// </summary>
			public FontMeasureObject(Realm realm, FunctionObject function, ScriptObject parent) :base(realm,parent,null) {
				this.AddMember(ManifestStrings.ResolveString(-42056917), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetCaptionValue),new FunctionObject.AccessorFunction(this.SetCaptionValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056922), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetIsBoldValue),new FunctionObject.AccessorFunction(this.SetIsBoldValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056899), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetIsItalicValue),new FunctionObject.AccessorFunction(this.SetIsItalicValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056946), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetIsUnderlinedValue),new FunctionObject.AccessorFunction(this.SetIsUnderlinedValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056930), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetIsVisibleValue),new FunctionObject.AccessorFunction(this.SetIsVisibleValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42042284), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetFontSizeValue),new FunctionObject.AccessorFunction(this.SetFontSizeValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42043014), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetColorValue),new FunctionObject.AccessorFunction(this.SetColorValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42055065), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetAlignmentValue),new FunctionObject.AccessorFunction(this.SetAlignmentValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056856), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetMarginLeftValue),new FunctionObject.AccessorFunction(this.SetMarginLeftValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056839), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetMarginTopValue),new FunctionObject.AccessorFunction(this.SetMarginTopValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056881), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetMarginRightValue),new FunctionObject.AccessorFunction(this.SetMarginRightValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056872), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetMarginBottomValue),new FunctionObject.AccessorFunction(this.SetMarginBottomValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056786), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetPaddingValue),new FunctionObject.AccessorFunction(this.SetPaddingValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056776), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetSpacingValue),new FunctionObject.AccessorFunction(this.SetSpacingValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056820), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetTabStopsValue),new FunctionObject.AccessorFunction(this.SetTabStopsValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056801), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetIsWrappedValue),new FunctionObject.AccessorFunction(this.ResolveSource)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056728), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetValue),new FunctionObject.AccessorFunction(this.ResolveValue)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				this.AddMember(ManifestStrings.ResolveString(-42056731), new Evaluator.PairEvaluator(realm,function,new FunctionObject.AccessorFunction(this.GetFallback),new FunctionObject.AccessorFunction(this.ResolveFallback)), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
				// The last member is a function object rather than an accessor pair. It is
				// registered with ReadOnlyFlag as well, and 1 is passed to CallDef.
				this.AddMember(ManifestStrings.ResolveString(-42056717), new FunctionObject.CallDef(realm,function,new FunctionObject.AccessorFunction(this.MeasureText),1), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);
			}

			/// <summary>
			/// Setter helper used by the string properties. A call with no arguments clears the
			/// target, and an undefined or null argument also clears it because clearIfEmpty is
			/// true. A read error goes through NullToUndefined; success pushes null.
			/// </summary>
			private static Expression2 WriteString(Evaluator2 evaluator, ref CallArgs args, ref string target) {
				if (args.GetArgumentCount() <= 0) {
					target = null; return evaluator.PushNull();
				}
				Expression2 ret = FontObject.ReadString(evaluator,ref args,0,ref target,true);
				if (ret!=null) {
					return evaluator.NullToUndefined(ret);
				}
				return evaluator.PushNull();
			}

			/// <summary>
			/// Same flow as WriteString, for nullable bools.
			/// </summary>
			private static Expression2 WriteBool(Evaluator2 evaluator, ref CallArgs args, ref Nullable<bool> target) {
				if (args.GetArgumentCount() <= 0) {
					target = null; return evaluator.PushNull();
				}
				Expression2 ret = FontObject.ReadBool(evaluator,ref args,0,ref target,true);
				if (ret!=null) {
					return evaluator.NullToUndefined(ret);
				}
				return evaluator.PushNull();
			}

			/// <summary>
			/// Same flow as WriteString, but the stored number is the argument times scale.
			/// </summary>
			private static Expression2 WriteScaledDouble(Evaluator2 evaluator, ref CallArgs args, ref Nullable<double> target, int scale) {
				if (args.GetArgumentCount() <= 0) {
					target = null; return evaluator.PushNull();
				}
				Expression2 ret = FontObject.ReadScaledDouble(evaluator,ref args,0,ref target,scale,true);
				if (ret!=null) {
					return evaluator.NullToUndefined(ret);
				}
				return evaluator.PushNull();
			}

			/// <summary>
			/// The getters share one pattern. A target that is not a FontObject gets a pair error
			/// built from a resolved type string and the property name. An unset field pushes
			/// empty; otherwise the stored value is pushed, converted back to the script's unit
			/// where needed.
			/// </summary>
			Expression2 GetCaptionValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056917));
				}
				if (c.caption!=null) {
					return evaluator.PushString(c.caption);
				}
				return evaluator.PushEmpty();
			}

			/// <summary>
			/// The setters pass the target's field by ref, so the Write helper stores straight into
			/// that object, not into this one.
			/// </summary>
			Expression2 SetCaptionValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056917));
				}
				return WriteString(evaluator,ref args,ref c.caption);
			}

			Expression2 GetIsBoldValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056922));
				}
				// An unset flag reads as empty rather than false, so a script can tell "not set"
				// from "set to false".
				if (c.isBold == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushBool(c.isBold.Value);
			}

			Expression2 SetIsBoldValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056922));
				}
				return WriteBool(evaluator,ref args,ref c.isBold);
			}

			Expression2 GetIsItalicValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056899));
				}
				if (c.isItalic == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushBool(c.isItalic.Value);
			}

			Expression2 SetIsItalicValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056899));
				}
				return WriteBool(evaluator,ref args,ref c.isItalic);
			}
			
			Expression2 GetIsUnderlinedValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056946));
				}
				if (c.isUnderlined == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushBool(c.isUnderlined.Value);
			}

			Expression2 SetIsUnderlinedValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056946));
				}
				return WriteBool(evaluator,ref args,ref c.isUnderlined);
			}

			Expression2 GetIsVisibleValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056930));
				}
				if (c.isVisible == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushBool(c.isVisible.Value);
			}

			Expression2 SetIsVisibleValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056930));
				}
				return WriteBool(evaluator,ref args,ref c.isVisible);
			}

			/// <summary>
			/// Divides the stored size by 20, so a stored 240 reads as 12.
			/// </summary>
			Expression2 GetFontSizeValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42042284));
				}
				if (c.fontSize == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushNumber(c.fontSize.Value/20);
			}

			Expression2 SetFontSizeValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42042284));
				}
				return WriteScaledDouble(evaluator,ref args,ref c.fontSize,20);
			}

			Expression2 GetColorValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42043014));
				}
				if (c.color == null) {
					return evaluator.PushEmpty();
				}
				// Masking with 0xffffff removes the top byte that ReadColor forces on: a stored
				// 0xff336699 reads back as 0x336699.
				return evaluator.PushInt(c.color.Value.ToInt32() & 0xffffff);
			}

			Expression2 SetColorValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42043014));
				}
				// Unlike the shared Write helpers, color needs ReadColor on the target object, so
				// this setter handles the empty and error cases itself with the same outcomes.
				if (args.GetArgumentCount() <= 0) {
					c.color = null; return evaluator.PushNull();
				}

				Expression2 ret = c.ReadColor(evaluator,ref args,0,true);
				if (ret!=null) {
					return evaluator.NullToUndefined(ret);
				}
				return evaluator.PushNull();
			}

			/// <summary>
			/// Pushes the same resolved names that ReadAlignment matches, so a value written in any
			/// accepted spelling, including a lowercased match, reads back in the exact spelling
			/// from the list.
			/// </summary>
			Expression2 GetAlignmentValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42055065));
				}
				if (c.alignment == null) {
					return evaluator.PushEmpty();
				}
				// Any enum value not listed, including Left, reads back as the left name.
				switch (c.alignment.Value) {
				case ParagraphAlign.Right:
					return evaluator.PushString(ManifestStrings.ResolveString(-42042289));
				case ParagraphAlign.Center:
					return evaluator.PushString(ManifestStrings.ResolveString(-42057009));
				case ParagraphAlign.Justify:
					return evaluator.PushString(ManifestStrings.ResolveString(-42057683));
				default:
					return evaluator.PushString(ManifestStrings.ResolveString(-42042246));
				}
			}

			/// <summary>
			/// No argument, or an undefined or null argument, clears the alignment. Unrecognised
			/// text also clears it, through ReadAlignment.
			/// </summary>
			Expression2 SetAlignmentValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42055065));
				}
				if (args.GetArgumentCount() <= 0) {
					c.alignment = null; return evaluator.PushNull();
				}

				Expression2 ret = c.ReadAlignment(evaluator,ref args,0,true);
				if (ret!=null) {
					return evaluator.NullToUndefined(ret);
				}
				return evaluator.PushNull();
			}

			/// <summary>
			/// Margins, padding and spacing read back divided by 20, the inverse of the scale
			/// applied when they were written.
			/// </summary>
			Expression2 GetMarginLeftValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056856));
				}
				if (c.marginLeft == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushNumber(c.marginLeft.Value/20);
			}

			Expression2 SetMarginLeftValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056856));
				}
				return WriteScaledDouble(evaluator,ref args,ref c.marginLeft,20);
			}

			Expression2 GetMarginTopValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056839));
				}
				if (c.marginTop == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushNumber(c.marginTop.Value/20);
			}

			Expression2 SetMarginTopValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056839));
				}
				return WriteScaledDouble(evaluator,ref args,ref c.marginTop,20);
			}

			Expression2 GetMarginRightValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056881));
				}
				if (c.marginRight == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushNumber(c.marginRight.Value/20);
			}

			Expression2 SetMarginRightValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056881));
				}
				return WriteScaledDouble(evaluator,ref args,ref c.marginRight,20);
			}

			Expression2 GetMarginBottomValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056872));
				}
				if (c.marginBottom == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushNumber(c.marginBottom.Value/20);
			}

			Expression2 SetMarginBottomValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056872));
				}
				return WriteScaledDouble(evaluator,ref args,ref c.marginBottom,20);
			}

			Expression2 GetPaddingValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056786));
				}
				if (c.padding == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushNumber(c.padding.Value/20);
			}

			Expression2 SetPaddingValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056786));
				}
				return WriteScaledDouble(evaluator,ref args,ref c.padding,20);
			}

			Expression2 GetSpacingValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056776));
				}
				if (c.spacing == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushNumber(c.spacing.Value/20);
			}

			Expression2 SetSpacingValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056776));
				}
				return WriteScaledDouble(evaluator,ref args,ref c.spacing,20);
			}

			/// <summary>
			/// Builds a fresh script array on each call, with keys "0", "1" and so on formatted
			/// with the invariant culture and Length set to the element count. Each entry is a new
			/// IntegerValue, so changing the returned array does not change the stored tab stops.
			/// </summary>
			Expression2 GetTabStopsValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056820));
				}
				int[] v = c.tabStops;
				if (v == null) {
					return evaluator.PushEmpty();
				}
				var nfi = System.Globalization.NumberFormatInfo.InvariantInfo;
				var ret = new ArrayObject2(evaluator.GetEnvironment());
				for (int i = 0; i< v.Length; i++) {
					ret.DefineValue(i.ToString(nfi),new IntegerValue(v[i]));
				}
				ret.Length = (uint)v.Length;
				return evaluator.PushOrNull(ret);
			}

			/// <summary>
			/// Accepts any script object that has a count property named by a resolved string and
			/// numbered entries. It reads the count as an integer, then entries 0 through count-1.
			/// A non-object argument, no argument, or a negative count clears the tab stops. An
			/// object with a count of 3 and entries 10, 20 and 30 stores [10, 20, 30].
			/// </summary>
			Expression2 SetTabStopsValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056820));
				}
				if (args.GetArgumentCount() <= 0) {
					c.tabStops = null; return evaluator.PushNull();
				}

				Expression2 p;
				Expression2 e = args.GetArgument(evaluator,0,out p);
				if (e != null) {
					return evaluator.NullToUndefined(e);
				}
				ScriptObject frame = p as ScriptObject;
				if (frame==null) {
					c.tabStops = null; return evaluator.PushNull();
				}
				int max = 0;
				// The count lookup and its integer conversion share one ?? chain, so a lookup
				// error is returned without converting anything.
				e = frame.GetValue(evaluator,frame,ManifestStrings.ResolveString(-42049091),out p,out ScriptObject m)??p.ToInteger(evaluator, out max);
				if (e != null) {
					return evaluator.NullToUndefined(e);
				}
				if (max<0) {
					c.tabStops = null; return evaluator.PushNull();
				}
				var nfi = System.Globalization.NumberFormatInfo.InvariantInfo;
				// The new array is filled completely before it is assigned. A failing entry
				// returns early and leaves the previous tab stops in place, and a count of 0
				// stores an empty array rather than null.
				var result = new int[max];
				for (int i = 0; i< max; i++) {
					int v = 0;
					e = frame.GetValue(evaluator,frame,i.ToString(nfi),out p,out m)??p.ToInteger(evaluator, out v);
					if (e != null) {
						return evaluator.NullToUndefined(e);
					}
					result[i]=v;
				}
				c.tabStops = result;
				return evaluator.PushNull();
			}

			/// <summary>
			/// Same pattern as the other flag getters: empty when unset, otherwise the stored bool.
			/// </summary>
			Expression2 GetIsWrappedValue(Evaluator2 evaluator, ref CallArgs args) {
				FontObject c = args.GetTarget() as FontObject;
				if (c==null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42056761), ManifestStrings.ResolveString(-42056801));
				}
				if (c.isWrapped == null) {
					return evaluator.PushEmpty();
				}
				return evaluator.PushBool(c.isWrapped.Value);
			}
		}
	}
}
