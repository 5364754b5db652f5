using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7 {

	/// <summary>
	/// XTextStyle.
	/// <para>
	/// XTextStyle objects store formatting properties such as font, spacing and indenting for Doc.AddText method calls.
	/// </para>
	/// </summary>
	[Description("XTextStyle class."), Category("Component")]
	internal class XTextStyle : System.IDisposable {
		/// <summary>
		/// Handle to the native style that holds every property below; each accessor reads or
		/// writes it directly, so this class keeps no copy of the settings.
		/// </summary>
		internal NTextStyle mStyle;
		/// <summary>
		/// Non-null when the native style belongs to another object; Dispose then detaches without
		/// deleting it, leaving its release to the owner.
		/// </summary>
		object mOwner;

		/// <summary>
		/// Wraps an existing native style; pass a non-null owner whenever that style's lifetime is
		/// managed elsewhere, or Dispose will delete it.
		/// </summary>
		internal XTextStyle(NTextStyle ts, object inOwner) {
			mStyle = ts;
			mOwner = inOwner;
		}

		/// <summary>
		/// Create a XTextStyle.
		/// <para>
		/// XTextStyle objects store formatting properties such as font, spacing and indenting for Doc.AddText method calls.
		/// </para>
		/// </summary>
		[Description("XTextStyle constructor."), Category("Settings")]
		public XTextStyle() {	
			// A null handle here means the native side could not allocate, so the constructor
			// fails rather than leave an object whose every property would use a null style.
			mStyle = NTextStyle.New();
			if (mStyle.IsNull) {
				throw PDFException.Create("Unable to create XTextStyle object.");
			}
			// A style created here is owned by this instance, so Dispose is responsible for
			// deleting it.
			mOwner = null;
		}

		[Category("Settings")]
		[Description("XTextStyle destructor.")]
		~XTextStyle() {
			// Finalizer path: passes false, though the shown Dispose(bool) does the same native
			// cleanup either way.
			Dispose(false);
		}

        /// <summary>
        /// Dispose of the XTextStyle.
        /// </summary>
        [Description("Dispose of the XTextStyle."), Category("Settings")]
        public void Dispose() {
            Dispose(true);
            // The native style is already released, so running the finalizer again would only
            // repeat work.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the XTextStyle.
        /// </summary>
		[Description("Dispose of the XTextStyle."), Category("Settings")]
		protected virtual void Dispose(bool disposing) {
			// Repeat calls are harmless: after the first, the handle is reset to a null style, and
			// this check skips the delete.
			if (!mStyle.IsNull) {
				if (mOwner == null) {
					// Only styles this instance created are deleted; a borrowed style is left to
					// its owner.
					mStyle.Delete();
				}
				// Replacing the handle with an empty one stops a second Dispose or the finalizer
				// from deleting the same native style twice.
				mStyle = new NTextStyle();
			}
			mOwner = null;
            // Keeps this wrapper alive until the native work above finishes, so the finalizer
            // cannot run on another thread mid-call.
            System.GC.KeepAlive(this);//reachability
        }

        /// <summary>
        /// A string representation of the style.
        /// </summary>
		[Category("Settings")]
		[Description("A string representation of the style.")]
		public override string ToString() {
			return this.String;
		}

		/// <summary>
		/// A string representation of the style.
		/// <para>
		/// This convenience property is useful for storing styles as string variables which can later be passed to the Doc.
		/// </para>
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the style.")]
		public virtual string String {
			get {
				// Every accessor below follows this pattern: read or write the native value first,
				// then KeepAlive, so the wrapper and its native style stay alive during the call.
				string r = mStyle.String;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				// Replaces all properties at once from the string form, so values set earlier
				// through the individual properties are overwritten.
				mStyle.String = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The text size (points).
		/// </summary>
		[Category("Settings")]
		[Description("The text size (points).")]
		public virtual double Size {
			get {
				double r = mStyle.Size;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Size = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The first line of paragraph indent (points).
		/// </summary>
		[Description("The first line of paragraph indent (points)."), Category("Settings")]
		public virtual double Indent {
			get {
				double r = mStyle.Indent;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Indent = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The inter-character spacing (points).
		/// </summary>
		[Description("The inter-character spacing (points)."), Category("Settings")]
		public virtual double CharSpacing {
			get {
				double r = mStyle.CharSpacing;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.CharSpacing = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The inter-word spacing (points).
		/// </summary>
		[Category("Settings"), Description("The inter-word spacing (points).")]
		public virtual double WordSpacing {
			get {
				double r = mStyle.WordSpacing;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.WordSpacing = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The inter-line spacing (points).
		/// </summary>
		[Description("The inter-line spacing (points)."), Category("Settings")]
		public virtual double LineSpacing {
			get {
				double r = mStyle.LineSpacing;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.LineSpacing = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The inter-paragraph spacing (points).
		/// </summary>
		[Category("Settings"), Description("The inter-paragraph spacing (points).")]
		public virtual double ParaSpacing {
			get {
				double r = mStyle.ParaSpacing;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.ParaSpacing = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).
		/// </summary>
		[Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em)."), Category("Settings")]
		public virtual int Ascender {
			// Measured in 1000ths of em, not points like the other spacing values, which is why it
			// is an int.
			get {
				int r = mStyle.Ascender;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Ascender = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The horizontal justification factor (0 to 1).
		/// </summary>
		[Category("Settings"), Description("The horizontal justification factor (0 to 1).")]
		public virtual double Justification {
			get {
				double r = mStyle.Justification;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Justification = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// Whether to apply an underline.
		/// </summary>
		[Category("Settings"), Description("Whether to apply an underline.")]
		public virtual bool Underline {
			get {
				bool r = mStyle.Underline;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Underline = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// Whether to apply a strikethrough.
		/// </summary>
		[Category("Settings"), Description("Whether to apply a strikethrough.")]
		public virtual bool Strike {
			get {
				bool r = mStyle.Strike;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Strike = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// Whether to apply a double strikethrough.
		/// </summary>
		[Description("Whether to apply a double strikethrough."), Category("Settings")]
		public virtual bool Strike2 {
			get {
				bool r = mStyle.Strike2;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Strike2 = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The width of outline to use.
		/// </summary>
		[Category("Settings"), Description("The width of outline to use.")]
		public virtual double Outline {
			get {
				double r = mStyle.Outline;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Outline = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// Whether to synthesize and apply an italic style.
		/// </summary>
		[Category("Settings"), Description("Whether to synthesize and apply an italic style.")]
		public virtual bool Italic {
			get {
				bool r = mStyle.Italic;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Italic = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// Whether to synthesize and apply a bold style.
		/// </summary>
		[Category("Settings"), Description("Whether to synthesize and apply a bold style.")]
		public virtual bool Bold {
			get {
				bool r = mStyle.Bold;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.Bold = value;
				System.GC.KeepAlive(this);//reachability
			}
		}

		/// <summary>
		/// The paragraph indent (points).
		/// </summary>
		[Description("The paragraph indent (points)."), Category("Settings")]
		public virtual double LeftMargin {
			get {
				double r = mStyle.LeftMargin;
				System.GC.KeepAlive(this);//reachability
				return r;
			}
			set {
				mStyle.LeftMargin = value;
				System.GC.KeepAlive(this);//reachability
			}
		}
	}

}
