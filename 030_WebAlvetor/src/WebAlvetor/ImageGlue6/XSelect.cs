/*
 * Holds the settings for one pixel selection and applies them to a canvas. The settings are a
 * selection kind, a key color or a sample point, a tolerance that defaults to 10, a rendering mode
 * string and a pin color. They come either from the typed constructors or from a parameter string
 * read by ProcessParams. Select renders the canvas to its internal bitmap and takes the key color
 * from the sample point when only a point was given. It then runs the current image's Select and
 * calls ReplaceWithBitmap.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue6 {
	internal sealed class XSelect {
		private XColor mColor;
		private double mTolerance = 10;
		private IGPoint mLocation;
		private SelectType mSelection;
		private string mRenderingMode;
		private XColor mPinColor;
		public XSelect(SelectType inType) {
			Selection = inType;
		}
		public XSelect(SelectType inType, Color inColor) {
			Selection = inType;
			Color = new XColor(inColor);
		}
		public XSelect(SelectType inType, IGPoint inLocation) {
			Selection = inType;
			Location = new IGPoint(inLocation);
		}
		internal XSelect(string inType) {
			// Enum.Parse ignores case here, so "notcolor" yields NotColor; an unknown name throws.
			Selection = (SelectType)Enum.Parse(typeof(SelectType), inType, true);
		}
		internal XSelect(string inType, string inParams) {
			Selection = (SelectType)Enum.Parse(typeof(SelectType), inType, true);
			ProcessParams(inParams);
		}
		public IGPoint Location {
			get {
				return mLocation;
			}
			set {
				mLocation = value;
			}
		}
		public XColor Color {
			get {
				return mColor;
			}
			set {
				mColor = value;
			}
		}
		public double Tolerance {
			get {
				return mTolerance;
			}
			set {
				mTolerance = value;
			}
		}
		public SelectType Selection {
			get {
				return mSelection;
			}
			set {
				mSelection = value;
			}
		}
		public string RenderingMode {
			get {
				return mRenderingMode;
			}
			set {
				mRenderingMode = value;
			}
		}
		public XColor PinColor {
			get {
				return mPinColor;
			}
			set {
				mPinColor = value;
			}
		}
		internal static string[] GetParams() {
			// The parameter names that ProcessParams recognises.
			string[] s = new string[] {"keycolor", "keylocation", "tolerance", "mode", "modecolor"};
			return s;
		}
		internal void ProcessParams(string inParams) {
			foreach (Match x in TextConv.ToMatches(inParams)) {
				string[] pair = TextConv.ToValues(x);
				// Matches that yield no pair are skipped silently.
				if (pair != null) {
					if (Utils.IsSame(pair[0], "KeyColor")) {
						Color = XColor.ToColor(pair[1]);
					} else if (Utils.IsSame(pair[0], "KeyLocation")) {
						Location = IGPoint.ToPoint(pair[1]);
					} else if (Utils.IsSame(pair[0], "Tolerance")) {
						// Invariant culture, so "2.5" parses the same under any locale.
						Tolerance = double.Parse(pair[1],System.Globalization.NumberFormatInfo.InvariantInfo);
					} else if (Utils.IsSame(pair[0], "Mode")) {
						RenderingMode = pair[1];
					} else if (Utils.IsSame(pair[0], "ModeColor")) {
						PinColor = XColor.ToColor(pair[1]);
					} else {
						// Any other key stops parsing, but keys handled earlier stay set.
						throw IGException.Create(string.Format("Invalid Select parameter: {0}", pair[0]));
					}
				}
			}
		}
		internal void Select(Canvas inCanvas) {
			inCanvas.RenderToInternalBitmap();
			// An explicit key color wins over a location, and the sampled color is stored, so
			// later calls reuse it.
			if ((Location != null) && (Color == null)) {
				Color = new XColor(inCanvas.GetColor(Location.Point));
			}
			// The cast goes by underlying value, so SelectType's member order must match
			// XImage.SelectType.
			inCanvas.CurrentImage.Select((XImage.SelectType)Selection, Color == null ? null : Color.RealColor, Tolerance, RenderingMode, PinColor == null ? null : PinColor.RealColor);
			inCanvas.ReplaceWithBitmap();
		}
		public enum SelectType {
			None,
			All,
			Color,
			NotColor
		}
	}
}
