/*
 * Wraps a native text-style handle of type NTextStyle and exposes its settings as properties that
 * read or write straight through to that handle, with no values cached here. A style made with the
 * public constructor creates its own handle and has no owner, so the finalizer deletes that
 * handle. A style made with the internal constructor is tied to an owner object, and the finalizer
 * leaves its handle alone. Every property accessor ends with GC.KeepAlive(this), so the wrapper
 * stays reachable until the handle call has finished.
 */
using System;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf {
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("XTextStyle class.")]
	internal class XTextStyle {
        /// <summary>
        /// Handle that all reads and writes go through; after finalization it is replaced by a
        /// default instance.
        /// </summary>
        NTextStyle mStyle;
        /// <summary>
        /// Non-null means another object governs the handle's lifetime; null means this wrapper
        /// must delete it.
        /// </summary>
        Object mOwner;
		/// <summary>
		/// Used for an existing handle that belongs to another object; the wrapper only forwards to
		/// it and never deletes it.
		/// </summary>
		internal XTextStyle(NTextStyle ts,object inOwner) {
			mStyle = ts;
			mOwner = inOwner;
		}
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("XTextStyle constructor.")]
        public XTextStyle() {
            mStyle = NTextStyle.New();
            mOwner = null;
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("XTextStyle destructor.")]
        ~XTextStyle() {
            // Deletes only when the handle is live and unowned; an owned handle or an already-null
            // one is left untouched.
            if (!mStyle.IsNull && mOwner == null) {
                mStyle.Delete();
                // Swaps in a default handle after deletion, so a later IsNull check finds no live
                // handle to delete again.
                mStyle = new NTextStyle();
            }
			GC.KeepAlive(this);
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("A string representation of the style.")]
        public override String ToString() {
            // Goes through the virtual String property, so a subclass overriding String also
            // changes ToString.
            return this.String;
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("A string representation of the style.")]
        public virtual String String {
            get {
                // The value goes into a local first so that KeepAlive runs after the handle call
                // returns; until then the finalizer cannot delete an unowned handle while it is
                // being read.
                String retval = mStyle.String;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                // Setters follow the same pattern: the value goes straight to the handle, and the
                // KeepAlive after it keeps the finalizer from running mid-write.
                mStyle.String = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The text size (points).")]
        public virtual double Size {
            get {
                // Size and the spacing properties below are passed through unchanged; nothing here
                // checks their range, so any value reaches the handle.
                double retval = mStyle.Size;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.Size = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The first line of paragraph indent (points).")]
        public virtual double Indent {
            get {
                double retval = mStyle.Indent;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.Indent = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The inter-character spacing (points).")]
        public virtual double CharSpacing {
            get {
                double retval = mStyle.CharSpacing;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.CharSpacing = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The inter-word spacing (points).")]
        public virtual double WordSpacing {
            get {
                double retval = mStyle.WordSpacing;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.WordSpacing = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The inter-line spacing (points).")]
        public virtual double LineSpacing {
            get {
                double retval = mStyle.LineSpacing;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.LineSpacing = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The inter-paragraph spacing (points).")]
        public virtual double ParaSpacing {
            get {
                double retval = mStyle.ParaSpacing;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.ParaSpacing = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The horizontal justification factor (0 to 1).")]
        public virtual double Justification {
            get {
                // This getter and its setter do no clamping, so any limit on the factor depends on
                // the handle.
                double retval = mStyle.Justification;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.Justification = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether to apply an underline.")]
        public virtual bool Underline {
            get {
                bool retval = mStyle.Underline;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.Underline = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether to apply a strikethrough.")]
        public virtual bool Strike {
            get {
                bool retval = mStyle.Strike;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.Strike = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether to apply a double strikethrough.")]
        public virtual bool Strike2 {
            get {
                bool retval = mStyle.Strike2;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.Strike2 = value;
				GC.KeepAlive(this);
            }
        }
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The width of outline to use.")]
        public virtual double Outline {
            get {
                double retval = mStyle.Outline;
				GC.KeepAlive(this);
                return retval;
            }
            set {
                mStyle.Outline = value;
				GC.KeepAlive(this);
            }
        }
	}
}
