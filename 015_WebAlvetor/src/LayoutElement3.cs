/*
 * An Element backed by a dictionary atom, holding two FormField children and next/previous
 * LayoutElement3 links. Caption and Rotation read and write keyed values through alhb/alhc and
 * alhf/alhg. LookupAttribute recognizes the same six names that WriteXml emits in order. Reset
 * clears the cached child and sibling fields.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

internal sealed partial class LayoutElement3 : Element {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormField firstChild;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormField secondChild;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected LayoutElement3 nextSibling;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected LayoutElement3 previousSibling;

		public LayoutElement3 () {}

		/// <summary>
		/// Throws ArgumentException when base validation fails or algo() is not an AtomDictionary.
		/// </summary>
		public LayoutElement3 (Atom atom, ParseContext context) : this () {
			if (!IsValidFor (atom, context)) {
				throw new ArgumentException (StringTable.adwg (1990498551));
			}
		}

		public LayoutElement3 (ParseContext context) : this () {
			if (!IsValidFor (context)) {
				throw new ArgumentException (StringTable.adwg (1990500139));
			}
		}

		/// <summary>
		/// Set calls algc(true), Clear calls algc(false), and None calls neither. This happens
		/// before copying state from source.algm().
		/// </summary>
		public LayoutElement3 (Element source, InitMode mode = InitMode.None) : this () {
			if (mode == InitMode.Set) {
				algc (true);
			}
			if (mode == InitMode.Clear) {
				algc (false);
			}
			__ne206b58d82add01ce440cdd3 (source.algm ());
		}

		public override bool IsValidFor (Atom atom, ParseContext context) {
			return base.IsValidFor (atom, context) && algo () is AtomDictionary;
		}

		/// <summary>
		/// A non-None base result wins. Otherwise any of the six listed names maps to Attribute,
		/// and other names fall through returning None.
		/// </summary>
		public override ElementFlags LookupAttribute (string name) {
			ElementFlags flags = base.LookupAttribute (name);
			if (flags != ElementFlags.None) {
				return flags;
			}
			if (name == StringTable.adwg (1990524616)) {
				return ElementFlags.Attribute;
			} else if (name == StringTable.adwg (1990484689) || name == StringTable.adwg (1990477848) || name == StringTable.adwg (1990500214) || name == StringTable.adwg (1990488001) || name == StringTable.adwg (1990476715)) {
				return ElementFlags.Attribute;
			}
			return flags;
		}

		public override void WriteXml (ElementWriter writer) {
			try {
				// If the writer refuses this element, nothing is emitted. The finally block still
				// runs algk(null) and the writer's closing call.
				if (!writer.__n44b977c5a62e178b77d1971d (this)) {
					return;
				}
				base.WriteXml (writer);
				algk (writer);
				writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990524616));
				string caption = Caption ();
				// The caption is written only when it is non-null and differs from one specific
				// string-table value.
				if (caption != StringTable.adwg (1990482815) && caption != null) {
					writer.__nb37deacc37298ade0c624e89 (caption);
				}
				writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990484689));
				FormField first = adte ();
				if (first != null) {
					first.Write (writer);
				}
				writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990477848));
				FormField second = adtg ();
				if (second != null) {
					second.Write (writer);
				}
				writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990500214));
				// Sibling links are written by recursing into their own WriteXml.
				LayoutElement3 next = adti ();
				if (next != null) {
					next.WriteXml (writer);
				}
				writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990488001));
				LayoutElement3 previous = adtk ();
				if (previous != null) {
					previous.WriteXml (writer);
				}
				writer.__n44b977c5a62e178b77d1971d (StringTable.adwg (1990476715));
				Rotation ();
			} catch (System.Exception ex) {
				writer.__n5af374e949600c2c55db5594 (this, ex);
			} finally {
				// Undoes the algk(writer) call made at the start of the write.
				algk (null);
				writer.__nc727bfa483894b81e42e2a03 (this);
			}
		}

		public string Caption () {
			return (string) alhb (StringTable.adwg (1990524616));
		}

		public void Caption (string value) {
			alhc (StringTable.adwg (1990524616), value);
		}

		public double? Rotation () {
			return (double?) alhf (StringTable.adwg (1990476715));
		}

		public void Rotation (double? value) {
			alhg (StringTable.adwg (1990476715), value);
		}

		/// <summary>
		/// Clears the base state first, then the four cached references.
		/// </summary>
		public override void Reset () {
			base.Reset ();
			firstChild = null;
			secondChild = null;
			nextSibling = null;
			previousSibling = null;
		}

		private static class ElementDefaults {
			public static Element.ElementDefault Value;
		}
}
