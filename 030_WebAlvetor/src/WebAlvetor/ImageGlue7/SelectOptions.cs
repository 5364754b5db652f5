/*
 * Two settings types for images live here. PhotoshopRecord holds one image resource block as an
 * ID, a name and a byte array, set through an internal constructor or public setters with no
 * checks. SelectOptions collects the settings for a pixel selection: the selection type, an
 * optional color or location to match, a tolerance, a rendering mode and a pin color. Its internal
 * Select method checks the image and fills in Color from Location when only a location was given.
 * It then hands every setting to the image's RealImage.Select, turning the rendering mode into a
 * lowercase string, or null for Copy.
 */
namespace WebAlvetor.ImageGlue7 {

	/// <summary>IRB resource class.</summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An individual Image Resource Block.")]
	[System.Diagnostics.DebuggerDisplay("ID = {ID} {(Name == null) || (Name.Length == 0) ? \"\" : \"\\\"\" + Name + \"\\\"\",nq}")]
	public sealed class PhotoshopRecord {

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal short mID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal string mName;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal byte[] mData;

		/// <summary>
		/// Stores the arguments exactly as passed, so the array reference is kept rather than
		/// copied, and null name or data is accepted.
		/// </summary>
		internal PhotoshopRecord(short id, string name, byte[] data) {
			mID = id;
			mName = name;
			mData = data;
		}

		/// <summary>Gets or sets the IRB resource ID.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The IRB resource ID.")]
		public short ID {
			get {
				return mID;
			}
			set {
				mID = value;
			}
		}

		/// <summary>Gets or sets the IRB resource name.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The IRB resource name.")]
		public string Name {
			get {
				return mName;
			}
			set {
				mName = value;
			}
		}

		/// <summary>Gets or sets the IRB resource data.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The IRB resource data.")]
		public byte[] Data {
			get {
				return mData;
			}
			// Holds the caller's array itself, so later writes to that array show up in Data.
			set {
				mData = value;
			}
		}

	}

	/// <summary>Canvas color selection class</summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Canvas color selection class.")]
	public sealed class SelectOptions {

		/// <summary>
		/// Constructors that take no tolerance leave this default of 10 in place.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		double mTolerance = 10;

		/// <summary>
		/// Color and Location stay null unless a constructor or setter fills them; Select sends a
		/// null color on as null.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColor mColor;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XPoint mLocation;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		SelectionType mSelection;

		/// <summary>
		/// Starts as Copy, the first enum value, so EncodedRenderingMode yields null until
		/// RenderingMode is set.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		RenderingModeType mRenderingMode;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColor mPinColor;

		/// <summary>XSelect constructor.</summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("XSelect constructor")]
		public SelectOptions(SelectionType inType) {
			Selection = inType;
		}

		/// <summary>XSelect constructor.</summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("XSelect constructor")]
		public SelectOptions(SelectionType inType, XColor inColor) {
			Selection = inType;
			// The constructors wrap the argument in a new XColor, while the Color setter stores
			// whatever object it is given.
			Color = new XColor(inColor);
		}

		/// <summary>XSelect constructor.</summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("XSelect constructor")]
		public SelectOptions(SelectionType inType, XPoint inLocation) {
			Selection = inType;
			Location = new XPoint(inLocation);
		}

		/// <summary>XSelect constructor.</summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("XSelect constructor")]
		public SelectOptions(SelectionType inType, XColor inColor, double inTolerance) {
			Selection = inType;
			Color = new XColor(inColor);
			Tolerance = inTolerance;
		}

		/// <summary>XSelect constructor.</summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("XSelect constructor")]
		public SelectOptions(SelectionType inType, XPoint inLocation, double inTolerance) {
			Selection = inType;
			Location = new XPoint(inLocation);
			Tolerance = inTolerance;
		}

		/// <summary>Gets or sets the location.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The color location.")]
		public XPoint Location {
			get {
				return mLocation;
			}
			set {
				mLocation = value;
			}
		}

		/// <summary>Gets or sets the color to select.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The selection matching color.")]
		public XColor Color {
			get {
				return mColor;
			}
			set {
				mColor = value;
			}
		}

		/// <summary>Gets or sets the color tolerance.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The color matching tolerance.")]
		public double Tolerance {
			get {
				return mTolerance;
			}
			set {
				mTolerance = value;
			}
		}

		/// <summary>Gets or sets the selection.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The selection type.")]
		public SelectionType Selection {
			get {
				return mSelection;
			}
			set {
				mSelection = value;
			}
		}

		/// <summary>Gets or sets the rendering mode.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rendering mode.")]
		public RenderingModeType RenderingMode {
			get {
				return mRenderingMode;
			}
			set {
				mRenderingMode = value;
			}
		}

		/// <summary>Gets or sets the rendering mode color.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rendering mode color.")]
		public XColor PinColor {
			get {
				return mPinColor;
			}
			set {
				mPinColor = value;
			}
		}

		internal void Select(XImage inImage) {
			if (inImage == null) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.GetString(1402492711));
			}
			// A non-raster image is rejected before Location is read, so GetColor is only reached
			// for raster images.
			if (!inImage.IsRaster) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.GetString(1402494170));
			}
			// Color is read from the image only when a location exists and no color does. The
			// value is then written back to Color, so a second Select on another image reuses the
			// first color instead of reading that image at Location.
			if ((Location != null) && (Color == null)) {
				Color = new XColor(inImage.GetColor(Location));
			}
			// The cast relies on SelectionType matching ImageSelectionMode by number (None 0, All
			// 1, Color 2, NotColor 3), so reordering the enum changes which mode is requested;
			// PinColor, like Color, is passed as null when unset.
			inImage.RealImage.Select((ImageSelectionMode)Selection, (Color == null) ? null : Color.RealColor, Tolerance, EncodedRenderingMode, (PinColor == null) ? null : PinColor.RealColor);
		}

		/// <summary>Rendering mode type.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rendering mode.")]
		public enum RenderingModeType {

			/// <summary>Copy rendering</summary>
			Copy,

			/// <summary>Add over rendering</summary>
			Addover,

			/// <summary>Add max rendering</summary>
			Addmax,

			/// <summary>Add min rendering</summary>
			Addmin,

			/// <summary>Add pin rendering</summary>
			Addpin,

			/// <summary>Subtract over rendering</summary>
			Subover,

			/// <summary>Subtract min rendering</summary>
			Submin,

			/// <summary>Subtract pin rendering</summary>
			Subpin

		}

		/// <summary>
		/// Builds the mode string from the enum member name: Addmax gives "addmax" and Subpin gives
		/// "subpin", while Copy gives null. Renaming a member therefore changes the string sent to
		/// RealImage.Select.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string EncodedRenderingMode {
			get {
				if (RenderingMode == RenderingModeType.Copy) {
					return null;
				}
				return RenderingMode.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>Alpha selection mode.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The alpha selection type.")]
		public enum SelectionType {

			/// <summary>No selection.</summary>
			None,

			/// <summary>All of the pixels</summary>
			All,

			/// <summary>Pixels that match a specified color.</summary>
			Color,

			/// <summary>Pixels that do not match a specified color.</summary>
			NotColor

		}

	}

}
