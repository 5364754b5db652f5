namespace WebAlvetor.ImageGlue8{
	/// <summary>
	/// This is an immutable-by-reference palette. The fields are readonly, but the Entries array
	/// itself can still be written by callers.
	/// </summary>
	public sealed class ColorPalette : System.IEquatable<ColorPalette>{
		public readonly ColorSpace ColorSpace;
		public readonly int BitDepth;
		public readonly Color[] Entries;
		private ColorPalette(){}
		public ColorPalette(ColorSpace space,int bitDepth){
			// bitDepth must be 1 to 8, which gives palettes of 2 to 256 entries.
			if (bitDepth<=0 || bitDepth>8) throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42337370),bitDepth,ManifestStrings.ResolveString(-42337347));
			ColorSpace=space;
			BitDepth=bitDepth;
			int rs=1<<bitDepth;
			Entries=new Color[rs];
			for(int zp=0;zp<rs;zp++){
				// This spreads the entries evenly from 0 to 1. For bitDepth 2, rs is 4 and x takes
				// the values 0, 1/3, 2/3 and 1. The constructor only accepts depths of at least 1,
				// so rs is always 2 or more and the division by rs-1 never hits zero.
				double x=(rs!=1) ? (zp / (double)(rs-1)) : 0.0;
				// Only RGB, CMYK and Gray fill the entries. For any other space the array keeps
				// its default Color values.
				switch(space){
				case ColorSpace.RGB:Entries[zp]=Color.FromComponents(new double[]{x,x,x});break;
				// CMYK uses 1-x, so its first entry has full component values and its
				// last has zero. RGB and Gray run the other way, from 0 up to 1.
				case ColorSpace.CMYK:Entries[zp]=Color.FromComponents(new double[]{1.0-x,1.0-x,1.0-x,0.0});break;
				case ColorSpace.Gray:Entries[zp]=Color.FromComponents(new double[]{x});break;}}}
		/// <summary>
		/// Equality compares only the entries, in order. Two palettes with different ColorSpace or
		/// BitDepth but identical entries are equal.
		/// </summary>
		public bool Equals(ColorPalette other){
			if (other==null) return false;
			if (Entries.Length!=other.Entries.Length) return false;
			for(int zp=0;zp<Entries.Length;zp++) if (Entries[zp]!=other.Entries[zp]) return false;
			return true;}
		public override bool Equals(object obj){
			return Equals(obj as ColorPalette);}
		/// <summary>
		/// The hash combines only the entries, so it stays consistent with Equals. Changing Equals
		/// to include more fields means changing this too.
		/// </summary>
		public override int GetHashCode(){
			int rs=0;
			for(int zp=0;zp<Entries.Length;zp++) HashCodeHelper.CombineHash(ref rs,Entries[zp].GetHashCode());
			return rs;}
		public static bool operator ==(ColorPalette left,ColorPalette right){
			// The casts to object stop this check from calling the overloaded == again and
			// recursing. Two nulls are equal, and null against non-null is not.
			if ((object)left==null || (object)right==null) return object.Equals(left,right);
			return left.Equals(right);}
		public static bool operator !=(ColorPalette left,ColorPalette right){
			return !(left==right);}}
	/// <summary>
	/// This describes how a palette is chosen when encoding. MaxSize defaults to 256 and is not
	/// checked here.
	/// </summary>
	public sealed class ColorPaletteType{
		public int MaxSize{get;set;}=256;
		public ColorPaletteType(){Definition=ColorPaletteFamily.Adaptive;}
		public ColorPaletteType(ColorPaletteFamily inDefinition){Definition=inDefinition;}
		public ColorPaletteType(ColorPaletteFamily inDefinition,int inMaxSize){Definition=inDefinition;MaxSize=inMaxSize;}
		public ColorPaletteFamily Definition{get;set;}
		public string FileName{get;set;}
		public byte[] Data{get;set;}
		public System.Collections.Generic.List<Color> FixedColors{get;set;}
		/// <summary>
		/// A FileName, when set, takes priority over Definition. BlackAndWhite has its own name,
		/// and every other family uses its enum name.
		/// </summary>
		internal string EncodeName(){
			if (FileName!=null) return FileName;
			if (Definition==ColorPaletteFamily.BlackAndWhite) return ManifestStrings.ResolveString(-42387640);
			return Definition.ToString();}
		internal string EncodeSize(){
			return MaxSize.ToString();}
		internal System.Collections.Generic.IEnumerable<PdfColor> EncodeFixedColors(){
			// A null or empty list produces null rather than an empty sequence.
			if (FixedColors==null || FixedColors.Count==0) return null;
			PdfColor[] rs=new PdfColor[FixedColors.Count];
			for(int zp=0;zp<rs.Length;zp++){
				Color sw=FixedColors[zp];
				// Every fixed colour must be RGB. One non-RGB entry fails the whole call, and no
				// partial result is returned.
				if (sw.ColorSpace!=ColorSpace.RGB) throw new System.ArgumentException(ManifestStrings.ResolveString(-42337287));
				// The casts to int truncate any fractional component values.
				rs[zp]=PdfColor.FromRgb(sw.R, sw.G, sw.B);}
			return rs;}
		/// <summary>
		/// This combines the name, size, fixed colours and Data into one description. Data may be
		/// null.
		/// </summary>
		internal string Encode(){
			return DescriptionBuilder.Describe(EncodeName(),EncodeSize(),EncodeFixedColors(),Data);}}
	[System.Diagnostics.DebuggerDisplay("{ColorSpace}")]
	public sealed class ColorProfile{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]private readonly ColorSpaceConverter _cs;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]private byte[] _profile;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]private bool _loadProfile=true;
		private ColorProfile(){}
		internal ColorProfile(ColorSpaceConverter cs){
			_cs=cs;}
		public ColorSpace ColorSpace{
			get{
				// The colour space is resolved again on every access, not cached.
				return ColorSpaceResolver.ResolveColorSpace(_cs,_cs.ResolveBaseType());}}
		public byte[] IccData{
			get{
				// The profile is read once, on the first access. The flag is cleared even when
				// there is no ICC profile, so a null result is cached too and never retried.
				if (_loadProfile){
					IccProfile zp=_cs.IccProfile;
					if (zp!=null){
						// The first Read passes a null buffer with the full int range, and its
						// return value sizes the array. The second Read then fills that array.
						// Both calls must stay in this order.
						byte[] rs=new byte[zp.Read(null,0,2147483647)];
						zp.Read(rs,0,rs.Length);
						_profile=rs;}
					_loadProfile=false;}
				// The same array instance is returned on every call, so a caller that changes it
				// changes what later callers see.
				return _profile;}}}
	/// <summary>
	/// Each getter builds a new Color from the System.Drawing known colour on every call.
	/// </summary>
	public static class Colors{
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color AliceBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.AliceBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color AntiqueWhite{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.AntiqueWhite);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color AppWorkspace{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.AppWorkspace);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Aqua{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Aqua);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Aquamarine{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Aquamarine);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Azure{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Azure);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Beige{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Beige);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Bisque{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Bisque);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Black{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Black);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color BlanchedAlmond{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.BlanchedAlmond);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Blue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Blue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color BlueViolet{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.BlueViolet);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Brown{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Brown);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color BurlyWood{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.BurlyWood);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color CadetBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.CadetBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Chartreuse{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Chartreuse);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Chocolate{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Chocolate);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Control{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Control);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color ControlDark{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.ControlDark);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color ControlDarkDark{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.ControlDarkDark);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color ControlLight{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.ControlLight);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color ControlLightLight{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.ControlLightLight);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color ControlText{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.ControlText);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Coral{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Coral);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color CornflowerBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.CornflowerBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Cornsilk{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Cornsilk);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Crimson{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Crimson);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Cyan{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Cyan);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkCyan{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkCyan);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkGoldenrod{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkGoldenrod);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkGray{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkGray);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkKhaki{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkKhaki);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkMagenta{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkMagenta);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkOliveGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkOliveGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkOrange{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkOrange);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkOrchid{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkOrchid);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkRed{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkRed);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkSalmon{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkSalmon);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkSeaGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkSeaGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkSlateBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkSlateBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkSlateGray{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkSlateGray);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkTurquoise{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkTurquoise);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DarkViolet{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DarkViolet);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DeepPink{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DeepPink);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DeepSkyBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DeepSkyBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Desktop{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Desktop);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DimGray{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DimGray);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color DodgerBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.DodgerBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Firebrick{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Firebrick);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color FloralWhite{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.FloralWhite);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color ForestGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.ForestGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Fuchsia{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Fuchsia);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Gainsboro{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Gainsboro);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color GhostWhite{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.GhostWhite);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Gold{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Gold);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Goldenrod{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Goldenrod);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Gray{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Gray);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color GrayText{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.GrayText);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Green{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Green);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color GreenYellow{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.GreenYellow);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Highlight{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Highlight);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color HighlightText{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.HighlightText);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Honeydew{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Honeydew);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color HotPink{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.HotPink);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color HotTrack{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.HotTrack);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color InactiveBorder{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.InactiveBorder);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color InactiveCaption{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.InactiveCaption);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color InactiveCaptionText{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.InactiveCaptionText);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color IndianRed{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.IndianRed);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Indigo{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Indigo);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Info{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Info);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color InfoText{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.InfoText);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Ivory{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Ivory);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Khaki{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Khaki);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Lavender{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Lavender);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LavenderBlush{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LavenderBlush);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LawnGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LawnGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LemonChiffon{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LemonChiffon);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightCoral{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightCoral);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightCyan{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightCyan);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightGoldenrodYellow{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightGoldenrodYellow);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightGray{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightGray);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightPink{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightPink);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightSalmon{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightSalmon);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightSeaGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightSeaGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightSkyBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightSkyBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightSlateGray{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightSlateGray);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightSteelBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightSteelBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LightYellow{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LightYellow);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Lime{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Lime);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color LimeGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.LimeGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Linen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Linen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Magenta{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Magenta);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Maroon{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Maroon);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumAquamarine{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumAquamarine);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumOrchid{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumOrchid);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumPurple{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumPurple);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumSeaGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumSeaGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumSlateBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumSlateBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumSpringGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumSpringGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumTurquoise{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumTurquoise);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MediumVioletRed{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MediumVioletRed);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Menu{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Menu);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MenuText{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MenuText);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MidnightBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MidnightBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MintCream{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MintCream);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color MistyRose{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.MistyRose);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Moccasin{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Moccasin);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color NavajoWhite{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.NavajoWhite);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Navy{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Navy);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color OldLace{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.OldLace);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Olive{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Olive);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color OliveDrab{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.OliveDrab);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Orange{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Orange);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color OrangeRed{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.OrangeRed);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Orchid{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Orchid);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color PaleGoldenrod{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.PaleGoldenrod);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color PaleGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.PaleGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color PaleTurquoise{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.PaleTurquoise);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color PaleVioletRed{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.PaleVioletRed);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color PapayaWhip{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.PapayaWhip);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color PeachPuff{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.PeachPuff);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Peru{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Peru);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Pink{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Pink);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Plum{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Plum);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color PowderBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.PowderBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Purple{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Purple);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Red{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Red);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color RosyBrown{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.RosyBrown);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color RoyalBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.RoyalBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SaddleBrown{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SaddleBrown);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Salmon{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Salmon);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SandyBrown{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SandyBrown);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color ScrollBar{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.ScrollBar);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SeaGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SeaGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SeaShell{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SeaShell);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Sienna{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Sienna);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Silver{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Silver);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SkyBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SkyBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SlateBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SlateBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SlateGray{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SlateGray);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Snow{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Snow);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SpringGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SpringGreen);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color SteelBlue{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.SteelBlue);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Tan{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Tan);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Teal{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Teal);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Thistle{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Thistle);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Tomato{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Tomato);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Transparent{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Transparent);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Turquoise{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Turquoise);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Violet{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Violet);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Wheat{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Wheat);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color White{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.White);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color WhiteSmoke{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.WhiteSmoke);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Window{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Window);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color WindowFrame{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.WindowFrame);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color WindowText{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.WindowText);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color Yellow{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.Yellow);}}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static Color YellowGreen{
			get{
				return Color.FromKnownColor(System.Drawing.KnownColor.YellowGreen);}}}
	/// <summary>
	/// This wraps an ArrowShape and keeps its fill and stroke shapes in step with the GraphicsPath
	/// objects held here.
	/// </summary>
	public sealed class CustomLineCap:System.IDisposable{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]internal GraphicsPath _fill;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]internal GraphicsPath _stroke;
		/// <summary>
		/// Defines a custom line cap.
		/// </summary>
		/// <param name="fill">A <see cref="GraphicsPath"/> that specifies the shape of the end cap.</param>
		/// <param name="stroke">A <see cref="GraphicsPath"/> that specifies the outline of the end cap.</param>
		public CustomLineCap(GraphicsPath fill,GraphicsPath stroke):this(fill,stroke,LineCap.Flat,0.0){}
		/// <summary>
		/// Defines a custom line cap.
		/// </summary>
		/// <param name="fill">A <see cref="GraphicsPath"/> that specifies the shape of the end cap.</param>
		/// <param name="stroke">A <see cref="GraphicsPath"/> that specifies the outline of the end cap.</param>
		/// <param name="cap">A member of the <see cref="LineCap"/> enumeration that specifies the cap
		/// style to use when drawing the end of the line that this custom line cap is to be used with.</param>
		public CustomLineCap(GraphicsPath fill,GraphicsPath stroke,LineCap cap):this(fill,stroke,cap,0.0){}
		/// <summary>
		/// The field initializer creates an ArrowShape, and the private constructor then replaces
		/// it. Only the one built in the constructor is kept.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]internal ArrowShape _cap=new ArrowShape();
		/// <summary>
		/// The public constructors pass an inset of 0, and the two-path form also passes
		/// LineCap.Flat.
		/// </summary>
		private CustomLineCap(GraphicsPath fill,GraphicsPath stroke,LineCap cap,double inset){
			_cap=new ArrowShape();
			_fill=fill;
			// A null path leaves the shape unset instead of failing.
			if (_fill!=null) _cap.FillShape=_fill._path;
			_stroke=stroke;
			if (_stroke!=null) _cap.StrokeShape=_stroke._path;
			BaseCap=cap;
			_cap.SetInset(inset);}
		public void Dispose(){}
		/// <summary>
		/// Gets or sets the style of the cap that this custom line cap is based on.
		/// </summary>
		/// <value>
		/// A member of the <see cref="LineCap"/> enumeration.
		/// </value>
		public LineCap BaseCap{get;set;}
		/// <summary>
		/// Gets or sets the <see cref="GraphicsPath"/> that defines the fill for this custom line cap.
		/// </summary>
		/// <value>
		/// A <see cref="GraphicsPath"/> that defines the fill for this custom line cap.
		/// </value>
		public GraphicsPath FillPath{
			get{
				return _fill;}
			set{
				_fill=value;
				// The setter keeps the inner shape in sync, and assigning null clears it.
				_cap.FillShape=(_fill==null) ? null : _fill._path;}}
		/// <summary>
		/// Gets or sets the <see cref="GraphicsPath"/> that defines the outline of this custom line cap.
		/// </summary>
		/// <value>
		/// A <see cref="GraphicsPath"/> that defines the outline of this custom line cap.
		/// </value>
		public GraphicsPath StrokePath{
			get{
				return _stroke;}
			set{
				_stroke=value;
				// The setter keeps the inner shape in sync, and assigning null clears it.
				_cap.StrokeShape=(_stroke==null) ? null : _stroke._path;}}
		public double WidthScale{
			get{
				return _cap.GetScaleX();}
			set{
				_cap.SetScaleX(value);}}
		public double AspectRatio{
			get{
				return _cap.GetScaleY();}
			set{
				_cap.SetScaleY(value);}}
		public double BaseInset{
			get{
				return _cap.GetInset();}
			set{
				_cap.SetInset(value);}}
		public System.Nullable<LineJoin> StrokeJoin{
			get{
				if (!_cap.Placement.HasValue) return default(System.Nullable<LineJoin>);
				return (LineJoin)_cap.Placement.Value;}
			set{
				// The value is converted between LineJoin and JoinStyle by its underlying enum
				// value. Null maps to null in both directions.
				_cap.Placement=(value.HasValue) ? ((JoinStyle)value.Value) : default(System.Nullable<JoinStyle>);}}
		public System.Nullable<double> MiterLimit{
			get{
				// The value passes straight through to Rotation, so null is kept.
				return _cap.Rotation;}
			set{
				_cap.Rotation=value;}}}}
