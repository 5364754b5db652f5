/*
 * Represents an SVG tspan. Reading collects its text runs and nested spans in document order,
 * under its own attribute level. Drawing writes each text run with this span's text style and
 * recurses into nested spans.
 */
using System;
using System.Xml;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ABCpdf8.SVG.Elements {

		internal sealed class TextSpan: BasicText {

			public sealed class ReparsedStyles: Graphics.ReparsedStyles {
				public Style Style;
				public TextStyle TextStyle;

				public override SVGElement.ReparsedStyles Create() { return new TextSpan.ReparsedStyles(); }
			}

			public Style Style {
				get { return ((ReparsedStyles)mRpStyles).Style; }
			}

			private AttributesLevel mLevel;

			private double mX;
			public double X {
				get { return mX; }
				set { mX = value; }
			}

			private double mY;
			public double Y {
				get { return mY; }
				set { mY = value; }
			}

			private System.Collections.Generic.List<object>	mTextContents	= new System.Collections.Generic.List<object>();

		public TextSpan(SVGDoc parent) : base(parent, new ReparsedStyles()) {
			mElementType = "tspan";
			Read();
		}
		/// <summary>
		/// The ascender is set after Read, so it is not yet available while the content is parsed.
		/// </summary>
		public TextSpan(SVGDoc parent, int ascender) : base(parent, new ReparsedStyles()) {
			mElementType = "tspan";
			Read();
			mAscender = ascender;
		}
		public override void Read() {
			base.Read();
			mLevel = mDoc.Attributes.ReadLevel(mReader);

			ReparsedStyles rp = (ReparsedStyles)mRpStyles;
			rp.Style = new Style(this);
			mReader.MoveToContent();
			bool isEmpty = mReader.IsEmptyElement;
			rp.TextStyle = new TextStyle(this);

			// Each nested span is read by its own constructor, which consumes its end tag, so the
			// first tspan end tag seen here belongs to this span. An empty element has no content
			// and skips the loop.
			while (!isEmpty && mReader.Read() && !(mReader.LocalName == "tspan" && mReader.NodeType == XmlNodeType.EndElement)) {
				if (mReader.NodeType == XmlNodeType.CDATA || mReader.NodeType == XmlNodeType.Text) {
					TextChunk chunk = new TextChunk(mReader.Value, rp.TextStyle);
					mTextContents.Add(chunk);
				} else if (mReader.LocalName == "tspan") {
					TextSpan child = new TextSpan(mDoc);
					mTextContents.Add(child);
				}
			}
			mDoc.Attributes.ReleaseLevel();
		}
		/// <summary>
		/// The level is pushed only around the rebuild of Style and TextStyle, so both see this
		/// span's attributes on top of the inherited ones.
		/// </summary>
		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles) {
			base.ReparseStyleInternal(inherited, oldStyles);

			ReparsedStyles rp	= (ReparsedStyles)mRpStyles;
			ReparsedStyles old	= (ReparsedStyles)oldStyles;

			if (mLevel != null) inherited.AddLevel(mLevel);

			rp.Style = new Style(inherited.Inherited);
			rp.Style.ReparseStyle(this, inherited, old.Style);

			rp.TextStyle = new TextStyle(inherited.Inherited);
			rp.TextStyle.ReparseStyle(this, inherited, old.TextStyle);

			if (mLevel != null) inherited.ReleaseLevel();
		}
		/// <summary>
		/// Styles are reparsed before the level is pushed, and cleanup runs in reverse order.
		/// </summary>
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes) {
			// reparse styles
			SVGElement.ReparsedStyles old	= attributes == null ? null : ReparseStyle(attributes);

			// add level
			if (attributes != null && mLevel != null) attributes.AddLevel(mLevel);
			ReparsedStyles rp = (ReparsedStyles)mRpStyles;


			// process elements
			for (int i = 0; i < mTextContents.Count; i++) {
				if (mTextContents[i] is TextChunk) {
					TextChunk chunk = (TextChunk)mTextContents[i];
					// Draw the chunk with this span's text style.
					TextStyle tmpStyle = chunk.TextStyle;
					chunk.TextStyle = rp.TextStyle;

					content.SaveState();
					FormatText(content, chunk);
					content.RestoreState();

					// Restore original child style
					chunk.TextStyle = tmpStyle;

				} else if (mTextContents[i] is TextSpan) {
					TextSpan child = (TextSpan)mTextContents[i];
					// apply style
					content.SaveState();
					// The child's fill is set inside a saved state so it does not reach later
					// siblings; the child's bounds then widen this span's bounds.
					child.Style.SetFillStyle(content);
					// draw content
					child.ToPDF(content, p, attributes);
					// restore state
					content.RestoreState();
					// update bounding box
					if (child.BBox != null) AdjustBBox(child.BBox.String);
				}
			}

			// remove level
			if (attributes != null && mLevel != null) attributes.ReleaseLevel();
			// restore old styles
			if (old != null) UndoReparseStyle(old);
		}
		}
}
