/*
 * Holds the SWF display-list placement tags (PlaceObject, PlaceObject2, PlaceObject3), the
 * bit-flag structs that go with them, a set of stack-machine actions, a radial gradient fill style
 * with its morph form, and a pair of matrices blended by ratio. Copying a placement tag runs up a
 * chain of copy constructors: each level copies its own fields and passes the rest to its base.
 * The base clones MatrixD and ColorTransformD values and shares every other reference. Cloning
 * through ISwfDisplayTag goes through BaseClone to the concrete Clone. Actions run against a
 * SwfContext: a null result means success, and a non-null SwfData is handed back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The first-version placement tag adds no fields, so its EffectiveRatio stays the base value
	/// of 0.
	/// </summary>
	internal sealed class SwfPlaceObjectTag: SwfPlaceObjectBaseTag
	{
		#region  Constructors 

		public SwfPlaceObjectTag(){
			;
		}

		/// <summary>
		/// Copies only the fields declared on SwfPlaceObjectBaseTag, so it can be built from any
		/// placement tag version.
		/// </summary>
		public SwfPlaceObjectTag(SwfPlaceObjectBaseTag v)
 : base(v) {
			;
		}

		public SwfPlaceObjectTag(SwfPlaceObjectTag v)
 : base(v) {
			;
		}

		#endregion //Constructors

		#region  override SwfTagType TagType 

		public override SwfTagType TagType {
			get {
				return SwfTagType.PlaceObject;
			}
		}

		#endregion //override SwfTagType TagType

		#region  Methods 

		/// <summary>
		/// Lets ISwfDisplayTag.Clone, which calls BaseClone, return a tag of this sealed type.
		/// </summary>
		protected override SwfPlaceObjectBaseTag BaseClone() {
			return Clone();
		}

		public SwfPlaceObjectTag Clone() {
			return new SwfPlaceObjectTag(this);
		}

		#endregion //Methods
	} // SwfPlaceObjectTag

	/// <summary>
	/// Shared base for every placement tag version. It holds the depth, the character, and the
	/// transforms, and it implements bounds and hit testing by mapping coordinates through Matrix
	/// before calling the character.
	/// </summary>
	internal abstract class SwfPlaceObjectBaseTag: SwfControlTag, ISwfDisplayTag
	{
		#region  Static and Const Members 

		/// <summary>
		/// Has the same value as the literal 0 that the base EffectiveRatio returns.
		/// </summary>
		public const ushort DefaultRatio = 0;


		#endregion //StaticAndConstMembers

		#region  Data Members 

		public int Depth;
		/// <summary>
		/// Shared by reference between a tag and its copies; the copy constructor never clones it.
		/// </summary>
		public SwfVisualTag Character;
		/// <summary>
		/// Holds either a plain ISwfColorTransform or, once GetAlphaColorTransformD has run, a
		/// ColorTransformD. DynamicallyModified checks which of the two it holds.
		/// </summary>
		public ISwfColorTransform ColorTransform;
		/// <summary>
		/// Holds either a plain ISwfMatrix or, once GetMatrixD has run, a MatrixD. Null means no
		/// transform, and GetBounds and HitTest then pass coordinates through unchanged.
		/// </summary>
		public ISwfMatrix Matrix;
		public bool Dynamic;
		public bool StaticallySwapped;

		#endregion //DataMembers

		#region  Constructors 

		public SwfPlaceObjectBaseTag() {
			;
		}

		/// <summary>
		/// Only MatrixD and ColorTransformD values get Clone() called on them, because these are
		/// the forms GetMatrixD and GetAlphaColorTransformD hand out for editing. Any other
		/// transform object is shared by reference, and so is Character.
		/// </summary>
		public SwfPlaceObjectBaseTag(SwfPlaceObjectBaseTag v) {
			Depth = v.Depth;
			Character = v.Character;
			ColorTransformD h = v.ColorTransform as ColorTransformD;
			ColorTransform = h == null?v.ColorTransform: h.Clone();
			MatrixD k = v.Matrix as MatrixD;
			Matrix = k == null?v.Matrix: k.Clone();
			Dynamic = v.Dynamic;
			StaticallySwapped = v.StaticallySwapped;
		}

		#endregion //Constructors

		#region  abstract SwfPlaceObjectBaseTag BaseClone 
		/// <summary>
		/// Each concrete tag implements this by returning its own typed Clone, and
		/// ISwfDisplayTag.Clone forwards here.
		/// </summary>
		protected abstract SwfPlaceObjectBaseTag BaseClone();
		#endregion //abstract SwfPlaceObjectBaseTag BaseClone 

		#region  Properties 

		/// <summary>
		/// True only while neither transform has been turned into its D form and Dynamic is false.
		/// Calling GetMatrixD or GetAlphaColorTransformD once makes it false for good, because
		/// neither method ever puts a plain value back.
		/// </summary>
		public bool StaticallyModifiable {
			get {
				return !DynamicallyModified && !Dynamic;
			}
		}

		/// <summary>
		/// Decided purely by the runtime type of the stored transforms. A tag copied from one that
		/// was already converted therefore starts out modified.
		/// </summary>
		public bool DynamicallyModified {
			get {
				return Matrix is MatrixD || ColorTransform is ColorTransformD;
			}
		}

		#endregion //Properties

		#region  Methods 

		/// <summary>
		/// Converts the colour transform lazily. A stored AlphaColorTransformD is returned as is.
		/// Null becomes a new RgbaTransformD. Any other value, including a ColorTransformD that is
		/// not an AlphaColorTransformD, goes through ToAlphaColorTransformD. The result is stored
		/// back into the field, so later calls return the same instance and DynamicallyModified
		/// becomes true.
		/// </summary>
		public AlphaColorTransformD GetAlphaColorTransformD() {
			AlphaColorTransformD o = ColorTransform as AlphaColorTransformD;
			if (o != null) {
				return o;
			}
			o = ColorTransform == null?new RgbaTransformD(): ColorTransform.ToAlphaColorTransformD();
			ColorTransform = o;
			return o;
		}

		/// <summary>
		/// Works the same way for the matrix: a stored MatrixD is returned as is, null becomes a
		/// new MatrixD, and anything else is converted with ToMatrixD. The result is written back
		/// into Matrix, so later edits through it reach this tag.
		/// </summary>
		public MatrixD GetMatrixD() {
			MatrixD w = Matrix as MatrixD;
			if (w != null) {
				return w;
			}
			w = Matrix == null?new MatrixD(): Matrix.ToMatrixD();
			Matrix = w;
			return w;
		}

		#endregion //Methods

		#region  ISwfDisplayTag Members 
		#region  virtual ushort EffectiveRatio 
		/// <summary>
		/// PlaceObject has no ratio field, so it reports 0. SwfPlaceObject2BaseTag overrides this
		/// to return Ratio, and GetBounds and HitTest pass the value on to the character.
		/// </summary>
		public virtual ushort EffectiveRatio {
			get {
				return 0;
			}
		}
		#endregion //virtual ushort EffectiveRatio 
		#region  ISwfDisplayTag ISwfDisplayTag.Clone() 
		ISwfDisplayTag ISwfDisplayTag.Clone() {
			return BaseClone();
		}
		#endregion // ISwfDisplayTag Clone

		/// <summary>
		/// Returns null when no character is placed. If Matrix is null, the caller's matrix is
		/// passed on unchanged, and that may itself be null. If there is no caller matrix, the
		/// tag's matrix is used alone. Otherwise the two are combined into a new MatrixD, so the
		/// caller's object is not modified here.
		/// </summary>
		public RectD GetBounds(global::WebAlvetor.FlashEngine.Execution.SwfContext context, MatrixD matrix) {
			if (Character == null) {
				return null;
			}
			if (Matrix != null) {
				if (matrix == null) {
					matrix = Matrix.ToMatrixD();
				} else {
					matrix = new MatrixD(matrix, Matrix);
				}
			}
			return Character.GetBounds(context, EffectiveRatio, matrix);
		}
		/// <summary>
		/// Maps the point from parent space into character space with the inverse of Matrix before
		/// asking the character. A non-invertible matrix gives false straight away. A stored
		/// MatrixD is cloned before Invert() so that the tag's own matrix is not inverted in place.
		/// </summary>
		public bool HitTest(global::WebAlvetor.FlashEngine.Execution.SwfContext context, double x, double y) {
			if (Character == null) {
				return false;
			}
			if (Matrix != null) {
				if (!Matrix.IsInvertible) {
					return false;
				}
				MatrixD d = Matrix as MatrixD;
				d = d == null?Matrix.ToMatrixD(): d.Clone();
				d.Invert();
				d.TransformPoint(x, y, out x, out y);
			}
			return Character.HitTest(context, EffectiveRatio, x, y);
		}
		/// <summary>
		/// Works like the point test, but transforms the rectangle's bounds. The out arguments
		/// write the character-space bounds back into the caller's RectD fields, so the caller's
		/// rect is overwritten whenever Matrix is set.
		/// </summary>
		public bool HitTest(global::WebAlvetor.FlashEngine.Execution.SwfContext context, RectD rect) {
			if (Character == null) {
				return false;
			}
			if (Matrix != null) {
				if (!Matrix.IsInvertible) {
					return false;
				}
				MatrixD d = Matrix as MatrixD;
				d = d == null?Matrix.ToMatrixD(): d.Clone();
				d.Invert();
				d.GetRectBounds(rect, out rect.X, out rect.Y, out rect.Width, out rect.Height);
			}
			return Character.HitTest(context, EffectiveRatio, rect);
		}

		#endregion //ISwfDisplayTag Members
	} // SwfPlaceObjectBaseTag

	/// <summary>
	/// The PlaceObject2 tag. It differs from PlaceObject3 only in TagType and in having no
	/// PlaceObject3 fields.
	/// </summary>
	internal sealed class SwfPlaceObject2Tag: SwfPlaceObject2BaseTag
	{
		#region  Constructors 

		public SwfPlaceObject2Tag(){
			;
		}

		/// <summary>
		/// Built from a first-version tag, it keeps PlacementFlags empty, Ratio 0, Name null,
		/// ClipDepth 0 and ClipActions null.
		/// </summary>
		public SwfPlaceObject2Tag(SwfPlaceObjectBaseTag v)
 : base(v) {
			;
		}

		public SwfPlaceObject2Tag(SwfPlaceObject2BaseTag v)
 : base(v) {
			;
		}

		public SwfPlaceObject2Tag(SwfPlaceObject2Tag v)
 : base(v) {
			;
		}

		#endregion //Constructors

		#region  override SwfTagType TagType 

		public override SwfTagType TagType {
			get {
				return SwfTagType.PlaceObject2;
			}
		}

		#endregion //override SwfTagType TagType

		#region  Methods 

		public override SwfPlaceObject2BaseTag Clone() {
			return new SwfPlaceObject2Tag(this);
		}

		#endregion //Methods
	} // SwfPlaceObject2Tag

	/// <summary>
	/// Shared base for PlaceObject2 and PlaceObject3. It adds the flag set, the ratio, the name,
	/// the clip depth and the clip actions, and it makes EffectiveRatio return Ratio.
	/// </summary>
	internal abstract class SwfPlaceObject2BaseTag: SwfPlaceObjectBaseTag
	{
		#region  Data Members 

		public SwfPlaceObjectFlags PlacementFlags;
		/// <summary>
		/// Returned as EffectiveRatio, so it selects what GetBounds and HitTest ask of the
		/// character.
		/// </summary>
		public ushort Ratio;
		public string Name;
		public ushort ClipDepth;
		public SwfClipEventActions ClipActions;

		#endregion //DataMembers

		#region  Constructors 

		public SwfPlaceObject2BaseTag() {
			;
		}

		public SwfPlaceObject2BaseTag(SwfPlaceObjectBaseTag v)
 : base(v) {
			;
		}

		/// <summary>
		/// Name and ClipActions are copied as references, so a copy shares the same clip action
		/// object with its source.
		/// </summary>
		public SwfPlaceObject2BaseTag(SwfPlaceObject2BaseTag v)
 : base(v) {
			PlacementFlags = v.PlacementFlags;
			Ratio = v.Ratio;
			Name = v.Name;
			ClipDepth = v.ClipDepth;
			ClipActions = v.ClipActions;
		}

		#endregion //Constructors

		#region  abstract SwfPlaceObject2BaseTag Clone 
		/// <summary>
		/// Gives PlaceObject2 and PlaceObject3 a common typed Clone, and BaseClone below forwards
		/// to it.
		/// </summary>
		public abstract SwfPlaceObject2BaseTag Clone();
		#endregion //abstract SwfPlaceObject2BaseTag Clone 

		#region  Properties 
		#region  override ushort EffectiveRatio 
		public override ushort EffectiveRatio {
			get {
				return Ratio;
			}
		}
		#endregion //override ushort EffectiveRatio 

		#endregion //Properties

		#region  Methods 

		protected override SwfPlaceObjectBaseTag BaseClone() {
			return Clone();
		}

		#endregion //Methods
	} // SwfPlaceObject2BaseTag

	/// <summary>
	/// The PlaceObject3 tag. It adds a class name, filters, a blend mode and a cache-as-bitmap byte
	/// on top of the PlaceObject2 fields.
	/// </summary>
	internal sealed class SwfPlaceObject3Tag: SwfPlaceObject2BaseTag
	{
		#region  Data Members 

		public string ClassName;
		/// <summary>
		/// The copy constructor copies the array reference, not its elements, so copies share one
		/// array.
		/// </summary>
		public ISwfFilter[] Filters;
		public SwfBlendMode BlendMode;
		public byte CacheAsBitmap;

		#endregion //DataMembers

		#region  Constructors 

		public SwfPlaceObject3Tag() {
			;
		}

		public SwfPlaceObject3Tag(SwfPlaceObjectBaseTag v)
 : base(v) {
			;
		}

		/// <summary>
		/// When built from a PlaceObject2 tag, ClassName and Filters stay null, and BlendMode and
		/// CacheAsBitmap keep their default values.
		/// </summary>
		public SwfPlaceObject3Tag(SwfPlaceObject2BaseTag v)
 : base(v) {
			;
		}

		public SwfPlaceObject3Tag(SwfPlaceObject3Tag v)
 : base(v) {
			ClassName = v.ClassName;
			Filters = v.Filters;
			BlendMode = v.BlendMode;
			CacheAsBitmap = v.CacheAsBitmap;
		}

		#endregion //Constructors

		#region  override SwfTagType TagType 

		public override SwfTagType TagType {
			get {
				return SwfTagType.PlaceObject3;
			}
		}

		#endregion //override SwfTagType TagType

		#region  override SwfPlaceObject2BaseTag Clone 

		public override SwfPlaceObject2BaseTag Clone() {
			return new SwfPlaceObject3Tag(this);
		}

		#endregion //override SwfPlaceObject2BaseTag Clone
	} // SwfPlaceObject3Tag

	/// <summary>
	/// Wraps the placement flag bits in a struct, with one bool property per bit and raw 8-bit and
	/// 16-bit views.
	/// </summary>
	internal struct SwfPlaceObjectFlags
	{
		#region  Enums 
		/// <summary>
		/// The two lowest bits serve both as HasMove/HasCharacter and as a two-bit action code.
		/// That is why several names share the values 0 to 3, and why ObjectActionMask covers both
		/// bits.
		/// </summary>
		[Flags]
		private enum PlacementFlags: ushort {
			  HasMove = 0x0001
			, HasCharacter = 0x0002
			, RemoveObject = 0x0000
			, MoveObject = 0x0001
			, PlaceObject = 0x0002
			, ReplaceObject = 0x0003
			, ObjectActionMask = 0x0003
			, HasMatrix = 0x0004
			, HasColorTransform = 0x0008
			, HasRatio = 0x0010
			, HasName = 0x0020
			, HasClipDepth = 0x0040
			, HasClipActions = 0x0080
			, HasFilters = 0x0100
			, HasBlendMode = 0x0200
			, HasCacheAsBitmap = 0x0400
			, HasClassName = 0x0800
			, HasImage = 0x1000

		} // PlacementFlags
		#endregion //Enums

		#region  Data Members 

		private PlacementFlags _flags;

		#endregion //DataMembers

		#region  Methods 

		/// <summary>
		/// Sets the bit when v is true and clears it otherwise; all other bits are left as they
		/// are.
		/// </summary>
		private void SetFlag(PlacementFlags flag, bool v) {
			if (v) {
				_flags |=flag;
			} else {
				_flags &= ~flag;
			}
		}

		#endregion //Methods

		#region  Properties 
		#region  override string ToString 
		public override string ToString() {
			return  _flags.ToString();
		}
		#endregion //override string ToString 
		#region  byte RawByte 
		/// <summary>
		/// The getter keeps only the low 8 bits, dropping HasFilters and everything above it. For
		/// example, 0x0106 reads as 0x06. The setter replaces the whole set, so any upper bits that
		/// were set are cleared.
		/// </summary>
		public byte RawByte {
			get {
				return (byte)(_flags);
			}
			set {
				_flags = ((PlacementFlags)value);
			}
		}
		#endregion //byte RawByte 
		#region  ushort RawUInt16 
		/// <summary>
		/// Gives the full 16-bit value, which covers every bit defined in PlacementFlags.
		/// </summary>
		public ushort RawUInt16 {
			get {
				return (ushort)(_flags);
			}
			set {
				_flags = ((PlacementFlags)value);
			}
		}
		#endregion //ushort RawUInt16 
		#region  bool HasMove 

		public bool HasMove {
			get {
				return 0 != (_flags & PlacementFlags.HasMove);
			}
			set {
				SetFlag(PlacementFlags.HasMove, value);
			}
		}

		#endregion //bool HasMove

		#region  bool HasCharacter 

		public bool HasCharacter {
			get {
				return 0 != (_flags & PlacementFlags.HasCharacter);
			}
			set {
				SetFlag(PlacementFlags.HasCharacter, value);
			}
		}

		#endregion //bool HasCharacter

		#region  SwfPlaceObjectAction ObjectAction 

		/// <summary>
		/// Masks the two low bits into an action. With only HasCharacter (0x02) set it returns
		/// Place, with both bits (0x03) it returns Replace, with only HasMove it returns Move, and
		/// with neither it returns Remove.
		/// </summary>
		public SwfPlaceObjectAction ObjectAction {
			get {
				switch (_flags & PlacementFlags.ObjectActionMask) {
				case PlacementFlags.RemoveObject: {
					return SwfPlaceObjectAction.Remove;
				}
				case PlacementFlags.MoveObject: {
					return SwfPlaceObjectAction.Move;
				}
				case PlacementFlags.PlaceObject: {
					return SwfPlaceObjectAction.Place;
				}
				case PlacementFlags.ReplaceObject: {
					return SwfPlaceObjectAction.Replace;
				}
				}
				return SwfPlaceObjectAction.Remove;
			}
		}

		#endregion //SwfPlaceObjectAction ObjectAction

		#region  bool HasMatrix 

		public bool HasMatrix {
			get {
				return 0 != (_flags & PlacementFlags.HasMatrix);
			}
			set {
				SetFlag(PlacementFlags.HasMatrix, value);
			}
		}

		#endregion //bool HasMatrix

		#region  bool HasColorTransform 

		public bool HasColorTransform {
			get {
				return 0 != (_flags & PlacementFlags.HasColorTransform);
			}
			set {
				SetFlag(PlacementFlags.HasColorTransform, value);
			}
		}

		#endregion //bool HasColorTransform

		#region  bool HasRatio 

		public bool HasRatio {
			get {
				return 0 != (_flags & PlacementFlags.HasRatio);
			}
			set {
				SetFlag(PlacementFlags.HasRatio, value);
			}
		}

		#endregion //bool HasRatio

		#region  bool HasName 

		public bool HasName {
			get {
				return 0 != (_flags & PlacementFlags.HasName);
			}
			set {
				SetFlag(PlacementFlags.HasName, value);
			}
		}

		#endregion //bool HasName

		#region  bool HasClipDepth 

		public bool HasClipDepth {
			get {
				return 0 != (_flags & PlacementFlags.HasClipDepth);
			}
			set {
				SetFlag(PlacementFlags.HasClipDepth, value);
			}
		}

		#endregion //bool HasClipDepth

		#region  bool HasClipActions 

		public bool HasClipActions {
			get {
				return 0 != (_flags & PlacementFlags.HasClipActions);
			}
			set {
				SetFlag(PlacementFlags.HasClipActions, value);
			}
		}

		#endregion //bool HasClipActions

		#region  bool HasFilters 

		public bool HasFilters {
			get {
				return 0 != (_flags & PlacementFlags.HasFilters);
			}
			set {
				SetFlag(PlacementFlags.HasFilters, value);
			}
		}

		#endregion //bool HasFilters

		#region  bool HasBlendMode 

		public bool HasBlendMode {
			get {
				return 0 != (_flags & PlacementFlags.HasBlendMode);
			}
			set {
				SetFlag(PlacementFlags.HasBlendMode, value);
			}
		}

		#endregion //bool HasBlendMode

		#region  bool HasCacheAsBitmap 

		public bool HasCacheAsBitmap {
			get {
				return 0 != (_flags & PlacementFlags.HasCacheAsBitmap);
			}
			set {
				SetFlag(PlacementFlags.HasCacheAsBitmap, value);
			}
		}

		#endregion //bool HasCacheAsBitmap

		#region  bool HasClassName 

		public bool HasClassName {
			get {
				return 0 != (_flags & PlacementFlags.HasClassName);
			}
			set {
				SetFlag(PlacementFlags.HasClassName, value);
			}
		}

		#endregion //bool HasClassName

		#region  bool HasImage 

		public bool HasImage {
			get {
				return 0 != (_flags & PlacementFlags.HasImage);
			}
			set {
				SetFlag(PlacementFlags.HasImage, value);
			}
		}

		#endregion //bool HasImage

		#endregion //Properties
	} // SwfPlaceObjectFlags

	/// <summary>
	/// Wraps the clip event bits in a struct, with one bool property per event and raw 16-bit and
	/// 32-bit views.
	/// </summary>
	internal struct SwfPlaceObjectClipEventFlags
	{
		#region  Enums 
		[Flags]
		private enum EventFlags: uint {
			  /// <summary>
			  /// Nineteen single-bit events running from bit 0 through bit 18.
			  /// </summary>
			  HasLoad = 0x000001
			, HasEnterFrame = 0x000002
			, HasUnload = 0x000004
			, HasMouseMove = 0x000008
			, HasMouseDown = 0x000010
			, HasMouseUp = 0x000020
			, HasKeyDown = 0x000040
			, HasKeyUp = 0x000080
			, HasData = 0x000100
			, HasInitialize = 0x000200
			, HasPress = 0x000400
			, HasRelease = 0x000800
			, HasReleaseOutside = 0x001000
			, HasRollOver = 0x002000
			, HasRollOut = 0x004000
			, HasDragOver = 0x008000
			, HasDragOut = 0x010000
			, HasKeyPress = 0x020000
			, HasConstruct = 0x040000

		} // EventFlags
		#endregion //Enums

		#region  Data Members 

		private EventFlags _flags;

		#endregion //DataMembers

		#region  Methods 

		private void SetFlag(EventFlags flag, bool v) {
			if (v) {
				_flags |=flag;
			} else {
				_flags &= ~flag;
			}
		}

		#endregion //Methods

		#region  Properties 
		#region  override string ToString 
		public override string ToString() {
			return _flags.ToString();
		}
		#endregion //override string ToString 
		#region  ushort RawUInt16 
		/// <summary>
		/// The getter truncates to the low 16 bits, dropping HasDragOut, HasKeyPress and
		/// HasConstruct. For example, 0x020001 reads as 0x0001. The setter clears those three bits.
		/// </summary>
		public ushort RawUInt16 {
			get {
				return (ushort)(_flags);
			}
			set {
				_flags = ((EventFlags)value);
			}
		}
		#endregion //ushort RawUInt16 
		#region  uint RawUInt32 
		/// <summary>
		/// Gives the full value, which keeps all nineteen event bits.
		/// </summary>
		public uint RawUInt32 {
			get {
				return (uint)(_flags);
			}
			set {
				_flags = ((EventFlags)value);
			}
		}
		#endregion //uint RawUInt32 
		#region  bool HasLoad 

		public bool HasLoad {
			get {
				return 0 != (_flags & EventFlags.HasLoad);
			}
			set {
				SetFlag(EventFlags.HasLoad, value);
			}
		}

		#endregion //bool HasLoad

		#region  bool HasEnterFrame 

		public bool HasEnterFrame {
			get {
				return 0 != (_flags & EventFlags.HasEnterFrame);
			}
			set {
				SetFlag(EventFlags.HasEnterFrame, value);
			}
		}

		#endregion //bool HasEnterFrame

		#region  bool HasUnload 

		public bool HasUnload {
			get {
				return 0 != (_flags & EventFlags.HasUnload);
			}
			set {
				SetFlag(EventFlags.HasUnload, value);
			}
		}

		#endregion //bool HasUnload

		#region  bool HasMouseMove 

		public bool HasMouseMove {
			get {
				return 0 != (_flags & EventFlags.HasMouseMove);
			}
			set {
				SetFlag(EventFlags.HasMouseMove, value);
			}
		}

		#endregion //bool HasMouseMove

		#region  bool HasMouseDown 

		public bool HasMouseDown {
			get {
				return 0 != (_flags & EventFlags.HasMouseDown);
			}
			set {
				SetFlag(EventFlags.HasMouseDown, value);
			}
		}

		#endregion //bool HasMouseDown

		#region  bool HasMouseUp 

		public bool HasMouseUp {
			get {
				return 0 != (_flags & EventFlags.HasMouseUp);
			}
			set {
				SetFlag(EventFlags.HasMouseUp, value);
			}
		}

		#endregion //bool HasMouseUp

		#region  bool HasKeyDown 

		public bool HasKeyDown {
			get {
				return 0 != (_flags & EventFlags.HasKeyDown);
			}
			set {
				SetFlag(EventFlags.HasKeyDown, value);
			}
		}

		#endregion //bool HasKeyDown

		#region  bool HasKeyUp 

		public bool HasKeyUp {
			get {
				return 0 != (_flags & EventFlags.HasKeyUp);
			}
			set {
				SetFlag(EventFlags.HasKeyUp, value);
			}
		}

		#endregion //bool HasKeyUp

		#region  bool HasData 

		public bool HasData {
			get {
				return 0 != (_flags & EventFlags.HasData);
			}
			set {
				SetFlag(EventFlags.HasData, value);
			}
		}

		#endregion //bool HasData

		#region  bool HasInitialize 

		public bool HasInitialize {
			get {
				return 0 != (_flags & EventFlags.HasInitialize);
			}
			set {
				SetFlag(EventFlags.HasInitialize, value);
			}
		}

		#endregion //bool HasInitialize

		#region  bool HasPress 

		public bool HasPress {
			get {
				return 0 != (_flags & EventFlags.HasPress);
			}
			set {
				SetFlag(EventFlags.HasPress, value);
			}
		}

		#endregion //bool HasPress

		#region  bool HasRelease 

		public bool HasRelease {
			get {
				return 0 != (_flags & EventFlags.HasRelease);
			}
			set {
				SetFlag(EventFlags.HasRelease, value);
			}
		}

		#endregion //bool HasRelease

		#region  bool HasReleaseOutside 

		public bool HasReleaseOutside {
			get {
				return 0 != (_flags & EventFlags.HasReleaseOutside);
			}
			set {
				SetFlag(EventFlags.HasReleaseOutside, value);
			}
		}

		#endregion //bool HasReleaseOutside

		#region  bool HasRollOver 

		public bool HasRollOver {
			get {
				return 0 != (_flags & EventFlags.HasRollOver);
			}
			set {
				SetFlag(EventFlags.HasRollOver, value);
			}
		}

		#endregion //bool HasRollOver

		#region  bool HasRollOut 

		public bool HasRollOut {
			get {
				return 0 != (_flags & EventFlags.HasRollOut);
			}
			set {
				SetFlag(EventFlags.HasRollOut, value);
			}
		}

		#endregion //bool HasRollOut

		#region  bool HasDragOver 

		public bool HasDragOver {
			get {
				return 0 != (_flags & EventFlags.HasDragOver);
			}
			set {
				SetFlag(EventFlags.HasDragOver, value);
			}
		}

		#endregion //bool HasDragOver

		#region  bool HasDragOut 

		public bool HasDragOut {
			get {
				return 0 != (_flags & EventFlags.HasDragOut);
			}
			set {
				SetFlag(EventFlags.HasDragOut, value);
			}
		}

		#endregion //bool HasDragOut

		#region  bool HasKeyPress 

		public bool HasKeyPress {
			get {
				return 0 != (_flags & EventFlags.HasKeyPress);
			}
			set {
				SetFlag(EventFlags.HasKeyPress, value);
			}
		}

		#endregion //bool HasKeyPress

		#region  bool HasConstruct 

		public bool HasConstruct {
			get {
				return 0 != (_flags & EventFlags.HasConstruct);
			}
			set {
				SetFlag(EventFlags.HasConstruct, value);
			}
		}

		#endregion //bool HasConstruct

		#endregion //Properties
	} // SwfPlaceObjectClipEventFlags

	/// <summary>
	/// Push action variants. One and Many convert their stored values and push them. The Unknown
	/// variants push nothing and return a type error. The sealed ActionType makes every variant
	/// report Push.
	/// </summary>
	internal abstract class SwfPushAction: SwfAction
	{
		#region  Nested Types 

		public sealed class One: SwfPushAction
		{
			#region  Data Members 

			public SwfFreeData Value;

			#endregion //DataMembers

			#region  Constructors 

			public One() {
				;
			}

			#endregion //Constructors

			#region  Methods 

			public override string ToString() {
				return "Push" + Value.ToString();
			}

			#endregion //Methods

			#region  override SwfData Execute 

			/// <summary>
			/// If ToData returns a non-null result, that result is returned and nothing is pushed.
			/// Otherwise the converted value o is pushed, and the result of Push is returned.
			/// </summary>
			public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
				SwfData o;
				return Value.ToData(context, out o) ?? context.Push(o);
			}

			#endregion //override SwfData Execute
		} // One

		public sealed class Many: SwfPushAction
		{
			#region  Data Members 

			/// <summary>
			/// Values are pushed in list order, so the last element ends up on top of the stack.
			/// </summary>
			public List<SwfFreeData> ValueList;

			#endregion //DataMembers

			#region  Constructors 

			public Many() {
				;
			}

			#endregion //Constructors

			#region  Methods 

			/// <summary>
			/// Unlike One.ToString, this puts a space after "Push". An empty list gives "Push ".
			/// </summary>
			public override string ToString() {
				StringBuilder builder = new StringBuilder("Push");
				builder.Append(' ');
				AppendData(builder,ValueList);
				return builder.ToString();
			}

			#endregion //Methods

			#region  override SwfData Execute 
			/// <summary>
			/// Each value is converted and pushed in turn. A result that ErrorIsNullOrSilent
			/// accepts lets the loop go on. The first other result stops the loop and is returned,
			/// and values pushed before it stay on the stack. An empty list pushes nothing and
			/// returns null.
			/// </summary>
			public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
				for (int i = 0, last = ValueList.Count; i<last; ++i) {
					SwfData o;
					SwfData result = ValueList[i].ToData(context, out o) ?? context.Push(o);
					if (!context.ErrorIsNullOrSilent(result)) {
						return result;
					}
				}
				return null;
			}
			#endregion //override SwfData Execute 
		} // Many

		/// <summary>
		/// Holds a value that ToData cannot handle. Execute ignores Data and returns a type error
		/// at once, passing true.
		/// </summary>
		public sealed class UnknownOne: SwfPushAction
		{
			#region  Data Members 

			public SwfFreeData.Unknown Data;

			#endregion //DataMembers

			#region  Constructors 

			public UnknownOne() {
				;
			}

			#endregion //Constructors

			#region  Methods 

			public override string ToString() {
				return "Push" + Data.ToString();
			}

			#endregion //Methods

			#region  override SwfData Execute 
			public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
				return context.NewTypeErrorIn(true, "Push");
			}
			#endregion //override SwfData Execute 
		} // UnknownOne

		/// <summary>
		/// Works like UnknownOne but for a list, and passes false to NewTypeErrorIn.
		/// </summary>
		public sealed class UnknownMany: SwfPushAction
		{
			#region  Data Members 

			public List<SwfFreeData> DataList;

			#endregion //DataMembers

			#region  Constructors 

			public UnknownMany() {
				;
			}

			#endregion //Constructors

			#region  Methods 

			public override string ToString() {
				StringBuilder builder = new StringBuilder("Push");
				builder.Append(' ');
				AppendData(builder,DataList);
				return builder.ToString();
			}

			#endregion //Methods

			#region  override SwfData Execute 
			public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
				return context.NewTypeErrorIn(false, "Push");
			}
			#endregion //override SwfData Execute 
		} // UnknownMany
		#endregion //NestedTypes

		#region  Constructors 
		protected SwfPushAction() {
			;
		}
		#endregion //Constructors

		#region  override sealed SwfActionType ActionType 
		public override sealed SwfActionType ActionType {
			get {
				return SwfActionType.Push;
			}
		}
		#endregion //override sealed SwfActionType ActionType 

		#region  Methods 

		/// <summary>
		/// Joins the items with ", ". For three items a, b and c it appends "a, b, c"; for an empty
		/// list it appends nothing.
		/// </summary>
		private void AppendData(StringBuilder builder, List<SwfFreeData> list) {
			if (list.Count > 0) {
				builder.Append(list[0]);
				for (int i = 1; i<list.Count; ++i) {
					builder.Append(", ").Append(list[i]);
				}
			}
		}

		#endregion //Methods
	} // SwfPushAction

	internal sealed class SwfPopAction: SwfAction
	{
		#region  Constructors 

		public SwfPopAction() {
			;
		}

		#endregion //Constructors

		#region  override string ToString 
		public override string ToString() {
			return "Pop";
		}
		#endregion //override string ToString 

		#region  override SwfActionType ActionType 
		public override SwfActionType ActionType {
			get {
				return SwfActionType.Pop;
			}
		}
		#endregion //override SwfActionType ActionType 

		#region  override SwfData Execute 
		/// <summary>
		/// Removes the top stack value and returns whatever PopDiscard reports.
		/// </summary>
		public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
			return context.PopDiscard();
		}
		#endregion //override SwfData Execute 
	} // SwfPopAction

	internal sealed class SwfPushDuplicateAction: SwfAction
	{
		#region  Constructors 

		public SwfPushDuplicateAction() {
			;
		}

		#endregion //Constructors

		#region  override string ToString 
		public override string ToString() {
			return "PushDuplicate";
		}
		#endregion //override string ToString 

		#region  override SwfActionType ActionType 
		public override SwfActionType ActionType {
			get {
				return SwfActionType.PushDuplicate;
			}
		}
		#endregion //override SwfActionType ActionType 

		#region  override SwfData Execute 
		/// <summary>
		/// Peek reads the top value without removing it. If Peek reports an error, the result of
		/// PushUndefinedIfSilent for that error is returned. Otherwise the same value o is pushed
		/// again, so it sits on the stack twice.
		/// </summary>
		public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfData o, e;
			return (e = context.Peek(out o)) != null?context.PushUndefinedIfSilent(e): context.Push(o);
		}
		#endregion //override SwfData Execute 
	} // SwfPushDuplicateAction

	internal sealed class SwfPlayAction: SwfAction
	{
		#region  Constructors 

		public SwfPlayAction() {
			;
		}

		#endregion //Constructors

		#region  override string ToString 
		public override string ToString() {
			return "Play";
		}
		#endregion //override string ToString 

		#region  override SwfActionType ActionType 
		public override SwfActionType ActionType {
			get {
				return SwfActionType.Play;
			}
		}
		#endregion //override SwfActionType ActionType 

		#region  override SwfData Execute 
		/// <summary>
		/// Only sets the target's Playing flag. The frame is not changed, and the action always
		/// returns null.
		/// </summary>
		public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
			context.Target.Playing = true;
			return null;
		}
		#endregion //override SwfData Execute 
	} // SwfPlayAction

	internal sealed class SwfPreviousFrameAction: SwfAction
	{
		#region  Constructors 

		public SwfPreviousFrameAction() {
			;
		}

		#endregion //Constructors

		#region  override string ToString 
		public override string ToString() {
			return "PreviousFrame";
		}
		#endregion //override string ToString 

		#region  override SwfActionType ActionType 
		public override SwfActionType ActionType {
			get {
				return SwfActionType.PreviousFrame;
			}
		}
		#endregion //override SwfActionType ActionType 

		#region  override SwfData Execute 
		/// <summary>
		/// Stops playback and then moves the target back by one frame. This method does no range
		/// check of its own on CurrentFrameIndex.
		/// </summary>
		public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
			SwfSprite target;
			(target = context.Target).Playing = false;
			target.CurrentFrameIndex -= 1;
			return null;
		}
		#endregion //override SwfData Execute 
	} // SwfPreviousFrameAction

	internal sealed class SwfRandomNumberAction: SwfAction
	{
		#region  Constructors 

		public SwfRandomNumberAction() {
			;
		}

		#endregion //Constructors

		#region  override string ToString 
		public override string ToString() {
			return "RandomNumber";
		}
		#endregion //override string ToString 

		#region  override SwfActionType ActionType 
		public override SwfActionType ActionType {
			get {
				return SwfActionType.RandomNumber;
			}
		}
		#endregion //override SwfActionType ActionType 

		#region  override SwfData Execute 
		/// <summary>
		/// Pops a number i. A pop error goes to PushUndefinedIfSilent. For i in [2, infinity), it
		/// pushes truncate(NextDouble × truncate(i)); with NextDouble in [0,1) and i = 5.7, that
		/// gives an integer from 0 to 4. NaN, infinity and values below 2 all fail the test and
		/// push zero, so i = 1.5 gives 0.
		/// </summary>
		public override SwfData Execute(global::WebAlvetor.FlashEngine.Execution.SwfContext context) {
			double i;
			SwfData o;
			return (o = context.PopDouble(out i)) != null?context.PushUndefinedIfSilent(o): i >= 2.0 && i<double.PositiveInfinity?context.Push(Math.Truncate(context.Random.NextDouble()*Math.Truncate(i))): context.PushZero();
		}
		#endregion //override SwfData Execute 
	} // SwfRandomNumberAction

	/// <summary>
	/// A fixed radial gradient fill. It changes only StyleType and takes all other behaviour from
	/// SwfGradientFillStyle.
	/// </summary>
	internal sealed class SwfRadialGradientFillStyle: SwfGradientFillStyle, ISwfFillStyle, ISwfGradientFillStyle, ISwfMorphFillStyle, ISwfRadialGradientFillStyle
	{
		#region  Constructors 

		public SwfRadialGradientFillStyle() {
			;
		}

		#endregion //Constructors

		#region  override SwfFillStyleType StyleType 
		public override SwfFillStyleType StyleType {
			get {
				return SwfFillStyleType.RadialGradient;
			}
		}
		#endregion //override SwfFillStyleType StyleType 
	} // SwfRadialGradientFillStyle

	/// <summary>
	/// The morphing form of the radial gradient. ToFillStyle turns it into a fixed fill style at a
	/// given ratio.
	/// </summary>
	internal sealed class SwfRadialGradientMorphFillStyle: SwfGradientMorphFillStyle
	{
		#region  Nested Types 

		/// <summary>
		/// The fill style produced for one ratio. The base constructor receives the morph style and
		/// the ratio, and the morph style is kept so that OriginalStyle can return it.
		/// </summary>
		private sealed class RadialGradientFillStyle: GradientFillStyle, ISwfFillStyle, ISwfGradientFillStyle, ISwfMorphFillStyle, ISwfRadialGradientFillStyle
		{
			#region  Data Members 

			private SwfRadialGradientMorphFillStyle _originalStyle;

			#endregion //DataMembers

			#region  Constructors 

			public RadialGradientFillStyle(SwfRadialGradientMorphFillStyle style, ushort ratio)
 : base(style, ratio) {
				_originalStyle = style;
			}

			#endregion //Constructors

			#region  override SwfFillStyleType StyleType 
			public override SwfFillStyleType StyleType {
				get {
					return SwfFillStyleType.RadialGradient;
				}
			}
			#endregion //override SwfFillStyleType StyleType 

			#region  override ISwfMorphFillStyle OriginalStyle 
			public override ISwfMorphFillStyle OriginalStyle {
				get {
					return _originalStyle;
				}
			}
			#endregion //override ISwfMorphFillStyle OriginalStyle 
		} // RadialGradientFillStyle
		#endregion //NestedTypes

		#region  Constructors 

		public SwfRadialGradientMorphFillStyle() {
			;
		}

		#endregion //Constructors

		#region  override SwfFillStyleType StyleType 
		public override SwfFillStyleType StyleType {
			get {
				return SwfFillStyleType.RadialGradient;
			}
		}
		#endregion //override SwfFillStyleType StyleType 

		#region  Methods 
		#region  override ISwfFillStyle ToFillStyle 
		/// <summary>
		/// Returns a new object on every call; results are not cached per ratio.
		/// </summary>
		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			return new RadialGradientFillStyle(this,ratio);
		}
		#endregion //override ISwfFillStyle ToFillStyle 
		#endregion //Methods
	} // SwfRadialGradientMorphFillStyle

	/// <summary>
	/// Holds the two matrices between which a ratio blends. LayoutKind.Auto lets the runtime order
	/// the fields as it chooses.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfRatioMatrix
	{
		#region  Data Members 

		public SwfMatrix Value0;
		public SwfMatrix Value1;

		#endregion //DataMembers

		#region  Methods 

		/// <summary>
		/// Hands both matrices and the ratio to RatioMath.Interpolate, passing the fields by ref,
		/// and returns the MatrixD it produces.
		/// </summary>
		public MatrixD Interpolate(ushort ratio) {
			return RatioMath.Interpolate(ratio,ref Value0,ref Value1);
		}

		#endregion //Methods
	} // SwfRatioMatrix
} // WebAlvetor.FlashEngine
