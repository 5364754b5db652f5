/*
 * Annotation and ColorSpace wrap PDF objects held in an ObjectTable. Their getters and setters
 * read and write either through Data, keyed by DictKey, or through the underlying atom by text
 * key. Colour entries (C, IC, WhitePoint, BlackPoint) are parsed once into cached XColor
 * instances. Each cached colour has a change handler that points back to its owner, so editing a
 * returned colour calls the matching setter and rewrites the entry. Setters detach any cached
 * instance they replace. GC.KeepAlive after Data calls keeps the wrapper reachable until the read
 * or write has finished.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Objects
{
	[Category("Component")]
	internal sealed partial class Annotation : PdfObject, IEquatable<Annotation>
	{
		/// <summary>
		/// Created lazily by GetAppearance and bound to the "MK" entry, and disposed in Dispose; it
		/// stays null until a document-backed GetAppearance call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal AppearanceSettings appearance;
		/// <summary>
		/// Cached parse of the "C" entry, null until the first GetColor that finds a non-empty
		/// array there.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor color;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor interiorColor;
		internal Annotation(ObjectEntry entry, ObjectTable table): base(entry, table)
		{
		}
		[Category("Settings")]
		[Description("Test whether the two Annotations are the same.")]
		public bool Equals(Annotation other)
		{
			return base.Equals((PdfObject)other);
		}
		public string GetSubtype()
		{
			return Lifetime.Keep<string>(this, Data.GetString(DictKey.Subtype, 0));
		}
		public string GetSubject()
		{
			return Lifetime.Keep<string>(this, Data.GetString(DictKey.Subject, 0));
		}
		public string GetOpacity()
		{
			return Lifetime.Keep<string>(this, Data.GetString(DictKey.Opacity, 0));
		}
		public FieldItem GetField()
		{
			// GC.KeepAlive after FromData keeps this annotation alive until the Data read is
			// complete.
			FieldItem field = Field.FromData(Data);
			GC.KeepAlive(this);
			return field;
		}
		public string GetAppearanceState()
		{
			return Lifetime.Keep<string>(this, Data.GetString(DictKey.AppearanceState, 0));
		}
		public void SetAppearanceState(string state)
		{
			Data.SetString(DictKey.AppearanceState, 0, state);
			GC.KeepAlive(this);
		}
		public int GetRotation()
		{
			return GetInteger("Rotate");
		}
		public void SetRotation(int rotation)
		{
			// Only multiples of 90 pass: 270 and -90 are accepted, while 45 throws before anything
			// is written.
			if(rotation % 90 != 0)
				throw new ArgumentException(StringTable.Get(-715247509));
			SetInteger("Rotate", rotation);
		}
		public XColor GetColor()
		{
			// LoadColor registers this annotation as the owner, so later edits to the returned
			// XColor call SetColor and rewrite the "C" entry.
			return LoadColor("C", ref color, delegate (XColor value, object owner)
			{
				((Annotation)owner).SetColor(value);
			});
		}
		public void SetColor(XColor value)
		{
			StoreColor("C", ref color, value);
		}
		public XColor GetInteriorColor()
		{
			return LoadColor("IC", ref interiorColor, delegate (XColor value, object owner)
			{
				((Annotation)owner).SetInteriorColor(value);
			});
		}
		public void SetInteriorColor(XColor value)
		{
			StoreColor("IC", ref interiorColor, value);
		}
		/// <summary>
		/// Any previously cached colour is detached first, so later edits to that old instance no
		/// longer write back to this annotation.
		/// </summary>
		void StoreColor(string key, ref XColor current, XColor value)
		{
			// Passing the cached instance itself, as the change handler does, keeps it cached and
			// attached; a different value unhooks the old one, so the next get parses afresh.
			if(current != null && !Object.ReferenceEquals(value, current))
			{
				current.SetChangeHandler(null, null);
				current = null;
			}
			// A null colour counts as zero components and is written as the empty array "[]". One,
			// three or four components (gray, RGB, CMYK) are written as array text, while two
			// components, for example, throw.
			int count = value != null ? (int)value.GetComponentCount() : 0;
			switch(count)
			{
				case 0:
					SetText(key, "[]");
					return;
				case 1:
				case 3:
				case 4:
					SetText(key, value.GetArray().ToString());
					return;
			}
			throw new ArgumentException("Color must be RGB, Gray, CMYK or blank.");
		}
		XColor LoadColor(string key, ref XColor current, XColor.ChangeHandler handler)
		{
			if(current == null)
			{
				// A missing, non-array or empty entry such as "[]" returns null without caching
				// anything, so each later call reads the text again.
				ArrayAtom array = Atom.FromString(GetText(key)) as ArrayAtom;
				if(array == null || array.Count <= 0)
					return null;
				current = XColor.FromArray(array);
				if(handler != null)
					current.SetChangeHandler(handler, this);
			}
			return current;
		}
		public ArrayAtom GetBorder()
		{
			return Resolve(Atom.GetItem(GetAtom(), "Border")) as ArrayAtom;
		}
		public void SetBorder(ArrayAtom border)
		{
			// Null removes the Border entry instead of storing a null value.
			if(border == null)
			{
				Atom.RemoveItem(GetAtom(), "Border");
				return;
			}
			Atom.SetItem(GetAtom(), "Border", border);
		}
		[Category("Settings")]
		public string[] GetHiddenItems()
		{
			string text = Data.GetString(DictKey.Hidden, 0);
			GC.KeepAlive(this);
			return TextUtil.Split(text, "\u000e\u0002\f\u0007\u0002");
		}
		public StructureElement GetStructureParent()
		{
			// The stored StructParent integer is used as an index into Table; the as-cast yields
			// null when that object is not a StructureElement, and null is returned when there is
			// no table.
			if(Table != null)
				return Table[Lifetime.Keep<int>(this, Data.GetInt(DictKey.StructParent, 0))] as StructureElement;
			return null;
		}
		public void SetStructureParent(StructureElement element)
		{
			StructureElement current = GetStructureParent();
			// Reassigning the same parent, including null to null, changes nothing. Otherwise the
			// annotation is unlinked from the old parent's K array and linked into the new one.
			if(!Object.ReferenceEquals(element, current))
			{
				ArrayAtom kids = current != null ? Resolve(Atom.GetItem(current.GetAtom(), "K")) as ArrayAtom : null;
				if(kids != null)
				{
					RefAtom self = new RefAtom(this);
					// The empty-bodied loop repeats Remove until it returns false, so every
					// duplicate reference to this annotation leaves the old K array.
					do
					{
					}
					while(kids.Remove(self));
				}
				Atom.SetItem(GetAtom(), "StructParent", new RefAtom(element));
				if(element != null)
				{
					kids = Resolve(Atom.GetItem(element.GetAtom(), "K")) as ArrayAtom;
					// A new parent without a K array gets an empty one before this annotation is
					// appended.
					if(kids == null)
						kids = (ArrayAtom)Atom.SetItem(element.GetAtom(), "K", new ArrayAtom());
					kids.Add(new RefAtom(this));
				}
			}
		}
		public AppearanceSettings GetAppearance()
		{
			// Without a document, a standalone AppearanceSettings is built from the stored string.
			// With a document, callers receive a copy of the cached binding to "MK" rather than
			// the binding itself.
			if(GetDocument() == null)
				return new AppearanceSettings(Lifetime.Keep<string>(this, Data.GetString(DictKey.Appearance, 0)));
			if(Object.ReferenceEquals(appearance, null))
				appearance = new AppearanceSettings(new EntryBinding(this, "MK", null));
			return appearance.GetCopy();
		}
		public void SetAppearance(AppearanceSettings value)
		{
			if(Object.ReferenceEquals(value, null))
				throw new NullReferenceException();
			// Called for its side effect of creating the bound appearance field that CopyFrom
			// writes into.
			GetAppearance();
			appearance.CopyFrom(value);
		}
		public AnnotationInfo.Flags GetFlags()
		{
			return (AnnotationInfo.Flags)Lifetime.Keep<int>(this, Data.GetInt(DictKey.Flags, 0));
		}
		public void SetFlags(AnnotationInfo.Flags flags)
		{
			Data.SetInt(DictKey.Flags, 0, (int)flags);
			GC.KeepAlive(this);
		}
		[Category("Settings")]
		public void EnsureValid()
		{
			string problem = Data.GetString(DictKey.Invalid, 0);
			GC.KeepAlive(this);
			// A null or empty Invalid entry means the annotation is valid; any other text is
			// appended to the table message in the thrown error.
			if(!String.IsNullOrEmpty(problem))
			{
				throw Errors.Create(StringTable.Get(-715247407) + problem);
			}
		}
		[Category("Settings")]
		public void Remove()
		{
			Data.GetInt(DictKey.FieldType, 0);
			Data.GetInt(DictKey.Parent, 0);
			Table.GetDeleter().Delete(GetId());
			GC.KeepAlive(this);
		}
		[Category("Settings")]
		public bool Detach()
		{
			// Returns false unless both a document and a structure parent exist. Otherwise it
			// unlinks the parent and detaches the appearance root from the store.
			if(GetDocument() == null || GetStructureParent() == null)
				return false;
			GetDocument().Unlink(GetStructureParent().GetId());
			GetDocument().GetStore().Detach(GetAppearance().GetRoot());
			return true;
		}
		public TargetMode GetTargetMode()
		{
			// Dest holds the enum's number as text: SetTargetMode writes a value of 2 as "2", and
			// GetInteger reads it back.
			return (TargetMode)GetInteger("Dest");
		}
		public void SetTargetMode(TargetMode mode)
		{
			SetText("Dest", ((int)mode).ToString());
		}
		internal static Annotation[] FromIds(int[] ids, ObjectTable table)
		{
			return PdfObject.LoadAll<Annotation>(ids, table);
		}
		[Category("Settings")]
		[Description("Dispose of the Annotation.")]
		protected override void Dispose(bool disposing)
		{
			// The appearance binding is released before base disposal.
			if(!Object.ReferenceEquals(appearance, null))
			{
				appearance.Dispose();
				appearance = null;
			}
			base.Dispose(disposing);
		}
	}
	[Category("Component")]
	internal sealed class ColorSpace : PdfObject, IEquatable<ColorSpace>
	{
		/// <summary>
		/// Cached calibrated parse of "WhitePoint", hooked back to SetWhitePoint; blackPoint does
		/// the same for "BlackPoint".
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor whitePoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XColor blackPoint;
		internal ColorSpace(ObjectEntry entry, ObjectTable table): base(entry, table)
		{
		}
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectTable table): base("[/DeviceRGB]")
		{
			if(table != null)
				table.Add(this);
		}
		[Category("Settings")]
		[Description("ColorSpace constructor.")]
		public ColorSpace(ObjectTable table, ColorSpaceType type): base("[/DeviceRGB]")
		{
			// Reset swaps the default atom for the definition of type before the object is added.
			Reset(type);
			if(table != null)
				table.Add(this);
		}
		[Category("Settings")]
		[Description("Test whether the two ColorSpaces are the same.")]
		public bool Equals(ColorSpace other)
		{
			return base.Equals((PdfObject)other);
		}
		public string GetAlternate()
		{
			return Lifetime.Keep<string>(this, Data.GetString(DictKey.Alternate, 0));
		}
		public string GetName()
		{
			return Lifetime.Keep<string>(this, Data.GetString(DictKey.Name, 0));
		}
		public int GetComponentCount()
		{
			return Lifetime.Keep<int>(this, Data.GetInt(DictKey.ComponentCount, 0));
		}
		public ColorSpaceType GetSpaceType()
		{
			return (ColorSpaceType)Lifetime.Keep<int>(this, Data.GetInt(DictKey.SpaceType, 0));
		}
		public void SetSpaceType(ColorSpaceType type)
		{
			// Reset replaces the whole definition, so it only runs on a real type change; an
			// unchanged type keeps entries such as WhitePoint or Profile.
			if(type != GetSpaceType())
				Reset(type);
		}
		public ColorSpaceType GetBaseSpaceType()
		{
			ColorSpaceType type = GetSpaceType();
			// For Indexed, the base space is array element 1: the default "[/Indexed /DeviceRGB
			// ...]" definition gives DeviceRGB.
			if(type == ColorSpaceType.Indexed)
				return ParseSpaceType(this, Resolve(Atom.GetItem(GetAtom(), 1)));
			return type;
		}
		public XColor GetWhitePoint()
		{
			if(whitePoint == null)
			{
				string text = GetText("WhitePoint");
				// Only text starting with "[" is parsed; anything else leaves the cache null, so
				// the next call reads again.
				ArrayAtom array = text.StartsWith("[") ? Atom.FromString(text) as ArrayAtom : null;
				if(array != null)
				{
					whitePoint = XColor.FromArray(array);
					whitePoint.SetFlags(ColorFlags.Calibrated);
					whitePoint.SetChangeHandler(delegate (XColor value, object owner)
					{
						((ColorSpace)owner).SetWhitePoint(value);
					}, this);
				}
			}
			return whitePoint;
		}
		public void SetWhitePoint(XColor value)
		{
			if(value != null)
			{
				ColorSpaceType type = GetSpaceType();
				if(type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab)
					throw new ArgumentException("Setting white point is only valid for CalGray, CalRGB and Lab color spaces.");
			}
			if(whitePoint != null && !Object.ReferenceEquals(value, whitePoint))
			{
				whitePoint.SetChangeHandler(null, null);
				whitePoint = null;
			}
			// Only three-component values are written; null or any other count writes "[]".
			if(value != null && value.GetComponents().Count == 3)
				SetText("WhitePoint", value.GetArray().ToString());
			else
				SetText("WhitePoint", "[]");
		}
		public XColor GetBlackPoint()
		{
			if(blackPoint == null)
			{
				string text = GetText("BlackPoint");
				ArrayAtom array = text.StartsWith("[") ? Atom.FromString(text) as ArrayAtom : null;
				if(array != null)
				{
					blackPoint = XColor.FromArray(array);
					blackPoint.SetFlags(ColorFlags.Calibrated);
					blackPoint.SetChangeHandler(delegate (XColor value, object owner)
					{
						((ColorSpace)owner).SetBlackPoint(value);
					}, this);
				}
			}
			return blackPoint;
		}
		public void SetBlackPoint(XColor value)
		{
			if(value != null)
			{
				ColorSpaceType type = GetSpaceType();
				if(type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB && type != ColorSpaceType.Lab)
					throw new ArgumentException("Setting black point is only valid for CalGray, CalRGB and Lab color spaces.");
			}
			if(blackPoint != null && !Object.ReferenceEquals(value, blackPoint))
			{
				blackPoint.SetChangeHandler(null, null);
				blackPoint = null;
			}
			// A blank or non-three-component black point is written as an empty string.
			if(value != null && value.GetComponents().Count == 3)
				SetText("BlackPoint", value.GetArray().ToString());
			else
				SetText("BlackPoint", String.Empty);
		}
		public Atom GetDecode()
		{
			DictAtom dict = Resolve(Atom.GetItem(GetAtom(), 1)) as DictAtom;
			Atom decode = Resolve(Atom.GetItem(dict, "DecodeDQ"));
			// CalGray decode data is a number and other types use an array; the as-casts return
			// null when the stored kind does not match.
			if(GetSpaceType() == ColorSpaceType.CalGray)
				return decode as NumAtom;
			return decode as ArrayAtom;
		}
		public void SetDecode(Atom decode)
		{
			if(decode != null)
			{
				ColorSpaceType type = GetSpaceType();
				// A null decode clears the entry for any type, but a non-null one must match
				// CalGray (number) or CalRGB (array).
				if(type != ColorSpaceType.CalGray && type != ColorSpaceType.CalRGB)
					throw new ArgumentException("Setting decode data is only valid for CalGray and CalRGB color spaces.");
				if(type == ColorSpaceType.CalGray && !(decode is NumAtom))
					throw new ArgumentException("CalGray color space supports only number decode data.");
				if(type == ColorSpaceType.CalRGB && !(decode is ArrayAtom))
					throw new ArgumentException("CalRGB color space supports only array decode data.");
				SetText("DecodeDQ", decode.ToString());
				return;
			}
			SetText("DecodeDQ", String.Empty);
		}
		public StreamObject GetProfile()
		{
			if(Table != null)
				return Table[Lifetime.Keep<int>(this, Data.GetInt(DictKey.Profile, 0))] as StreamObject;
			return null;
		}
		public void SetProfile(StreamObject profile)
		{
			// Object.Equals handles nulls, so setting the current profile again, including null
			// over null, returns early.
			if(Object.Equals(profile, GetProfile()))
				return;
			if(Table == null)
				throw Errors.Create("PDF contains no objects. Use Doc.AddImageObject or \r\nDoc.AddImage to add content.");
			int id;
			// A profile not yet in the table is added and given the id returned by Add.
			if(!Table.Contains(profile))
				id = Table.Add(profile);
			else
				id = profile.GetId();
			// The type switch must come before storing the id: if the type changes, Reset replaces
			// the atom and would drop an id written earlier.
			SetSpaceType(ColorSpaceType.ICCBased);
			Data.SetInt(DictKey.Profile, 0, id);
			if(!GetProfile().CanHoldProfile())
				throw Errors.Create("ICCBased color space cannot make use of a stream that is flagged to \r\nsupport stencil masking.");
			GC.KeepAlive(this);
		}
		internal void Reset(ColorSpaceType type)
		{
			SetAtom(Atom.FromString(GetDefinition(type)));
		}
		/// <summary>
		/// Device types are bare names and the others are arrays carrying default parameters. Any
		/// other type, including None, falls back to "/DeviceRGB".
		/// </summary>
		internal static string GetDefinition(ColorSpaceType type)
		{
			switch(type)
			{
				case ColorSpaceType.DeviceGray:
					return "/DeviceGray";
				case ColorSpaceType.DeviceRGB:
					return "/DeviceRGB";
				case ColorSpaceType.DeviceCMYK:
					return "/DeviceCMYK";
				case ColorSpaceType.CalGray:
					return "[/CalGray <</WhitePoint [0.9505 1.0000 1.0890] /Gamma 2.222>>]";
				case ColorSpaceType.CalRGB:
					return "[/CalRGB <</WhitePoint [0.9505 1.0000 1.0890] /Gamma [1.8000 1.8000 1.8000] /Matrix [0.4497 0.2446 0.0252 0.3163 0.6720 0.1412 0.1845 0.0833 0.9227]>>]";
				case ColorSpaceType.ICCBased:
					return "[/ICCBased null]";
				case ColorSpaceType.Lab:
					return "[/Lab <</WhitePoint [0.9505 1.0000 1.0890] /Range [-128 127 -128 127]>>]";
				case ColorSpaceType.Indexed:
					return "[/Indexed /DeviceRGB 15 <000000 800000 008000 808000 000080 800080 008080 C0C0C0 808080 FF0000 00FF00 FFFF00 0000FF FF00FF 00FFFF FFFFFF>]";
				case ColorSpaceType.Pattern:
					return "[/Pattern /DeviceRGB]";
				case ColorSpaceType.Separation:
					return "[/Separation /None /DeviceCMYK null]";
				case ColorSpaceType.DeviceN:
					return "[/DeviceN [/None] /DeviceCMYK null]";
			}
			return "/DeviceRGB";
		}
		/// <summary>
		/// For an array, the name in element 0 decides the type, so "[/CalRGB &lt;&lt;...&gt;&gt;]"
		/// gives CalRGB. A bare name only matches the three device spaces, so a bare /CalRGB gives
		/// None, as do empty arrays and unknown names.
		/// </summary>
		internal static ColorSpaceType ParseSpaceType(PdfObject owner, Atom atom)
		{
			atom = owner.Resolve(atom);
			if(atom is ArrayAtom)
			{
				ArrayAtom array = (ArrayAtom)atom;
				atom = array.Count > 0 ? owner.Resolve(array[0]) : null;
				string name = Atom.GetName(atom);
				if(!String.IsNullOrEmpty(name))
					switch(name)
					{
						case "CalGray":
							return ColorSpaceType.CalGray;
						case "CalRGB":
							return ColorSpaceType.CalRGB;
						case "ICCBased":
							return ColorSpaceType.ICCBased;
						case "Lab":
							return ColorSpaceType.Lab;
						case "Indexed":
							return ColorSpaceType.Indexed;
						case "Pattern":
							return ColorSpaceType.Pattern;
						case "Separation":
							return ColorSpaceType.Separation;
						case "DeviceN":
							return ColorSpaceType.DeviceN;
					}
			}
			else if(atom is NameAtom)
			{
				string name = Atom.GetName(atom);
				if(!String.IsNullOrEmpty(name))
					switch(name)
					{
						case "DeviceGray":
							return ColorSpaceType.DeviceGray;
						case "DeviceRGB":
							return ColorSpaceType.DeviceRGB;
						case "DeviceCMYK":
							return ColorSpaceType.DeviceCMYK;
					}
			}
			return ColorSpaceType.None;
		}
		/// <summary>
		/// Builds one wrapper for each id through the shared PdfObject loader.
		/// </summary>
		internal static ColorSpace[] FromIds(int[] ids, ObjectTable table)
		{
			return PdfObject.LoadAll<ColorSpace>(ids, table);
		}
	}
}
