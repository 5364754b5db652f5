/*
 * Defines element wrappers over dictionary atoms, an annotation that builds an embedded-file
 * action tree, a text exporter for mesh data, a reference-counted holder for one process-wide
 * native engine handle, and several small value, comparer, operation and script-option types. The
 * element classes share one pattern. Their constructors call Initialize and throw when it fails,
 * CollectKeys and GetKeyKind list and classify keys, and Accept visits keys in a fixed order
 * inside try/catch/finally so that EndElement always runs. ScriptOptions plugs into an interop
 * callback factory that creates one JavaScriptContext for each document it is given.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Holds two factory delegates. CopyTo assigns both references to target, so afterwards target
/// holds the same delegate instances as this object.
/// </summary>
internal sealed class CallbackSet : ObjectCloner {
	public Func<ManagedImage> FirstFactory;
	public Func<LookupKey> SecondFactory;
	public CallbackSet () {
	}
	public void CopyTo (CallbackSet target) {
		target.FirstFactory = FirstFactory;
		target.SecondFactory = SecondFactory;
	}
}

/// <summary>
/// Wraps a dictionary atom and exposes typed getters and setters for its keys, all routed through
/// the base class's string, name and double accessors.
/// </summary>
internal sealed class MeasurementElement : WebAlvetor.IG.Elements.Element {
	public MeasurementElement () {
	}
	/// <summary>
	/// Throws ArgumentException when Initialize rejects the atom, for example when the atom is not
	/// a DictAtom.
	/// </summary>
	public MeasurementElement (WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)  : this () {
		if (!Initialize (atom, owner)) {
			throw new ArgumentException (ManifestStrings.ResolveString(-42071591));
		}
	}
	public MeasurementElement (IndirectObject owner)  : this () {
		if (!Initialize (owner)) {
			throw new ArgumentException (ManifestStrings.ResolveString(-42070523));
		}
	}
	/// <summary>
	/// With mode Default, atom ownership stays as the base class set it; True and False override
	/// it. The element then joins the parent's document, so parent must not be null.
	/// </summary>
	public MeasurementElement (WebAlvetor.IG.Elements.Element parent, CreateMode mode = CreateMode.Default)  : this () {
		if (mode==CreateMode.True) {
			SetOwnsAtom (true);
		}
		if (mode==CreateMode.False) {
			SetOwnsAtom (false);
		}
		AttachDocument (parent.GetDocument ());
	}
	public override bool Initialize (WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) {
		// Short-circuits: base initialization must succeed before the atom's type is checked, and
		// any non-dictionary atom makes this false, which the constructors turn into an exception.
		return base.Initialize (atom, owner) && GetAtom () is DictAtom;
	}
	internal override void CollectKeys (System.Collections.Generic.List<string> keys) {
		base.CollectKeys (keys);
		// The base class's keys come first, then this element's ten keys in the order shown.
		keys.AddRange (new string[] { ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42074043), ManifestStrings.ResolveString(-42019092), ManifestStrings.ResolveString(-42065499), ManifestStrings.ResolveString(-42065487), ManifestStrings.ResolveString(-42019076), ManifestStrings.ResolveString(-42019124), ManifestStrings.ResolveString(-42019107), ManifestStrings.ResolveString(-42019029), ManifestStrings.ResolveString(-42019010) });
	}
	/// <summary>
	/// The base class's classification wins. Only keys it reports as Unknown are checked here: ten
	/// keys map to TextFont, the opacity and rotation keys map to TapeBox, and any other key stays
	/// Unknown.
	/// </summary>
	public override ElementFlags GetKeyKind (string key) {
		var kind = base.GetKeyKind (key);
		if (kind != ElementFlags.Unknown) {
			return kind;
		}
		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42074043)
			|| key == ManifestStrings.ResolveString(-42019041)
			|| key == ManifestStrings.ResolveString(-42019059)
			|| key == ManifestStrings.ResolveString(-42019092)
			|| key == ManifestStrings.ResolveString(-42065499)
			|| key == ManifestStrings.ResolveString(-42065487)
			|| key == ManifestStrings.ResolveString(-42019076)
			|| key == ManifestStrings.ResolveString(-42019124)
			|| key == ManifestStrings.ResolveString(-42019107)) {
			kind = ElementFlags.TextFont;
		}
		else if (key == ManifestStrings.ResolveString(-42019029)
			|| key == ManifestStrings.ResolveString(-42019010)) {
			kind = ElementFlags.TapeBox;
		}
		return kind;
	}
	/// <summary>
	/// If BeginElement returns false, the early return still runs the finally block, so
	/// SetVisitor(null) and EndElement are called even for skipped elements. Exceptions go to
	/// ReportError instead of propagating, and EndElement still follows.
	/// </summary>
	public override void Accept (ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept (visitor);
			// The visitor is attached only after the base class has visited and is detached in
			// finally, so the getters below run while it is set.
			SetVisitor (visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			{
				var title = GetTitle();
				// A null title opens a block and nothing else. A non-null title is passed as an
				// operator unless it equals one particular string. For example, null produces
				// BeginBlock only.
				if (title == null) {
					visitor.BeginBlock();
				}
				if (title != ManifestStrings.ResolveString(-42022636) && title != null) {
					visitor.ProcessOperator(title);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42074043));
			// A missing number (HasValue false) opens a block; a present number adds nothing
			// beyond BeginKey. The four edge keys below follow the same rule.
			if (GetMinValue().HasValue == false) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019041));
			GetMaxValue();
			visitor.BeginKey(ManifestStrings.ResolveString(-42019059));
			GetCaption();
			visitor.BeginKey(ManifestStrings.ResolveString(-42019092));
			{
				var description = GetDescription();
				if (description == null) {
					visitor.BeginBlock();
				}
				// The description is forwarded unless it is null or equals one of three specific
				// strings. Null alone also opens a block above.
				if (description != ManifestStrings.ResolveString(-42018964) && description != ManifestStrings.ResolveString(-42018951) && description != ManifestStrings.ResolveString(-42018998) && description != null) {
					visitor.ProcessOperator(description);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42065499));
			if (GetLeft().HasValue == false) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42065487));
			if (GetTop().HasValue == false) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019076));
			if (GetRight().HasValue == false) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019124));
			if (GetBottom().HasValue == false) {
				visitor.BeginBlock();
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019107));
			GetWeight();
			visitor.BeginKey(ManifestStrings.ResolveString(-42019029));
			GetOpacity();
			visitor.BeginKey(ManifestStrings.ResolveString(-42019010));
			GetRotation();
			return;
		}
		catch (Exception error) {
			visitor.ReportError(this, error);
		}
		finally {
			SetVisitor (null);
			visitor.EndElement(this);
		}
	}
	public string GetTitle () {
		return GetStringValue (ManifestStrings.ResolveString(-42045466));
	}
	public void SetTitle (string value) {
		SetStringValue (ManifestStrings.ResolveString(-42045466), value);
	}
	public double? GetMinValue () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42074043));
	}
	public void SetMinValue (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42074043), value);
	}
	public double? GetMaxValue () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42019041));
	}
	public void SetMaxValue (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42019041), value);
	}
	public string GetCaption () {
		return GetNameValue (ManifestStrings.ResolveString(-42019059));
	}
	public void SetCaption (string value) {
		SetNameValue (ManifestStrings.ResolveString(-42019059), value);
	}
	public string GetDescription () {
		return GetStringValue (ManifestStrings.ResolveString(-42019092));
	}
	public void SetDescription (string value) {
		SetStringValue (ManifestStrings.ResolveString(-42019092), value);
	}
	public double? GetLeft () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42065499));
	}
	public void SetLeft (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42065499), value);
	}
	public double? GetTop () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42065487));
	}
	public void SetTop (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42065487), value);
	}
	public double? GetRight () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42019076));
	}
	public void SetRight (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42019076), value);
	}
	public double? GetBottom () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42019124));
	}
	public void SetBottom (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42019124), value);
	}
	public double? GetWeight () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42019107));
	}
	public void SetWeight (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42019107), value);
	}
	public double? GetOpacity () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42019029));
	}
	public void SetOpacity (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42019029), value);
	}
	public double? GetRotation () {
		return GetDoubleValue (ManifestStrings.ResolveString(-42019010));
	}
	public void SetRotation (double? value) {
		SetDoubleValue (ManifestStrings.ResolveString(-42019010), value);
	}
	/// <summary>
	/// Only defers to the base class; this element caches no child wrappers of its own.
	/// </summary>
	public override void ResetElements () {
		base.ResetElements ();
	}
}

internal sealed partial class ContainerElement10 : WebAlvetor.IG.Elements.Element {
	/// <summary>
	/// Cached child wrappers for the two part keys, reset to null by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SampledFunction2 firstPart;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SampledFunction2 secondPart;
	/// <summary>
	/// Every other constructor chains here, so each one starts by owning its atom; only the parent
	/// constructor with CreateMode.False reverses that.
	/// </summary>
	public ContainerElement10 () {
		SetOwnsAtom (true);
	}
	public ContainerElement10 (WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)  : this () {
		if (!Initialize (atom, owner)) {
			throw new ArgumentException (ManifestStrings.ResolveString(-42071591));
		}
	}
	public ContainerElement10 (IndirectObject owner)  : this () {
		if (!Initialize (owner)) {
			throw new ArgumentException (ManifestStrings.ResolveString(-42070523));
		}
	}
	public ContainerElement10 (WebAlvetor.IG.Elements.Element parent, CreateMode mode = CreateMode.Default)  : this () {
		if (mode==CreateMode.True) {
			SetOwnsAtom (true);
		}
		if (mode==CreateMode.False) {
			SetOwnsAtom (false);
		}
		AttachDocument (parent.GetDocument ());
	}
	public override bool Initialize (WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) {
		return base.Initialize (atom, owner) && GetAtom () is DictAtom;
	}
	internal override void CollectKeys (System.Collections.Generic.List<string> keys) {
		base.CollectKeys (keys);
		// Appends three keys after the base keys. The title key is not appended here, but
		// GetKeyKind still classifies it.
		keys.AddRange (new string[] { ManifestStrings.ResolveString(-42019971), ManifestStrings.ResolveString(-42020549), ManifestStrings.ResolveString(-42020554) });
	}
	public override ElementFlags GetKeyKind (string key) {
		var kind = base.GetKeyKind (key);
		if (kind != ElementFlags.Unknown) {
			return kind;
		}
		// All four keys, the title included, map to TapeBox when the base class does not know
		// them.
		if (key == ManifestStrings.ResolveString(-42045466)
			|| key == ManifestStrings.ResolveString(-42019971)
			|| key == ManifestStrings.ResolveString(-42020549)
			|| key == ManifestStrings.ResolveString(-42020554)) {
			kind = ElementFlags.TapeBox;
		}
		return kind;
	}
	public override void Accept (ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept (visitor);
			SetVisitor (visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			{
				var title = GetTitle();
				// The title is forwarded unless it is null or equals one particular string. Unlike
				// MeasurementElement, no block is opened for a missing title.
				if (title != ManifestStrings.ResolveString(-42073758) && title != null) {
					visitor.ProcessOperator(title);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42019971));
			{
				var first = GetFirstPart();
				if (first != null) {
					// When a part has no reference and a visitor is attached, EndBlock is called
					// on that visitor before the part visits itself. Null parts are skipped, so
					// only BeginKey is emitted for them.
					if (first.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					first.Accept (visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42020549));
			{
				var second = GetSecondPart();
				if (second != null) {
					if (second.GetReference() == null && GetVisitor() != null) {
						GetVisitor().EndBlock();
					}
					second.Accept (visitor);
				}
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42020554));
			GetPriority();
			return;
		}
		catch (Exception error) {
			visitor.ReportError(this, error);
		}
		finally {
			SetVisitor (null);
			visitor.EndElement(this);
		}
	}
	public string GetTitle () {
		return GetStringValue (ManifestStrings.ResolveString(-42045466));
	}
	public void SetTitle (string value) {
		SetStringValue (ManifestStrings.ResolveString(-42045466), value);
	}
	public int? GetPriority () {
		return GetIntValue (ManifestStrings.ResolveString(-42020554));
	}
	public void SetPriority (int? value) {
		SetIntValue (ManifestStrings.ResolveString(-42020554), value);
	}
	/// <summary>
	/// After the base reset, both cached part references are dropped.
	/// </summary>
	public override void ResetElements () {
		base.ResetElements ();
		firstPart = null;
		secondPart = null;
	}
}

/// <summary>
/// An annotation whose content root is a group holding a rectangle and one GoToAction; that
/// action's slot holds the embedded file.
/// </summary>
internal sealed class EmbeddedFileElement : Annotation2 {
	private GroupElement19 contentRoot;
	/// <summary>
	/// The content root must be set first because every later step reads it through GetContentRoot.
	/// FileInfo.Name is the file name without its directory, and it becomes both the action's title
	/// and its description.
	/// </summary>
	public EmbeddedFileElement (Document2 document, XRect2 rect, string path)  : base (document, ManifestStrings.ResolveString(-42374397)) {
		SetContentRoot (new GroupElement19 (GetAppearance().GetOwningDocument ()));
		GetContentRoot().SetRect (new RectangleElement (ArrayAtom.FindArray (rect), this));
		GoToAction action = new GoToAction (GetContentRoot(), CreateMode.Default);
		action.SetTypeName (ManifestStrings.ResolveString(-42022250));
		FileInfo file = new FileInfo (path);
		action.SetTitle (file.Name);
		action.SetDescription (file.Name);
		action.SetSlot (new SlotElement (GetContentRoot(), CreateMode.Default));
		action.GetSlot ().SetContent (CreateEmbeddedFile (file));
		GetContentRoot().AddChild (action);
	}
	/// <summary>
	/// Builds the same tree from in-memory bytes, using the caller's name and timestamps in place
	/// of FileInfo.
	/// </summary>
	public EmbeddedFileElement (Document2 document, XRect2 rect, byte[] data, string name, DateTime created, DateTime modified)  : base (document, ManifestStrings.ResolveString(-42374397)) {
		SetContentRoot (new GroupElement19 (GetAppearance().GetOwningDocument ()));
		GetContentRoot().SetRect (new RectangleElement (ArrayAtom.FindArray (rect), this));
		GoToAction action = new GoToAction (GetContentRoot(), CreateMode.Default);
		action.SetTypeName (ManifestStrings.ResolveString(-42022250));
		action.SetTitle (name);
		action.SetDescription (name);
		action.SetSlot (new SlotElement (GetContentRoot(), CreateMode.Default));
		action.GetSlot ().SetContent (CreateEmbeddedFile (data, name, created, modified));
		GetContentRoot().AddChild (action);
	}
	/// <summary>
	/// Wraps an existing native handle and builds only the content root, from this annotation.
	/// </summary>
	internal EmbeddedFileElement (NativeThingHandle handle, ObjectCollection objects)  : base (handle, objects) {
		SetContentRoot (new GroupElement19 (this));
	}
	public GroupElement19 GetContentRoot () {
		return contentRoot;
	}
	private void SetContentRoot (GroupElement19 value) {
		contentRoot = value;
	}
}

internal sealed class DataExporter {
	public DataExporter () {
	}
	/// <summary>
	/// Writes a prefix and then X, Y and Z separated by spaces, all with one format string. No
	/// newline is written; callers append it.
	/// </summary>
	public static void AppendVector3 (Vector3D vector, StringBuilder builder) {
		builder.Append(ManifestStrings.ResolveString(-42297597)).Append (vector.X.ToString(ManifestStrings.ResolveString(-42297576))).Append (' ').Append (vector.Y.ToString(ManifestStrings.ResolveString(-42297576))).Append (' ').Append (vector.Z.ToString(ManifestStrings.ResolveString(-42297576)));
	}
	public static void AppendVector2 (Vector22 vector, StringBuilder builder) {
		builder.Append(ManifestStrings.ResolveString(-42297580)).Append (vector.X.ToString(ManifestStrings.ResolveString(-42297502))).Append (' ').Append (vector.Y.ToString(ManifestStrings.ResolveString(-42297502)));
	}
	/// <summary>
	/// Returns false and writes nothing when there are no positions or no indices. Otherwise it
	/// writes a count header, one line per position, a group header with name and material, and
	/// then one record per index.
	/// </summary>
	public static bool WriteSingleColumnData (DefaultStyle mesh, StringBuilder builder, string name, string material, int indexOffset) {
		if (mesh.positions.Count == 0 || mesh.positionIndices.Count == 0) {
			return false;
		}
		builder.Append(ManifestStrings.ResolveString(-42297475)).Append (mesh.positions.Count).Append ('\n');
		for (int p = 0; p < mesh.positions.Count; p++) {
			DataExporter.AppendVector3 (mesh.positions[p], builder);
			builder.Append ('\n');
		}
		// Output indices are 1-based and shifted past earlier meshes. With indexOffset 10, index 0
		// is written as 11.
		int baseIndex = 1 + indexOffset;
		builder.Append(ManifestStrings.ResolveString(-42297533)).Append (ManifestStrings.ResolveString(-42297520)).Append (name).Append ('\n').Append(ManifestStrings.ResolveString(-42297431)).Append (material).Append ('\n');
		for (int r = 0; r < mesh.positionIndices.Count; r++) {
			builder.Append(ManifestStrings.ResolveString(-42297413)).Append (mesh.positionIndices[r] + baseIndex).Append ('\n');
		}
		return true;
	}
	public static bool WriteTwoColumnData (IntentOperation mesh, StringBuilder builder, string name, string material, int indexOffset) {
		if (mesh.positions.Count == 0 || mesh.positionIndices.Count == 0) {
			return false;
		}
		builder.Append(ManifestStrings.ResolveString(-42297475)).Append (mesh.positions.Count).Append ('\n');
		for (int p = 0; p < mesh.positions.Count; p++) {
			DataExporter.AppendVector3 (mesh.positions[p], builder);
			builder.Append ('\n');
		}
		int baseIndex = 1 + indexOffset;
		builder.Append(ManifestStrings.ResolveString(-42297424)).Append (ManifestStrings.ResolveString(-42297520)).Append (name).Append ('\n').Append(ManifestStrings.ResolveString(-42297431)).Append (material).Append ('\n');
		// Steps by two, so indices r and r+1 form one record. With offset 0, the pair 0,1 is
		// written as 1 2.
		for (int r = 0; r < mesh.positionIndices.Count; r += 2) {
			builder.Append(ManifestStrings.ResolveString(-42297472)).Append (mesh.positionIndices[r] + baseIndex).Append (' ').Append (mesh.positionIndices[r + 1] + baseIndex).Append ('\n');
		}
		return true;
	}
	public static bool WriteMixedData (FaceNormalCalculator mesh, StringBuilder builder, string name, string material, int indexOffset, int colorOffset) {
		if (mesh.positions.Count == 0 || mesh.positionIndices.Count == 0) {
			return false;
		}
		builder.Append(ManifestStrings.ResolveString(-42297475)).Append (mesh.positions.Count).Append ('\n');
		for (int r = 0; r < mesh.positions.Count; r++) {
			DataExporter.AppendVector3 (mesh.positions[r], builder);
			builder.Append ('\n');
		}
		// A color section is written only when colors exist, and hasColors then switches every
		// face entry to the slash form.
		bool hasColors = false;
		if (mesh.colors.Count > 0) {
			hasColors = true;
			builder.Append(ManifestStrings.ResolveString(-42297447)).Append (mesh.colors.Count).Append ('\n');
			for (int s = 0; s < mesh.colors.Count; s++) {
				DataExporter.AppendVector2 (mesh.colors[s], builder);
				builder.Append ('\n');
			}
		}
		int baseIndex = 1 + indexOffset;
		int colorBaseIndex = 1 + colorOffset;
		builder.Append(ManifestStrings.ResolveString(-42297349)).Append (ManifestStrings.ResolveString(-42297520)).Append (name).Append ('\n').Append(ManifestStrings.ResolveString(-42297431)).Append (material).Append ('\n');
		// Column cycles 0, 1, 2: the record prefix is written at column 0 and a newline after
		// column 2. With indices 0,1,2, offset 0 and no colors, the record body is "1 2 3 ". With
		// colors and colorOffset 5, it is "1/6 2/7 3/8 ". Each color index reuses the position
		// index, shifted by colorBaseIndex.
		int column = 0;
		for (int z = 0; z < mesh.positionIndices.Count; z++) {
			if (column == 0) {
				builder.Append(ManifestStrings.ResolveString(-42297397));
			}
			if (hasColors) {
				builder.Append (mesh.positionIndices[z] + baseIndex).Append ('/').Append (mesh.positionIndices[z] + colorBaseIndex).Append (' ');
			}
			else {
				builder.Append (mesh.positionIndices[z] + baseIndex).Append (' ');
			}
			if (column == 2) {
				builder.Append ('\n');
			}
			column = column + 1;
			if (column > 2) {
				column = 0;
			}
		}
		return true;
	}
	public static bool WriteData (MeshDataBuilder mesh, StringBuilder builder, string name, string material, int indexOffset, int colorOffset) {
		// Dispatches on the mesh format. The casts go through object so the compiler accepts them,
		// and at runtime they throw InvalidCastException if the mesh is not of the cast type. Any
		// other format throws CacheException.
		switch (mesh.GetFormat()) {
		case NativeTextRun.ColorSpace2.Points: return DataExporter.WriteSingleColumnData ((DefaultStyle)(object)mesh, builder, name, material, indexOffset);
		case NativeTextRun.ColorSpace2.Lines: return DataExporter.WriteTwoColumnData ((IntentOperation)(object)mesh, builder, name, material, indexOffset);
		case NativeTextRun.ColorSpace2.Triangles: return DataExporter.WriteMixedData ((FaceNormalCalculator)(object)mesh, builder, name, material, indexOffset, colorOffset);
		default: throw new CacheException (ManifestStrings.ResolveString(-42297408));
		}
	}
	/// <summary>
	/// Writes a named block: a header line, then the red, green and blue components on one line and
	/// the value on another, all formatted with the same format string as positions.
	/// </summary>
	public static void AppendHeaderWithVector (StringBuilder builder, string name, ColorRgba color, double value) {
		builder.Append(ManifestStrings.ResolveString(-42298358)).Append (name).Append ('\n').Append(ManifestStrings.ResolveString(-42298364)).Append (ManifestStrings.ResolveString(-42298345)).Append(ManifestStrings.ResolveString(-42298247)).Append (color.Red.ToString(ManifestStrings.ResolveString(-42297576))).Append (' ').Append (color.Green.ToString(ManifestStrings.ResolveString(-42297576))).Append (' ').Append (color.Blue.ToString(ManifestStrings.ResolveString(-42297576))).Append ('\n').Append(ManifestStrings.ResolveString(-42298249)).Append (ManifestStrings.ResolveString(-42298279)).Append (value.ToString(ManifestStrings.ResolveString(-42297576))).Append ('\n').Append(ManifestStrings.ResolveString(-42298282));
	}
	/// <summary>
	/// Same shape as AppendHeaderWithVector, but a texture string takes the place of the color
	/// line.
	/// </summary>
	public static void AppendShortHeader (StringBuilder builder, string name, string texture, double value) {
		builder.Append(ManifestStrings.ResolveString(-42298358)).Append (name).Append ('\n').Append(ManifestStrings.ResolveString(-42298364)).Append (ManifestStrings.ResolveString(-42298345)).Append(ManifestStrings.ResolveString(-42298202)).Append (ManifestStrings.ResolveString(-42298249)).Append (ManifestStrings.ResolveString(-42298232)).Append (texture).Append ('\n').Append(ManifestStrings.ResolveString(-42298279)).Append (value.ToString(ManifestStrings.ResolveString(-42297576))).Append ('\n').Append(ManifestStrings.ResolveString(-42298282));
	}
}

/// <summary>
/// A lazily created singleton that pairs one native handle with a reference count. AddReference and
/// ReleaseReference adjust the count, and ReleaseCore shuts the engine down and clears the handle
/// once the count falls to zero.
/// </summary>
internal sealed class NativeHandleHolder {
	private static NativeHandleHolder instance;
	private readonly NativeHookTable hookTable;
	private nint handle;
	private long referenceCount;
	/// <summary>
	/// Double-checked locking. The memory barrier makes the new object's fields visible before the
	/// object is published through the static field.
	/// </summary>
	private static NativeHandleHolder GetInstance () {
		if (NativeHandleHolder.instance == null) {
			lock (typeof (NativeHandleHolder)) {
				if (NativeHandleHolder.instance == null) {
					NativeHandleHolder created = new NativeHandleHolder ();
					Thread.MemoryBarrier ();
					NativeHandleHolder.instance = created;
				}
			}
		}
		return NativeHandleHolder.instance;
	}
	public static nint GetHandle () {
		return NativeHandleHolder.GetInstance ().handle;
	}
	/// <summary>
	/// Zero values are ignored. The count is shared by every handle value, not kept per handle.
	/// </summary>
	public static void AddReference (nint value) {
		if (value != IntPtr.Zero) {
			Interlocked.Increment (ref NativeHandleHolder.GetInstance ().referenceCount);
		}
	}
	public static void ReleaseReference (nint value) {
		if (value != IntPtr.Zero) {
			NativeHandleHolder holder = NativeHandleHolder.GetInstance ();
			// Passes the count after decrementing, with adjustment 1, so count + 1 is the count
			// before the release.
			holder.ReleaseCore (Interlocked.Decrement (ref holder.referenceCount), 1);
		}
	}
	~NativeHandleHolder () {
		// Subtracts int.MaxValue / 2 (1073741823) and passes the same amount back as the
		// adjustment, so ReleaseCore again sees the count from before the change.
		ReleaseCore (Interlocked.Add (ref referenceCount, -1073741823L), int.MaxValue / 2);
	}
	/// <summary>
	/// Shuts down only when the new count is at most zero and the count before the change was
	/// positive. From 1, a release gives 0, and 0 + 1 &gt; 0 triggers shutdown. A second release
	/// gives -1, and -1 + 1 = 0 does nothing.
	/// </summary>
	private void ReleaseCore (long count, int adjustment) {
		if (count > 0) {
			return;
		}
		if (handle != IntPtr.Zero && count + adjustment > 0) {
			ImageGlueSettings.ShutdownEngine (handle, true);
			ImageGlueSettings.FinalizeEngine (AppDomain.CurrentDomain.Id, handle);
			// Keeps this object reachable until both native calls finish. Clearing the handle
			// afterwards makes any later call skip shutdown.
			GC.KeepAlive (this);
			handle = IntPtr.Zero;
		}
	}
}

internal struct Point2D2 {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point2D position;
	public Point2D2 (double x, double y)
	{
		position.X = x;
		position.Y = y;
	}
	/// <summary>
	/// The default struct, so both coordinates are 0 and IsZero is true.
	/// </summary>
	public static readonly Point2D2 Zero = new Point2D2 ();
	public double GetX () {
		return position.X;
	}
	public void SetX (double value) {
		position.X = value;
	}
	public double GetY () {
		return position.Y;
	}
	public void SetY (double value) {
		position.Y = value;
	}
	public bool IsZero () {
		return GetX() == 0 && GetY() == 0;
	}
	/// <summary>
	/// Equal only to another Point2D2 whose underlying Point2D compares equal with ==; a boxed
	/// Point2D is not equal.
	/// </summary>
	public override bool Equals (object other) {
		return other is Point2D2 && ((Point2D2)other).position == position;
	}
	public override int GetHashCode () {
		return position.GetHashCode ();
	}
	public static implicit operator Point2D (Point2D2 point) {
		return new Point2D (point.GetX(), point.GetY());
	}
	/// <summary>
	/// Math.Round with no mode rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4 before
	/// the cast to int.
	/// </summary>
	public static explicit operator IntPoint6 (Point2D2 point) {
		return new IntPoint6 ((int)Math.Round(point.GetX()), (int)Math.Round(point.GetY()));
	}
}

internal sealed class KindProvider : ContainerBase {
	public KindProvider () {
	}
	/// <summary>
	/// Always returns ToNextPage, whatever state the instance has.
	/// </summary>
	public override ElementKind3 GetDocument () {
		return ElementKind3.ToNextPage;
	}
}

/// <summary>
/// An operation carrying a frame number and a slot index, checked against the current object's
/// header count when evaluated.
/// </summary>
internal sealed class FrameWaitCondition : Operation {
	public ushort frameNumber;
	public byte slotIndex;
	public FrameWaitCondition () {
	}
	public override string ToString () {
		// Concatenates the frame number and the slot index between fixed text pieces.
		return ManifestStrings.ResolveString(-42058070) + frameNumber.ToString() + ManifestStrings.ResolveString(-42041696) + slotIndex.ToString() + ManifestStrings.ResolveString(-42041671);
	}
	public override OperatorKind Kind() {
			return OperatorKind.WaitForFrame;
	}
	public override Expression2 Accept (Evaluator2 evaluator) {
		// When the frame number is at or beyond the header count, slotIndex is passed to
		// AdvanceCursor and its result is returned; otherwise the result is null. With a count of
		// 5, frame 5 advances and frame 4 returns null.
		if (frameNumber >= evaluator.GetCurrentObject().GetHeader().GetCount()) {
			return evaluator.AdvanceCursor(slotIndex);
		}
		return null;
	}
}

/// <summary>
/// Compares longs and measures a coarse distance between them, offering a difference and an offset
/// helper.
/// </summary>
internal sealed class LongComparer : PrimitiveComparer<long> {
	public LongComparer () {
	}
	public override int Compare (long x, long y) {
		if (x < y) {
			return -1;
		}
		return x > y ? 1 : 0;
	}
	/// <summary>
	/// Returns 0 for equal values, ±1 for neighbours and ±2 for any larger gap. For example, (3,4)
	/// gives -1, (3,9) gives -2 and (9,3) gives 2.
	/// </summary>
	public override int Difference (long x, long y) {
		if (x < y) {
			if (x + 1 == y) {
				return -1;
			}
			return -2;
		}
		if (x > y) {
			if (x - 1 == y) {
				return 1;
			}
			return 2;
		}
		return 0;
	}
	public override int CompareValues (long x, long y) {
		return (int) (x - y);
	}
	/// <summary>
	/// Adds the int delta to the long value.
	/// </summary>
	public override long Offset (long value, int delta) {
		return value + delta;
	}
}

[Category ("Settings")]
internal sealed partial class ScriptOptions : Interop.ICallbackFactory<ScriptCallInfo, JsValue> {
	private bool initializeGlobals;
	[Category ("Settings")]
	[Description ("Creates a new options object for running JavaScript code.")]
	public ScriptOptions () {
		// Global initialization is on by default for every new options object.
		InitializeGlobals = true;
	}
	[Category ("Settings")]
	[Description ("Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.")]
	public bool InitializeGlobals {
		get {
			return initializeGlobals;
		}
		set {
			initializeGlobals = value;
		}
	}
	[Category ("Settings")]
	[Description ("Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.")]
	public event Func<ScriptCallInfo, object> Initialized;
	/// <summary>
	/// Exposes the Initialized event's delegate as the factory's setup callback; it is null when no
	/// handler is attached.
	/// </summary>
	Func<ScriptCallInfo, object> Interop.ICallbackFactory<ScriptCallInfo, JsValue>.SetUp {
		get {
			return Initialized;
		}
	}
	/// <summary>
	/// The document must be a Document2, or the cast throws. The host links the new context and
	/// these options, and it is stored on the context before being returned.
	/// </summary>
	Interop.CallbackHost<ScriptCallInfo, JsValue> Interop.ICallbackFactory<ScriptCallInfo, JsValue>.NewInvoke (object document) {
		var context = new JavaScriptContext ((Document2)document, this);
		context.Host = new Interop.CallbackHost<ScriptCallInfo, JsValue> (context, this);
		return context.Host;
	}
	/// <summary>
	/// Recovers the JavaScriptContext from the host's ValueFactory and wraps the raw function,
	/// this-value and argument pointers together with the argument count.
	/// </summary>
	ScriptCallInfo Interop.ICallbackFactory<ScriptCallInfo, JsValue>.NewCall (Interop.CallbackHost<ScriptCallInfo, JsValue> host, nint function, nint thisValue, ushort argumentCount, nint arguments) {
		return new ScriptCallInfo ((JavaScriptContext)host.ValueFactory, function, thisValue, argumentCount, arguments);
	}
}
