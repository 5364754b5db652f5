/*
 * Manages the interactive form fields of a Document3. It lazily caches the top-level
 * FieldCollection and the field name list, and reads and writes form-level flags through the
 * document. New fields are built by creating a widget object, attaching it under a dotted name
 * through the string indexer, and then setting field attributes through an ArrayBase wrapper.
 * RemoveField unlinks widgets from page annotation lists and unlinks descendants from their
 * parents, PruneFields deletes redundant objects, and MergeDuplicateFields regroups same-named
 * siblings under a new parent. ClearCache and PruneFields reset RootField, so the next Fields read
 * rebuilds it.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

[System.ComponentModel.Category("Component")]
internal sealed class FormFields
{
// ----- Fields -----
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
internal Document3 Document;
/// <summary>
/// Cache of the top-level field collection, where null means not built yet or invalidated; the
/// Fields getter rebuilds it on the next read.
/// </summary>
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
internal FieldCollection RootField;
/// <summary>
/// Appearance forms built on demand by EnsureOnOffWidgets and EnsureStatefulWidgets and reused
/// afterwards; each pair is rebuilt together when either member is null.
/// </summary>
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private PageElement2 onWidget;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private PageElement2 offWidget;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private PageElement2 statefulWidget;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private PageElement2 baseWidget;
/// <summary>
/// Filled by the Fields getter and cleared by ClearCache; GetFieldNames does not read it and
/// queries the catalog every time.
/// </summary>
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
internal string[] fieldNames;
/// <summary>
/// Goes into the content template of the on widget; the off widget puts a different table entry
/// into the same slot of that template.
/// </summary>
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
internal readonly string StateKey = StringTable.Get( 1990317978 );
// ----- Constructor -----
internal FormFields( Document3 document )
{
	Document = document;
}
// ----- Public Properties -----
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description( "All top level fields in the form." )]
public FieldCollection Fields
{
	get
	{
		// The catalog is queried only the first time, or again after ClearCache.
		if ( this.fieldNames == null )
		{
			this.fieldNames = Document.Objects.Catalog.GetFieldNames();
		}
		if ( this.RootField == null )
		{
			// If ElementRef.Create yields null, RootField stays null, so Fields returns null and
			// the next read tries again.
			ElementRef root = ElementRef.Create( Document.RootId, Document.Objects );
			this.RootField = root != null ? new FieldCollection( root ) : null;
		}
		return this.RootField;
	}
}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description( "Whether values should be formatted before insertion into fields." )]
public bool FormatValues
{
	get
	{
		// Each bool setting is stored as a document flag in slot 0 under its own table key;
		// GenerateAppearances uses the same key that PruneFields passes to ApplyOperation.
		return Document.GetFlag( 0, StringTable.Get( 1990438644 ) );
	}
	set
	{
		Document.SetFlag( 0, StringTable.Get( 1990438644 ), value );
	}
}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description( "The format provider for formatting dates and times." )]
public System.IFormatProvider FormatProvider
{
	get
	{
		return Document.FormatProvider;
	}
	set
	{
		Document.SetFormatProvider( value );
	}
}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description( "Whether field appearances should be pre-generated." )]
public bool GenerateAppearances
{
	get
	{
		return Document.GetFlag( 0, StringTable.Get( 1990438151 ) );
	}
	set
	{
		Document.SetFlag( 0, StringTable.Get( 1990438151 ), value );
	}
}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description( "Whether the viewer should automatically regenerate field appearances." )]
public bool AutoRegenerateAppearances
{
	get
	{
		return Document.GetFlag( 0, StringTable.Get( 1990478748 ) );
	}
	set
	{
		Document.SetFlag( 0, StringTable.Get( 1990478748 ), value );
	}
}
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description( "Whether the viewer should run JavaScript field calculations." )]
public bool RunCalculations
{
	get
	{
		return Document.GetFlag( 0, StringTable.Get( 1990438169 ) );
	}
	set
	{
		Document.SetFlag( 0, StringTable.Get( 1990438169 ), value );
	}
}
[System.ComponentModel.Category("Settings")]
public string[] GetFieldNames()
{
	// Bypasses the fieldNames cache and reads the catalog directly.
	return Document.Objects.Catalog.GetFieldNames();
}
[System.Runtime.CompilerServices.IndexerName("FieldByName")]
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description( "Gets or sets a particular field referenced by full name." )]
public ElementRef this[ string fullName ]
{
	get
	{
		ElementRef field = null;
		// The name is split on dots and walked level by level, the first segment from the
		// top-level Fields and the rest from the previous field's Kids; for "a.b.c" it finds a,
		// then b among a's kids, then c among b's kids, and the first missing segment stops the
		// walk with null.
		string[] tokens = fullName.Split('.');
		for ( int i = 0; i < tokens.Length; i++ )
		{
			field = i == 0 ? Fields.GetField(tokens[i]) : field.Kids.GetField(tokens[i]);
			if ( field == null )
			{
				break;
			}
		}
		return field;
	}
	set
	{
		// The AcroForm field array and its default fonts must exist before the walk, because the
		// top-level collection is read from there.
		this.EnsureAcroFormDefaults();
		FieldCollection fields = Fields;
		string[] tokens = fullName.Split('.');
		// Every segment except the last is ensured: a missing intermediate field is created as a
		// new object, stored under its segment name and then entered; for "a.b.c" this makes sure
		// a and a.b exist.
		for ( int i = 0; i < tokens.Length - 1; i++ )
		{
			ElementRef field = fields.GetField(tokens[i]);
			if ( field == null )
			{
				ParseContext parent = Document.Objects[ Document.AddObject( StringTable.Get( 1990438186 ) ) ];
				field = ElementRef.Create( parent.ObjectId, parent.Store );
				fields[tokens[i]] = field;
			}
			fields = field.Kids;
		}
		// The last segment becomes the partial name written into the value's own dictionary.
		string key = tokens[tokens.Length - 1];
		Atom.SetItem( value.Atom, StringTable.Get( 1990515627 ), new TextAtom( key ) );
		// The value is appended without checking for an existing sibling of the same name, so
		// repeated assignment leaves duplicates, which MergeDuplicateFields can group.
		fields.Append( value );
	}
}
// ----- Public Methods -----
[System.ComponentModel.Category("Operation")]
public string ResolveValue( string name, ScriptOptions options )
{
	// A null, empty or whitespace name returns null without running the script engine.
	if ( string.IsNullOrWhiteSpace( name ) )
	{
		return null;
	}
	// The name is evaluated as a script expression against the document, with default
	// ScriptOptions when none are given.
	string str = ScriptHost.Evaluate<ScriptContext, ScriptArgs>( Document.Script, name, options ?? new ScriptOptions(), Document );
	// Keeps Document reachable until the evaluation call has returned.
	GC.KeepAlive( Document );
	return str;
}
[System.ComponentModel.Category("Settings")]
public void PruneFields()
{
	// Applies the root operation first, then collects and deletes redundant field objects.
	Document.ApplyOperation( Document.RootId, StringTable.Get( 1990438151 ) );
	System.Collections.Generic.List<ElementRef> fields = new System.Collections.Generic.List<ElementRef>();
	System.Collections.Generic.HashSet<int> objnums = new System.Collections.Generic.HashSet<int>();
	// Each top-level field contributes its descendants (depth limit 100) and then itself; objnums
	// removes duplicates by object number, and null fields or fields with object number 0 are not
	// added.
	foreach ( ElementRef dfield in Fields )
	{
		ElementRef.GetDescendants( dfield, 100, objnums, fields );
		if ( dfield == null || objnums.Contains( dfield.ObjectId ) || dfield.ObjectId == 0 )
		{
			continue;
		}
		objnums.Add(dfield.ObjectId);
		fields.Add( dfield );
	}
	{
		// Object numbers are gathered first and deleted afterwards, so the document does not
		// change while the field list is being scanned.
		System.Collections.Generic.List<int> orphans = new System.Collections.Generic.List<int>();
		foreach ( ElementRef field in fields )
		{
			if ( field != null && field.ObjectId != 0 && field.IsRedundant() )
			{
				orphans.Add( field.ObjectId );
			}
		}
		foreach (int objnum in orphans)
		{
			Document.DeleteObject(objnum);
		}
		// Only RootField is reset, so the next Fields read rebuilds from the pruned document;
		// fieldNames keeps its value.
		RootField = null;
	}
}
public void Commit()
{
}
internal void ClearCache()
{
	// Both caches are dropped, and the next Fields read reloads the names and rebuilds the root
	// collection.
	this.RootField = null;
	this.fieldNames = null;
}
[System.ComponentModel.Category("Settings")]
public void Recalculate()
{
	Recalculate( null );
}
[System.ComponentModel.Category("Settings")]
public void Recalculate( string js )
{
	// Runs a script from the string table when js is null, which is what the parameterless
	// overload passes.
	Document.Script.Execute( js ?? StringTable.Get( 1990438237 ) );
	GC.KeepAlive( Document );
}
[System.ComponentModel.Category("Operation")]
public string SetAction( ParseContext context, string key, string name )
{
	DocumentCatalog catalog = Document.Objects.Catalog;
	// Writes a catalog entry under a fixed table key from the given key and name;
	// EnsureAcroFormDefaults uses it to register missing default fonts.
	return catalog.SetEntry( catalog, context, StringTable.Get( 1990438241 ), key, name );
}
// ----- Widgets -----
internal PageElement2 GetStatefulWidget()
{
	EnsureStatefulWidgets();
	return this.statefulWidget;
}
internal PageElement2 GetBaseWidget()
{
	EnsureStatefulWidgets();
	return this.baseWidget;
}
internal PageElement2 GetOnWidget()
{
	EnsureOnOffWidgets();
	return this.onWidget;
}
internal PageElement2 GetOffWidget()
{
	EnsureOnOffWidgets();
	return this.offWidget;
}
private void EnsureOnOffWidgets()
{
	// Both forms are rebuilt if either is missing and share one newly added font, which each
	// registers under the same resource name.
	if ( this.onWidget == null || this.offWidget == null )
	{
		int fontId = Document.AddFont( StringTable.Get( 1990468341 ) );
		// Both widgets are 20 by 20 and use the same format template; only the inserted value
		// differs, StateKey for on and another table entry for off.
		this.onWidget = CreateWidget( Rectangle2.Create( 0d, 0d, 20d, 20d ), null, 0, StringTable.Get( 1990640428 ), fontId, string.Format( StringTable.Get( 1990467892 ), StateKey ) );
		this.offWidget = CreateWidget( Rectangle2.Create( 0d, 0d, 20d, 20d ), null, 0, StringTable.Get( 1990640428 ), fontId, string.Format( StringTable.Get( 1990467892 ), StringTable.Get( 1990514570 ) ) );
	}
}
private void EnsureStatefulWidgets()
{
	if ( this.statefulWidget == null || this.baseWidget == null )
	{
		// TextStyle.Font and, later, TextOptions.Value are changed for the duration of two
		// throwaway text objects, whose operation output is captured before the objects are
		// deleted; the saved values are restored afterwards in reverse order.
		string font = Document.TextStyle.Font;
		Document.TextStyle.Font = StringTable.Get( 1990438269 );
		int id = Document.AddTextObject( false );
		string first = Document.ApplyOperation( id, StringTable.Get( 1990467879 ) );
		Document.DeleteObject( id );
		string text = Document.TextOptions.Value;
		Document.TextOptions.Value = StringTable.Get( 1990441182 );
		Document.TextStyle.Font = StringTable.Get( 1990438285 );
		id = Document.AddTextObject( true );
		string second = Document.ApplyOperation( id, StringTable.Get( 1990467879 ) );
		Document.DeleteObject( id );
		Document.TextOptions.Value = text;
		Document.TextStyle.Font = font;
		// The stateful form draws both captured outputs in sequence, and the base form draws only
		// the first.
		this.statefulWidget = CreateWidget( Rectangle2.Create( 0d, 0d, 20d, 20d ), null, 0, null, 0, first + second );
		this.baseWidget = CreateWidget( Rectangle2.Create( 0d, 0d, 20d, 20d ), null, 0, null, 0, first );
	}
}
private PageElement2 CreateWidget( Rectangle2 rect, string objectName, int objectId, string fontName, int fontId, string content )
{
	FormXObject form = (FormXObject)Document.Objects[ Document.AddObject( StringTable.Get( 1990438301 ) ) ];
	PageElement2 widget = new PageElement2( form );
	widget.GetBounds().SetRect( rect );
	// A null name adds no XObject dictionary, an empty name adds an empty dictionary, and a
	// non-empty name also maps that name to object objectId; fonts follow the same three cases.
	if ( objectName != null )
	{
		widget.GetResources().SetXObjects( new DictElement<ChoiceFieldBase>( widget, InitMode.Default ) );
		if ( objectName.Length > 0 )
		{
			widget.GetResources().GetXObjects()[objectName] = new ChoiceFieldBase( Document.Objects[objectId] );
		}
	}
	if ( fontName != null )
	{
		widget.GetResources().SetFonts( new DictElement<TextElement7>( widget, InitMode.Default ) );
		if ( fontName.Length > 0 )
		{
			widget.GetResources().GetFonts()[fontName] = new TextElement7( Document.Objects[fontId] );
		}
	}
	form.SetContent( content );
	// Content longer than 64 is compressed; at exactly 64 it is left as is.
	if ( form.Length > 64 )
	{
		form.Compress();
	}
	return widget;
}
public void EnsureAcroFormDefaults()
{
	// Missing levels are created in order (AcroForm as an indirect object, then the field array,
	// the resources and the font dictionary), because each check reads the level made by the one
	// before it.
	FormElement form = new FormElement( Document.Objects.Catalog );
	if ( form.GetAcroForm() == null )
	{
		form.SetAcroForm( new GroupElement5( form, InitMode.Indirect ) );
	}
	if ( form.GetAcroForm().GetFields() == null )
	{
		form.GetAcroForm().SetFields( new ArrayElement<ArrayBase>( form, InitMode.Default ) );
	}
	if ( form.GetAcroForm().GetResources() == null )
	{
		form.GetAcroForm().SetResources( new BorderElement( form, InitMode.Default ) );
	}
	if ( form.GetAcroForm().GetResources().GetFonts() == null )
	{
		form.GetAcroForm().GetResources().SetFonts( new DictElement<TextElement7>( form, InitMode.Default ) );
	}
	// The font dictionary is read once; each of the three named default fonts is added through
	// SetAction only if that name is absent.
	AtomDictionary fonts = form.GetAcroForm().GetResources().GetFonts().GetAtoms();
	if ( !fonts.ContainsKey( StringTable.Get( 1990642881 ) ) )
	{
		SetAction( Document.Objects[ Document.AddFont( StringTable.Get( 1990504832 ), CharsetKind.Latin ) ], StringTable.Get( 1990498619 ), StringTable.Get( 1990642881 ) );
	}
	if ( !fonts.ContainsKey( StringTable.Get( 1990642900 ) ) )
	{
		SetAction( Document.Objects[ Document.AddFont( StringTable.Get( 1990504870 ), CharsetKind.Latin ) ], StringTable.Get( 1990498619 ), StringTable.Get( 1990642900 ) );
	}
	if ( !fonts.ContainsKey( StringTable.Get( 1990640428 ) ) )
	{
		SetAction( Document.Objects[ Document.AddFont( StringTable.Get( 1990468341 ), CharsetKind.Latin ) ], StringTable.Get( 1990498619 ), StringTable.Get( 1990640428 ) );
	}
	if ( form.GetAcroForm().GetFields().GetIndirect() != null )
	{
		form.GetAcroForm().SetFields( form.GetAcroForm().GetFields() );
	}
}
private void AssignKids( ParseContext parentContext, System.Collections.Generic.List<ParseContext> kids )
{
	ArrayBase parent = new ArrayBase( parentContext );
	ArrayBase kid;
	string fieldType;
	Element defaultValue;
	int parentId = parent.GetReference().ObjectId;
	// With no kids, or with only the parent itself in the list, the parent's Kids entry is removed
	// and nothing else changes.
	if ( kids.Count == 0 || ( kids.Count == 1 && kids[0].ObjectId == parentId ) )
	{
		parent.SetKids( null );
		return;
	}
	parent.SetKids( new ArrayElement<ArrayBase>( parent, InitMode.Default ) );
	fieldType = null;
	defaultValue = null;
	// Every kid other than the parent is linked back to it and added to the new Kids array; the
	// parent, if listed, is inspected but not added.
	foreach ( ParseContext context in kids )
	{
		kid = new ArrayBase( context );
		if ( kid.GetReference().ObjectId != parentId )
		{
			kid.SetParent( parent );
			parent.GetKids().Add( kid );
		}
		// The first non-null field type and the first non-null default value found among the kids
		// are hoisted to the parent.
		if ( fieldType == null )
		{
			fieldType = kid.GetFieldType();
		}
		if ( defaultValue == null )
		{
			defaultValue = kid.GetDefaultValue();
		}
		// Type, value and default are cleared on every kid, including the parent if it is in the
		// list; the hoisted type and default are written back afterwards, but a value is not.
		kid.SetFieldType( null );
		kid.SetValue( null );
		kid.SetDefaultValue( null );
	}
	if ( fieldType != null )
	{
		parent.SetFieldType( fieldType );
	}
	if ( defaultValue != null )
	{
		parent.SetDefaultValue( defaultValue );
	}
}
// ----- Adding Fields -----
public ElementRef AddCheckBox( Rectangle2 rect,string fieldName )
{
	return ProcessField(StringTable.Get( 1990437899 ), rect, fieldName);
}
public ElementRef AddRadioButton( Rectangle2 rect,string fieldName )
{
	return ProcessField(StringTable.Get( 1990437914 ), rect, fieldName);
}
private ElementRef ProcessField(string fieldType,Rectangle2 rect,string fieldName)
{
	// Only the check box and radio button table keys produce a field; any other type returns null.
	if ( fieldType == StringTable.Get( 1990437899 ) || fieldType == StringTable.Get( 1990437914 ) )
	{
		ImageAtomElement widget = new ImageAtomElement(Document, rect);
		ElementRef field = ElementRef.Create( widget.ObjectId, widget.Store );
		// The widget is attached under its name before its field attributes are set.
		this[fieldName] = field;
		ArrayBase fieldElement = new ArrayBase(field);
		fieldElement.SetFieldType( StringTable.Get( 1990483417 ) );
		// Check box and radio button get different flag values; everything else they receive is
		// identical.
		fieldElement.SetFlags( fieldType == StringTable.Get( 1990437899 ) ? 131072 : 0 );
		fieldElement.SetDefaultAppearance( StringTable.Get( 1990437928 ) );
		field.SetStates( new string[0], new int[1] );
		return field;
	}
	else
	{
		return null;
	}
}
public ElementRef AddChoiceField( System.Collections.Generic.List<ParseContext> widgets, string fieldName, string value )
{
	// An empty widget list throws before any object is created.
	if ( widgets.Count == 0 )
	{
		throw new Exception( StringTable.Get( 1990437958 ) );
	}
	// A new parent object becomes the named field, and the widgets become its kids.
	ElementRef field = ElementRef.Create( Document.AddObject( StringTable.Get( 1990437995 ) ), Document.Objects );
	this[fieldName] = field;
	AssignKids( field, widgets );
	ArrayBase fieldElement = new ArrayBase(field);
	// The value is set after AssignKids, which clears values on the kids and does not hoist them.
	fieldElement.SetValue( new Element( new TextAtom( value ), field ) );
	return field;
}
public ElementRef AddTextField( Rectangle2 rect,string fieldName, string value )
{
	ColorSpaceReference widget = new ColorSpaceReference(Document, rect);
	ElementRef field = ElementRef.Create( widget.ObjectId, widget.Store );
	// With a null name the widget is not attached to the form tree, though its field attributes
	// are still set.
	if ( fieldName != null )
	{
		this[fieldName] = field;
	}
	ArrayBase fieldElement = new ArrayBase(field);
	fieldElement.SetFieldType( StringTable.Get( 1990483406 ) );
	fieldElement.SetFlags( 4096 );
	fieldElement.SetQuadding( 1 );
	fieldElement.SetDefaultAppearance( StringTable.Get( 1990437928 ) );
	if ( value != null )
	{
		fieldElement.SetValue( new Element( new TextAtom( value ), field ) );
	}
	return field;
}
public ElementRef AddPushButton( Rectangle2 rect,string fieldName, string caption )
{
	ShadedLayerElement widget = new ShadedLayerElement(Document, rect, caption);
	ElementRef field = ElementRef.Create( widget.ObjectId, widget.Store );
	this[fieldName] = field;
	ArrayBase fieldElement = new ArrayBase(field);
	fieldElement.SetFieldType( StringTable.Get( 1990483415 ) );
	fieldElement.SetFlags( 65536 );
	fieldElement.SetDefaultAppearance( StringTable.Get( 1990438047 ) );
	return field;
}
public ElementRef AddCheckBoxField( Rectangle2 rect, string fieldName, bool isChecked )
{
	SignatureFieldElement widget = new SignatureFieldElement(Document, rect, isChecked);
	ElementRef field = ElementRef.Create( widget.ObjectId, widget.Store );
	this[fieldName] = field;
	ArrayBase f = new ArrayBase(field);
	f.SetFieldType( StringTable.Get( 1990483415 ) );
	// The stored value is one of two table names, chosen by isChecked.
	f.SetValue( new Element( new NameAtom( isChecked ? StringTable.Get( 1990467616 ) : StringTable.Get( 1990467614 ) ), f.GetOwner() ) );
	return field;
}
public ElementRef AddRadioGroup( Rectangle2[] rects,string fieldName,int selected )
{
	System.Collections.Generic.List<ParseContext> buttons = new System.Collections.Generic.List<ParseContext>();
	ElementRef field;
	ArrayBase radioElement;
	for ( int i = 0; i < rects.Length; i++ )
	{
		// Each button is named by its index as text and starts in the on state only when its index
		// equals selected.
		RadioWidget rb = new RadioWidget(Document,rects[i],i.ToString(),i == selected);
		buttons.Add(rb);
	}
	field = ElementRef.Create( Document.AddObject( StringTable.Get( 1990438069 ) ), Document.Objects );
	this[fieldName] = field;
	AssignKids( field, buttons );
	radioElement = new ArrayBase(field);
	// The value is the selected index as text, so selected 2 gives "2" and matches button 2's
	// name; an out-of-range index such as -1 leaves no button on but is still written as the
	// value.
	radioElement.SetValue( new Element( new NameAtom( selected.ToString() ), radioElement.GetOwner() ) );
	return field;
}
// ----- Removing Fields -----
public void RemoveField( ElementRef field )
{
	// Collects the field and its descendants (depth limit 100), detaches its widgets from their
	// pages, then unlinks each collected object from its parent or the AcroForm field array; the
	// objects themselves are not deleted.
	System.Collections.Generic.HashSet<int> objnums = new System.Collections.Generic.HashSet<int>();
	ElementRef.GetDescendants( field, 100, objnums, new System.Collections.Generic.List<ElementRef>() );
	objnums.Add(field.ObjectId);
	foreach ( Annotation3 wc in field.GetWidgets() )
	{
		RemoveFromPage( Document, wc.ObjectId );
	}
	foreach ( int objnum in objnums )
	{
		RemoveFromParent( Document, objnum );
	}
}
private static void RemoveFromPage( Document3 document, int objectId )
{
	// Anything that is not an annotation, has no page, or whose page has no annotation list is
	// left untouched.
	Annotation3 annotation = document.Objects[objectId] as Annotation3;
	if ( annotation == null )
	{
		return;
	}
	Page2 page = annotation.Page;
	if ( page == null )
	{
		return;
	}
	AtomList annots = page.Resolve( Atom.GetItem( page.Atom, StringTable.Get( 1990480859 ) ) ) as AtomList;
	if ( annots == null )
	{
		return;
	}
	RemoveReference( annots, objectId );
}
private static void RemoveFromParent( Document3 document, int objectId )
{
	AtomList kids = null;
	DocumentCatalog catalog = document.Objects.Catalog;
	ParseContext field = document.Objects[objectId];
	// A field with no parent entry is treated as top-level and removed from the AcroForm field
	// array.
	ParseContext parent = catalog.ResolveObject( Atom.GetItem( field.Atom, StringTable.Get( 1990485719 ) ) );
	if ( parent == null )
	{
		Atom acroForm = catalog.Resolve( Atom.GetItem( catalog.Atom, StringTable.Get( 1990496339 ) ) );
		kids = catalog.Resolve( Atom.GetItem( acroForm, StringTable.Get( 1990480833 ) ) ) as AtomList;
	}
	else
	{
		kids = parent.Resolve( Atom.GetItem( parent.Atom, StringTable.Get( 1990483343 ) ) ) as AtomList;
	}
	if ( kids != null )
	{
		RemoveReference( kids, objectId );
		// The parent entry is cleared only when a list was found to remove the field from.
		Atom.RemoveItem( field.Atom, StringTable.Get( 1990485719 ) );
	}
}
private static bool RemoveReference( AtomList list, int objectId )
{
	if ( list != null )
	{
		// Only the first matching reference is removed; the result is true if one was found.
		for ( int i = 0; i < list.Count; i++ )
		{
			ReferenceAtom reference = list[i] as ReferenceAtom;
			if ( reference != null && reference.ObjectNumber == objectId )
			{
				RemoveAtIndex( list, i );
				return true;
			}
		}
	}
	return false;
}
private static void RemoveAtIndex( AtomList list, int index )
{
	// Index 0 is removed by copying the list, clearing it and appending items 1 onward; any other
	// index uses RemoveAt.
	if ( index == 0 )
	{
		Atom[] items = new Atom[list.Count];
		list.CopyTo( items, 0 );
		list.Clear();
		for ( int i = 1; i < items.Length; i++ )
		{
			list.Append( items[i] );
		}
		return;
	}
	list.RemoveAt( index );
}
// ----- Merging Fields -----
public bool MergeDuplicateFields( ElementRef field )
{
	bool modified = false;
	// Works on the siblings of the given field: its parent's Kids, or the AcroForm field array
	// when it has no parent.
	FormElement formField = new FormElement( Document.Objects[Document.RootId] );
	ArrayBase parent = new ArrayBase( field );
	ArrayBase parentField = parent.GetParent();
	GroupElement5 acroForm = formField.GetAcroForm();
	ArrayElement<ArrayBase> kids = parentField != null ? parentField.GetKids() : acroForm.GetFields();
	Dictionary<string, List<ArrayBase>> fbn = new Dictionary<string, List<ArrayBase>>();
	// Siblings are grouped by name, and nameless ones are skipped.
	foreach ( ArrayBase kid in kids )
	{
		if ( kid != null )
		{
			string key = kid.GetName();
			if ( key == null )
			{
				continue;
			}
			if ( !fbn.ContainsKey( key ) )
			{
				fbn[key] = new List<ArrayBase>();
			}
			fbn[key].Add( kid );
		}
	}

	foreach ( KeyValuePair<string,List<ArrayBase>> pair in fbn )
	{
		// Each name with two or more fields gets a new prototype field, added to the same sibling
		// list, which becomes their shared parent.
		if ( pair.Value.Count > 1 )
		{
			modified = true;
			ArrayBase prototype = new ArrayBase( formField, InitMode.Default );
			{
				prototype.SetKids(new ArrayElement<ArrayBase>(prototype, InitMode.Default));
				if ( parentField != null )
				{
					parentField.GetKids().Add( prototype );
					prototype.SetParent( parentField );
				}
				else
				{
					acroForm.GetFields().Add( prototype );
				}

				// Type, name, alternate name, flags, value and default are moved from each
				// candidate to the prototype; later candidates overwrite earlier ones, so A with
				// value "x" followed by B with value "y" leaves "y".
				foreach ( ArrayBase fieldCandidate in pair.Value )
				{
					if ( !string.IsNullOrEmpty( fieldCandidate.GetFieldType() ) )
					{
						prototype.SetFieldType( fieldCandidate.GetFieldType() );
						fieldCandidate.SetFieldType( null );
					}

					if ( !string.IsNullOrEmpty( fieldCandidate.GetName() ) )
					{
						prototype.SetName( fieldCandidate.GetName() );
						fieldCandidate.SetName( null );
					}

					if ( !string.IsNullOrEmpty( fieldCandidate.GetAlternateName() ) )
					{
						prototype.SetAlternateName( fieldCandidate.GetAlternateName() );
						fieldCandidate.SetAlternateName( null );
					}

					int? flags = fieldCandidate.GetFlags();
					if ( flags.HasValue )
					{
						prototype.SetFlags( fieldCandidate.GetFlags() );
						fieldCandidate.SetFlags( null );
					}

					if ( fieldCandidate.GetValue() != null )
					{
						prototype.SetValue( fieldCandidate.GetValue() );
						fieldCandidate.SetValue( null );
					}

					if ( fieldCandidate.GetDefaultValue() != null )
					{
						prototype.SetDefaultValue( fieldCandidate.GetDefaultValue() );
						fieldCandidate.SetDefaultValue( null );
					}

					// Each candidate leaves the sibling list and becomes a kid of the prototype;
					// the loop runs over the group list, not over kids.
					kids.Remove( fieldCandidate );
					prototype.GetKids().Add( fieldCandidate );
					fieldCandidate.SetParent( prototype );
				}
			}
		}
	}

	// True when at least one name had duplicates.
	return modified;
}
}
