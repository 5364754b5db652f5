/*
 * Handles the outer svg element. Reading takes the size, view box, aspect-ratio and viewport fill
 * attributes and fixes the document rectangle when none is set yet. It then parses the children
 * while this element's attribute level sits on the document's attribute stack. Drawing pushes that
 * level again, sizes the viewport from width and height or from the parent box, and paints any
 * viewport fill. The children are then drawn inside a clip and the view box transform, and each
 * step is undone in reverse order at the end.
 */
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.SVG.Attributes;
using Drawing2D=System.Drawing.Drawing2D;

namespace WebAlvetor.ABCpdf8.SVG.Elements {
		internal sealed class SVGRoot: Container {
			/// <summary>
			/// The level read for this element, kept so that style reparsing and drawing can push
			/// it again after parsing has popped it.
			/// </summary>
			private AttributesLevel mLevel;

		public SVGRoot(SVGElement parent) : base(parent, new Container.ReparsedStyles()) {
			Read();
		}
		public SVGRoot(SVGDoc parent) : base(parent, new Container.ReparsedStyles()) {
			Read();
		}

			LengthAttribute mWidth;
			public LengthAttribute Width { get { return mWidth; } }

			LengthAttribute mHeight;
			public LengthAttribute Height { get { return mHeight; } }

			XRect mViewBox;
			public XRect ViewBox { get { return mViewBox; } }

			PreserveAspectRatioAttribute mPreserveRatio = new PreserveAspectRatioAttribute();
			XRect mDocRect = new XRect();
			
			ColorAttribute mViewPortFill;
			/// <summary>
			/// -1 marks the opacity as unset; only values of 0 or more are applied.
			/// </summary>
			double mViewPortFillOpacity = -1;

		/// <summary>
		/// The view box is assigned on every path. A four-value viewBox is read as left, bottom,
		/// width and height. Anything else is replaced by a box at 0,0 sized from width and height,
		/// or 612 by 792 when these are absent; only a width gives a box that wide and 792 tall.
		/// </summary>
		private void ReadRootAttributes() {
			bool foundViewbox = false;
			string value = mReader.GetAttribute("viewBox");
			if (null != value) {
				LengthAttribute[] vbValue = SVGUtils.ReadLengthArray(value);
				mViewBox = new XRect();
				if (4 == vbValue.Length) {
					mViewBox.Left	= vbValue[0].ToPixels();
					mViewBox.Bottom	= vbValue[1].ToPixels();
					mViewBox.Width	= vbValue[2].ToPixels();
					mViewBox.Height	= vbValue[3].ToPixels();
					foundViewbox	= true;
				}
			}

			value = mReader.GetAttribute("preserveAspectRatio");
			if (null != value) {
				mPreserveRatio.ParseValue(value);
			}

			value = mReader.GetAttribute("width");
			if (null != value) {
				mWidth = LengthAttribute.Parse(value);
			}
			
			value = mReader.GetAttribute("height");
			if (null != value) {
				mHeight = LengthAttribute.Parse(value);
			}

			if (!foundViewbox) {
				mViewBox = new XRect();
				mViewBox.Left = mViewBox.Bottom = 0d;
				mViewBox.Width = (mWidth == null) ? 612 : mWidth.ToPixels();
				mViewBox.Height = (mHeight == null) ? 792 : mHeight.ToPixels();
			}

			value = mReader.GetAttribute("viewport-fill");
			if (null != value) {
				mViewPortFill = new ColorAttribute(this, null, value, "viewport-fill");
			}

			value = mReader.GetAttribute("viewport-fill-opacity");
			if (null != value) {
				mViewPortFillOpacity = SVGUtils.ReadOpacityValue(value);
			}
		}

		/// <summary>
		/// The level is pushed before the attributes and children are read and popped only after
		/// ParseContent, so children inherit the root's attributes. A missing width or height takes
		/// the default document rectangle's value.
		/// </summary>
		public override void Read() {
			mLevel = mDoc.Attributes.ReadLevel(mReader);

			ReadRootAttributes();
			if (null == mDoc.DocRect) {
				XRect docRect = new XRect();
				if (null == ViewBox) {
					docRect.Width = (null == Width) ? mDoc.SVGOptions.DefaultDocumentRect.Width : Width.ToPixels(mDoc.SVGOptions.DefaultDocumentRect.Width);
					docRect.Height = (null == Height) ? mDoc.SVGOptions.DefaultDocumentRect.Height : Height.ToPixels(mDoc.SVGOptions.DefaultDocumentRect.Height);
				} else {
					docRect.Width = (null == Width) ? mDoc.SVGOptions.DefaultDocumentRect.Width : Width.ToPixels(ViewBox.Width);
					docRect.Height = (null == Height) ? mDoc.SVGOptions.DefaultDocumentRect.Height : Height.ToPixels(ViewBox.Height);
				}
				mDoc.DocRect = docRect;
			}

			mDoc.ParseContent("svg", this, mElements);
			mDoc.Attributes.ReleaseLevel();
		}
		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles) {
			if (mLevel != null) inherited.AddLevel(mLevel);

			// parse attributes
			ReparseStyleInternal(inherited, oldStyles, false);

			if (mLevel != null) inherited.ReleaseLevel();
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles) {
			UndoReparseStyle(oldStyles, false);
		}

		/// <summary>
		/// Pushes the level, then reparses styles, and at the end undoes both in reverse order. A
		/// missing width or height is taken from the parent box and stored in the field, so later
		/// calls reuse it.
		/// </summary>
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes) {
			// add level
			if (attributes != null && mLevel != null) attributes.AddLevel(mLevel);
			// reparse styles
			SVGElement.ReparsedStyles old	= attributes == null ? null : ReparseStyle(attributes);

			// sort out bbox
			if (mWidth == null) mWidth = new LengthAttribute(p.BBox.Width);
			if (mHeight == null) mHeight = new LengthAttribute(p.BBox.Height);

			SVGParams sp = new SVGParams();
			if (null == mViewBox) {
				sp.BBox.Width	= mWidth.ToPixels(p.BBox.Width);
				sp.BBox.Height	= mHeight.ToPixels(p.BBox.Height);
			} else {
				sp.BBox.Width	= mWidth.ToPixels(mViewBox.Width);
				sp.BBox.Height	= mHeight.ToPixels(mViewBox.Height);
			}

			// The fill sits in its own saved state so that its colour and alpha do not carry over
			// to the children.
			if (null != mViewPortFill) {
				content.SaveState();
				content.SetRGBNonStrokeColor(mViewPortFill.Red, mViewPortFill.Green, mViewPortFill.Blue);
				if (mViewPortFillOpacity >= 0) content.SetNonStrokeAlpha(mViewPortFillOpacity);
				content.Rect(0, 0, sp.BBox.Width, sp.BBox.Height);
				content.Fill();
				content.RestoreState();
			}

			bool setBasics = false;
			for (int i = 0; i < mElements.Count; i++) {
				// get a reference to the child element
				SVGElement	childElement = mElements[i];
				
				// check if this element is invisible, and should be ignored in
				// the layout
				if (!(childElement is Graphics) || childElement.Visible || mDoc.SVGOptions.DrawInvisible) {
					// perform basic setup
					if (!setBasics) {
						setBasics = true;
						// The clip and transform are restored after the last child, so they do
						// not reach the siblings that follow this element.
						content.SaveState();
						// clip
						content.Rect(0, 0, sp.BBox.Width, sp.BBox.Height);
						content.Clip();
						// scaling for fit
						if (null != mViewBox) {
							// The preserveAspectRatio setting gives the matrix that maps the view
							// box into the viewport size.
							Drawing2D.Matrix m = mPreserveRatio.GetTransform(sp.BBox, mViewBox);
							content.Transform(m);
						}
						// check for root
						if (null == mParent) content.SetMiterLimit(4);
					}
					// draw element
					childElement.ToPDF(content, sp, attributes);
				}
			}
			if (setBasics) content.RestoreState();

			// restore old styles
			if (old != null) UndoReparseStyle(old);
			// remove level
			if (attributes != null && mLevel != null) attributes.ReleaseLevel();
		}
		}
}
