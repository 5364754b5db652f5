/*
 * Reads an SVG gradient's gradientUnits, gradientTransform and child stop elements, and turns them
 * into a coordinate matrix and a normalized stop list for derived gradient kinds to paint with.
 * Read collects the stops and the gradient's attribute level. ReparseStyleInternal re-resolves
 * units, transform and stop styles, and UndoReparseStyle restores them. SetTransform first merges
 * in the gradient named by mParentGradientId, then builds the matrix. ToPDF draws nothing itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Xml;
using WebAlvetor.ABCpdf8.SVG.Attributes;
using WebAlvetor.ABCpdf8.SVG.Exceptions;

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
	abstract class Gradient : SVGElement
	{
		public class ReparsedStyles : SVGElement.ReparsedStyles
		{
			/// <summary>
			/// Zero means the attribute was absent, which lets MergeWithParent inherit the parent's
			/// value.
			/// </summary>
			public int BBoxUnits = 0; // 1 = objectBoundingBox, 2 = userSpaceOnUse
			public TransformAttribute GradientTransformAttr;
			/// <summary>
			/// Stop styles saved by the first reparse, indexed like mStops, so UndoReparseStyle can
			/// restore each stop.
			/// </summary>
			public SVGElement.ReparsedStyles[] StopsStyles = null;

			public override SVGElement.ReparsedStyles Create()
			{
				return new ReparsedStyles();
			}
		}

		protected AttributesLevel mLevel = null;
		protected string mParentGradientId;
		protected bool mLoaded = false;
		private bool mMerging = false;

		protected System.Drawing.Drawing2D.Matrix mGradientMatrix;
		protected XRect mGradientBBox;

		public System.Drawing.Drawing2D.Matrix TransformMatrix
		{
			get { return mGradientMatrix; }
		}

		public XRect TargetBBox
		{
			get { return mGradientBBox; }
		}

		/// <summary>
		/// True for both 0 and 1, so an unset value behaves as objectBoundingBox.
		/// </summary>
		public bool UseBBoxUnits
		{
			get { return ((ReparsedStyles)mRpStyles).BBoxUnits != 2; }
		}

		internal List<GradientStop> mStops = new List<GradientStop>();

		#region Public Methods
		public Gradient(SVGElement parent, ReparsedStyles styles)
			: base(parent, styles)
		{
		}

		/// <summary>
		/// Returns the text after the first '#', e.g. "#base" gives "base", and only when both
		/// xlink:href and id exist; with no '#' the whole href is returned.
		/// </summary>
		public static string GetParentId(XmlReader reader, SVGDoc doc)
		{
			string href = reader.GetAttribute("xlink:href");
			string id = reader.GetAttribute("id");

			if (href != null && id != null)
			{
				int pos = href.IndexOf("#", System.StringComparison.Ordinal);
				return href.Substring(pos + 1);
			}

			return null;
		}

		public override void Read()
		{
			string tag = mReader.LocalName;
			base.Read();

			ReparsedStyles styles = (ReparsedStyles)mRpStyles;
			string attrValue = GetAttribute("gradientUnits", InheritableAttributes.GradientUnits);
			styles.BBoxUnits = (attrValue == "objectBoundingBox") ? 1 : ((attrValue == "userSpaceOnUse") ? 2 : 0); // default to objectBoundingBox
			attrValue = GetAttribute("gradientTransform", InheritableAttributes.GradientTransform);
			if (attrValue != null)
				styles.GradientTransformAttr = new TransformAttribute(attrValue);

			// An empty element has no stops, and no attribute level is pushed, so mLevel stays
			// null.
			if (mReader.IsEmptyElement)
				return;

			// Puts the reader back on the element before its attribute level is pushed; that level
			// must be released after the loop below.
			mReader.MoveToElement();
			mReader.MoveToContent();
			// Attributes
			mLevel = mDoc.Attributes.ReadLevel(mReader);

			// Reads until the end tag with this element's local name; each stop start tag adds one
			// GradientStop.
			while (mReader.Read() && !(mReader.LocalName == tag && mReader.NodeType == XmlNodeType.EndElement))
			{
				if (mReader.LocalName == "stop" && mReader.NodeType == XmlNodeType.Element)
				{
					mStops.Add(new GradientStop(mDoc));
				}
			}
			mDoc.Attributes.ReleaseLevel();
		}
		#endregion

		#region Styles

		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			base.ReparseStyleInternal(inherited, oldStyles);
			ReparsedStyles styles = (ReparsedStyles)mRpStyles;
			ReparsedStyles oldGradientStyles = (ReparsedStyles)oldStyles;
			string attrValue;

			// If the attribute is not found again, the value from the previous styles is kept.
			if (!inherited.RefindAttribute("gradientUnits", InheritableAttributes.GradientUnits, out attrValue))
				styles.BBoxUnits = oldGradientStyles.BBoxUnits;
			else
				styles.BBoxUnits = (attrValue == "objectBoundingBox") ? 1 : ((attrValue == "userSpaceOnUse") ? 2 : 0); // default to objectBoundingBox

			if (!inherited.RefindAttribute("gradientTransform", InheritableAttributes.GradientTransform, out attrValue))
				styles.GradientTransformAttr = oldGradientStyles.GradientTransformAttr;
			else
				styles.GradientTransformAttr = (attrValue == null) ? null : new TransformAttribute(attrValue);

			// Stops are reparsed with the gradient's own attribute level pushed, and it is popped
			// again afterwards.
			if (mLevel != null)
				inherited.AddLevel(mLevel);
			// The first reparse against these old styles records each stop's previous styles for
			// undo; later reparses only refresh the stops.
			if (oldGradientStyles.StopsStyles == null) {
				oldGradientStyles.StopsStyles = new SVGElement.ReparsedStyles[mStops.Count];
				for (int i = 0; i < mStops.Count; ++i)
					oldGradientStyles.StopsStyles[i] = mStops[i].ReparseStyle(inherited.Attributes);
			} else
				for (int i = 0; i < mStops.Count; ++i)
					mStops[i].ReparseStyle(inherited.Attributes);
			if (mLevel != null)
				inherited.ReleaseLevel();
		}

		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
		{
			// The same object means nothing was reparsed, so there is nothing to undo.
			if (oldStyles == mRpStyles)
				return;

			base.UndoReparseStyle(oldStyles);
			ReparsedStyles oldGradientStyles = (ReparsedStyles)oldStyles;

			if (oldGradientStyles.StopsStyles != null) {
				// Stops beyond the saved array's length are left unchanged.
				for (int i = 0; i < mStops.Count; ++i)
					if (i < oldGradientStyles.StopsStyles.Length)
						mStops[i].UndoReparseStyle(oldGradientStyles.StopsStyles[i]);
			}
		}

		#endregion

		public virtual List<GradientStop> GetUpdatedStops()
		{
			List<GradientStop> newStops = new List<GradientStop>();
			// Stops at or below the current start are folded into it, and the ends are padded to 0
			// and 1; offsets 0.2, 0.5 become 0 (copy of the first stop), 0.2, 0.5, 1.0 (copy of
			// the last).
			if (mStops.Count == 1) {
				// Single color fill
				newStops.Add(mStops[0]);
			} else if (mStops.Count > 1) {
				// normalize start and end
				GradientStop start = mStops[0];
				if (start.Offset != 0.0)
					start = start.ShallowCopy(0.0);
				bool addIncompleteStart = true;
				for (int i = 0; i < mStops.Count; ++i) {
					// A stop not past the start by 0.001 replaces it, moved to the start's offset,
					// so the last of several equal stops wins.
					if (mStops[i].Offset < start.Offset + 0.001) {
						start = (mStops[i].Offset == start.Offset) ? mStops[i] : mStops[i].ShallowCopy(start.Offset); // keep last variant if they are at same position
						addIncompleteStart = true;
					} else {
						if (addIncompleteStart)
							newStops.Add(start);

						start = mStops[i];
						// Offsets above 0.999 snap to 1.0 and end the walk.
						double end = (start.Offset > 0.999) ? 1.0 : start.Offset;
						newStops.Add((start.Offset != end) ? start.ShallowCopy(end) : start);

						addIncompleteStart = false;
						if (end >= 1.0)
							break;
					}
				}

				// The last colour is extended to offset 1.0.
				if (start.Offset < 1.0) {
					if (addIncompleteStart)
						newStops.Add(start);

					GradientStop end = start.ShallowCopy(1.0);
					newStops.Add(end);
				}
			}

			return newStops;
		}

		public virtual void SetTransform(System.Drawing.Drawing2D.Matrix matrix, XRect bbox)
		{
			MergeWithParent();
			mGradientBBox = (bbox == null) ? new XRect() : bbox;
			// Maps the unit square onto the box: with Left 10, Bottom 20, Width 100, Height 50,
			// the point (0.5, 0.5) becomes (60, 45).
			if (UseBBoxUnits)
				mGradientMatrix = new System.Drawing.Drawing2D.Matrix((float)mGradientBBox.Width, 0, 0, (float)mGradientBBox.Height, (float)mGradientBBox.Left, (float)mGradientBBox.Bottom);
			else
				mGradientMatrix = new System.Drawing.Drawing2D.Matrix();
			if (matrix != null)
				mGradientMatrix.Multiply(matrix, MatrixOrder.Append);
			mGradientMatrix.Multiply(mDoc.SVGMatrix, MatrixOrder.Append);

			ReparsedStyles styles = (ReparsedStyles)mRpStyles;
			// Prepending applies gradientTransform in gradient space, before the box mapping and
			// the caller and document matrices.
			if (styles.GradientTransformAttr != null)
				mGradientMatrix.Multiply(styles.GradientTransformAttr.Matrix, MatrixOrder.Prepend);
		}

		sealed public override void ToPDF(PDFContent content, SVGParams parameters, AttributesCollection attributes)
		{
		}

		#region Protected Methods
		protected double Distance(double x1, double y1, double x2, double y2)
		{
			return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
		}

		protected virtual Gradient MergeWithParent()
		{
			// Re-entry during a merge returns null, which stops reference cycles between
			// gradients.
			if (mMerging)
				return null;

			Gradient parent = null;
			SVGElement parent_obj;
			if (mParentGradientId != null && this.SVGDoc.ReferencedObjects.TryGetValue(mParentGradientId, out parent_obj))
				parent = parent_obj as Gradient;
			if (parent == null)
				return parent;

			mMerging = true;
			try {
				// The parent merges first, so values pass down a chain of several references.
				parent.MergeWithParent();
			} finally {
				mMerging = false;
			}
			ReparsedStyles styles = (ReparsedStyles)mRpStyles;
			ReparsedStyles parentStyles = (ReparsedStyles)parent.mRpStyles;

			if (styles.BBoxUnits == 0) {
				styles.BBoxUnits = parentStyles.BBoxUnits;
			}
			if (styles.GradientTransformAttr == null)
				styles.GradientTransformAttr = parentStyles.GradientTransformAttr;
			if (styles.StopsStyles == null)
				styles.StopsStyles = parentStyles.StopsStyles;
			// Stops are inherited only when this gradient has none of its own.
			if (mStops.Count <= 0)
				mStops.AddRange(parent.mStops);

			return parent;
		}
		#endregion
	}
}
