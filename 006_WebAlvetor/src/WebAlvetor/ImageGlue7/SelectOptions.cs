/*
 * Holds the settings for an alpha selection on a raster image and applies them through the
 * internal Select method. Constructors set the selection type plus either a match color or a
 * sample location, with an optional tolerance. Rendering mode and pin color are set through
 * properties. Select checks the image and fills in a sampled color when only a location was given.
 * It then passes the selection type, color, tolerance, encoded rendering mode and pin color to the
 * image's ApplyOperation in a single call.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7{
	/// <summary>
	/// Canvas color selection class.
	/// </summary>
	[Category("Component")]
	[Description("Canvas color selection class.")]
	public sealed class SelectOptions{

		/// <summary>
		/// The alpha selection type.
		/// </summary>
		[Category("Settings")]
		[Description("The alpha selection type.")]
		public enum SelectionType{
			/// <summary>
			/// Select casts this enum to ManagedImage.ImageOperation by numeric value, so the order
			/// of these members decides which operation runs; reordering or inserting members
			/// changes that mapping.
			/// </summary>
			None,
			All,
			Color,
			NotColor
		}

		/// <summary>
		/// The rendering mode.
		/// </summary>
		[Category("Settings")]
		[Description("The rendering mode.")]
		public enum RenderingModeType {
			/// <summary>
			/// Every member except Copy is passed to the image operation as its lowercased name, so
			/// renaming a member changes the string sent; for example Subpin becomes "subpin".
			/// </summary>
			Copy,
			Addover,
			Addmax,
			Addmin,
			Addpin,
			Subover,
			Submin,
			Subpin
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColor mColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XPoint mLocation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SelectionType mSelection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RenderingModeType mRenderingMode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mTolerance = 10F;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColor mPinColor;

		/// <summary>
		/// XSelect constructor
		/// </summary>
		[Category("Operation")]
		[Description("XSelect constructor")]		
		public SelectOptions(SelectionType inType){
			Selection = inType;
		}

		/// <summary>
		/// XSelect constructor
		/// </summary>
		[Category("Operation")]
		[Description("XSelect constructor")]		
		public SelectOptions(SelectionType inType,XColor inColor){
			Selection = inType;
			// The color is copied into a new XColor with its own PdfColor, so later changes to the
			// caller's instance do not alter this selection.
			Color = new XColor(inColor);
		}
		/// <summary>
		/// XSelect constructor
		/// </summary>
		[Category("Operation")]
		[Description("XSelect constructor")]		
		public SelectOptions(SelectionType inType,XPoint inLocation){
			Selection = inType;
			Location = new XPoint(inLocation);
		}
		/// <summary>
		/// XSelect constructor
		/// </summary>
		[Category("Operation")]
		[Description("XSelect constructor")]		
		public SelectOptions(SelectionType inType,XColor inColor,double inTolerance){
			Selection = inType;
			Color = new XColor(inColor);
			Tolerance = inTolerance;
		}
		/// <summary>
		/// XSelect constructor
		/// </summary>
		[Category("Operation")]
		[Description("XSelect constructor")]		
		public SelectOptions(SelectionType inType,XPoint inLocation,double inTolerance){
			Selection = inType;
			Location = new XPoint(inLocation);
			Tolerance = inTolerance;
		}

		/// <summary>
		/// The color location.
		/// </summary>
		[Category("Settings")]
		[Description("The color location.")]
		public XPoint Location{
			get {return mLocation;}
			set {mLocation = value;}
		}
			
		/// <summary>
		/// The selection matching color.
		/// </summary>
		[Category("Settings")]
		[Description("The selection matching color.")]
		public XColor Color{
			get {return mColor;}
			set {mColor = value;}
		}

		/// <summary>
		/// The color matching tolerance.
		/// </summary>
		[Category("Settings")]
		[Description("The color matching tolerance.")]
		public double Tolerance{
			get {return mTolerance;}
			set {mTolerance = value;}
		}

		/// <summary>
		/// The selection type.
		/// </summary>
		[Category("Settings")]
		[Description("The selection type.")]
		public SelectionType Selection{
			get {return mSelection;}
			set {mSelection = value;}
		}

		/// <summary>
		/// The rendering mode.
		/// </summary>
		[Category("Settings")]
		[Description("The rendering mode.")]
		public RenderingModeType RenderingMode{
			get {return mRenderingMode;}
			set {mRenderingMode = value;}
		}

		/// <summary>
		/// The rendering mode color.
		/// </summary>
		[Category("Settings")]
		[Description("The rendering mode color.")]
		public XColor PinColor{
			get {return mPinColor;}
			set {mPinColor = value;}
		}
		
		/// <summary>
		/// The image must be non-null and raster, or an IGException is thrown before any state is
		/// changed.
		/// </summary>
		internal void Select(XImage inImage){
			if(inImage == null){
				throw IGException.Create(ManifestStrings.ResolveString(-42396581));
			}
			if(!inImage.IsRaster){
				throw IGException.Create(ManifestStrings.ResolveString(-42341122));
			}
			// When only a location was given, the pixel color there is sampled and stored in
			// Color; because it is stored, a later call reuses this color instead of sampling the
			// new image.
			if(Location != null && Color == null){
				Color = new XColor(inImage.GetColor(Location));
			}
			// A null Color or PinColor is passed on as null rather than dereferenced.
			inImage.RealImage.ApplyOperation((ManagedImage.ImageOperation)Selection,Color == null ? null : Color.RealColor,Tolerance,EncodedRenderingMode,PinColor == null ? null : PinColor.RealColor);
		}				

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string EncodedRenderingMode{
			get {
				// Copy maps to null, which is how the default mode reaches ApplyOperation; other
				// modes are lowercased with the invariant culture so the text does not depend on
				// the current locale.
				if(RenderingMode == RenderingModeType.Copy){	
					return null;
				}
				return RenderingMode.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
}
