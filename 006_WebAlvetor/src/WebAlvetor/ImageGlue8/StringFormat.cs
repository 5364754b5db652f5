/*
 * Text layout options kept in a RenderState field. The parameterless constructor resets it to
 * defaults, and the internal constructors initialize it from option flags and a language number.
 * The copy constructor assigns the source's field and then calls ReleaseBuffers on its own. Each
 * spacing, scaling and alignment property reads and writes one RenderState member. GenericDefault
 * and GenericTypographic build a new instance on every get, so changing one does not affect the
 * next.
 */
using System;

namespace WebAlvetor.ImageGlue8 {
	public sealed class StringFormat : IDisposable {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RenderState _format;

		public StringFormat() {
			_format.ResetDefaults();
		}

		internal StringFormat(StringFormatOptions options) {
			// Passes 0 as the language.
			_format.Initialize((TextLayoutFlags)options, 0);
		}
		
		internal StringFormat(StringFormatOptions options, int language) {
			_format.Initialize((TextLayoutFlags)options, language);
		}

		public StringFormat(StringFormat format) {
			// ReleaseBuffers runs on this instance's field after it receives the source's value.
			_format = format._format;
			_format.ReleaseBuffers();
		}

		public static StringFormat GenericDefault {
			get {
				return new StringFormat();
			}
		}

		public static StringFormat GenericTypographic {
			get {
				// Casts the three option flags to TextLayoutFlags with language 0, then resets
				// Mode to the default PageMode.
				var t = new StringFormat(StringFormatOptions.FitBlackBox | StringFormatOptions.LineLimit | StringFormatOptions.NoClip);
				t._format.Mode = default(PageMode);
				return t;
			}
		}

		public void Dispose() {
		}

		public double CharacterSpacing {
			get {
				return _format.Dpi;
			}
			set {
				_format.Dpi = value;
			}
		}

		public double WordSpacing {
			get {
				return _format.Quality;
			}
			set {
				_format.Quality = value;
			}
		}

		internal double HorizontalScaling {
			get {
				return _format.ZoomPercent;
			}
			set {
				_format.ZoomPercent = value;
			}
		}

		public double Alignment {
			get {
				return _format.Width;
			}
			set {
				_format.Width = value;
			}
		}

		public double LineAlignment {
			get {
				return _format.Height;
			}
			set {
				_format.Height = value;
			}
		}

		public StringFormat Clone() {
			return new StringFormat(this);
		}

		public override string ToString() {
            return _format.ToString();
		}

		internal void SetDigitSubstitution(int language, StringDigitSubstitute substitute) {
            _format.SetPage(language, (PageRegion)substitute);
        }

		/// <summary>
		/// The first offset and the stop array go together to SetTransform.
		/// </summary>
		internal void SetTabStops(double firstTabOffset, double[] tabStops) {
            _format.SetTransform(firstTabOffset, tabStops);
        }

		/// <summary>
		/// The array is wrapped in a list adapter before it reaches SetItems.
		/// </summary>
		public void SetMeasurableCharacterRanges(CharacterRange[] ranges) {
			_format.SetItems(ListAdapterFactory.CreateList(ranges));
		}
	}
}
