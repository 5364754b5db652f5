/*
 * Exposes a native text style handle as typed properties, each reading or writing one native
 * value. The public constructor creates its own handle and treats IsSatisfied() being true as a
 * creation failure; the internal one adopts a handle together with an owner object. Dispose can be
 * called directly or from the finalizer. While IsSatisfied() is false, it commits the handle only
 * when no owner was given and then resets it to the default handle. Several settings are
 * write-only, and enum settings cross to the native side as ints.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal sealed partial class TextStyle3 : IDisposable
{
	/// <summary>
	/// All properties go through this handle; once Dispose releases it, it holds the default value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TextStyleHandle nativeStyle;
	/// <summary>
	/// Non-null for an adopted handle, which makes Dispose skip Commit.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object owner;
	internal TextStyle3 (TextStyleHandle nativeStyle, object owner) {
		this.nativeStyle = nativeStyle;
		this.owner = owner;
	}
	[Category("Settings")]
	[Description("XTextStyle constructor.")]
	public TextStyle3()
	{
		nativeStyle = TextStyleHandle.Create ();
		// A new handle for which IsSatisfied() is true is raised as an IGException instead of
		// being kept.
		if (nativeStyle.IsSatisfied ())
			throw IGException.Create (ManifestStrings.ResolveString (-42398696));
		owner = null;
	}
	[Category("Settings")]
	[Description("XTextStyle destructor.")]
	~TextStyle3()
	{
		// Same release path as Dispose(); the disposing flag doesn't change what Dispose(bool)
		// does.
		Dispose(false);
	}
	[Category("Settings")]
	[Description("Dispose of the XTextStyle.")]
	public void Dispose() 
	{
		Dispose(true);
		// Suppressing finalization after the release keeps the finalizer from running it a second
		// time.
		GC.SuppressFinalize(this);
	}
	[Category("Settings")]
	protected void Dispose(bool disposing)
	{
		// Work happens only while IsSatisfied() is false; owner is cleared either way.
		if (!nativeStyle.IsSatisfied()) {
			if (owner == null)
				nativeStyle.Commit ();
			nativeStyle = default(TextStyleHandle);
		}
		owner = null;
		// KeepAlive holds this instance until the native calls above have returned, so the
		// finalizer can't run over a handle still in use.
		GC.KeepAlive (this);
	}
	[Category("Settings")]
	[Description("A string representation of the style.")]
	public override String ToString()
	{
		// Returns the native text value, so it reflects the settings the handle currently holds.
		return StyleDescription;
	}
	[Category("Settings")]
	[Description ("A string representation of the style.")]
	public String  StyleDescription
	{
		get { return nativeStyle.GetTextValue (); }
		set 
		{
			nativeStyle.SetTextValue (value);
			// Every setter ends with KeepAlive so the wrapper can't be finalized, and its handle
			// released, while the native setter runs; the getters don't do this.
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The text size (points).")]
	public Double  Size {
		get { return nativeStyle.GetDouble1 (); }
		set {
			nativeStyle.SetDouble1 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The first line of paragraph indent (points).")]
	public Double  FirstLineIndent {
		// Write-only, like several settings below: it has no getter.
		set {
			nativeStyle.SetDouble2 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The inter-character spacing (points).")]
	public Double  CharacterSpacing {
		get { return nativeStyle.GetDouble3 (); }
		set {
			nativeStyle.SetDouble3 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The inter-word spacing (points).")]
	public Double  WordSpacing {
		get { return nativeStyle.GetDouble4 (); }
		set {
			nativeStyle.SetDouble4 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The inter-line spacing (points).")]
	public Double  LineSpacing {
		set {
			nativeStyle.SetDouble5 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The inter-paragraph spacing (points).")]
	public Double  ParagraphSpacing {
		set {
			nativeStyle.SetDouble6 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
	public int BaselineOffset {
		// Unlike the spacing settings, this one is an integer.
		set {
			nativeStyle.SetInt1 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The horizontal justification factor (0 to 1).")]
	public Double  HorizontalScale {
		set {
			nativeStyle.SetDouble7 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to apply an underline.")]
	public Boolean  Underline {
		set {
			nativeStyle.SetFlag1 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to apply a strikethrough.")]
	public Boolean  Strikethrough {
		set {
			nativeStyle.SetFlag2 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to apply a double strikethrough.")]
	public Boolean  DoubleStrikethrough {
		set {
			nativeStyle.SetFlag3 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The width of outline to use.")]
	public Double  OutlineWidth {
		set {
			nativeStyle.SetDouble8 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to synthesize and apply an italic style.")]
	public Boolean  Italic {
		get { return nativeStyle.GetFlag4 (); }
		set {
			nativeStyle.SetFlag4 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to synthesize and apply a bold style.")]
	public Boolean  Bold {
		get { return nativeStyle.GetFlag5 (); }
		set {
			nativeStyle.SetFlag5 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to preserve white space characters for plain text.")]
	public Boolean  PreserveWhitespace {
		get { return nativeStyle.GetFlag6 (); }
		set {
			nativeStyle.SetFlag6 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The kerning of type.")]
	public KerningMode  Kerning {
		// The cast back doesn't validate, so a native value the enum doesn't define comes back
		// unchanged as that number.
		get { return (KerningMode) (nativeStyle.GetInt2 ()); }
		set {
			// Enum settings are sent as int casts of their values.
			nativeStyle.SetInt2 ((int) (value));
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The usage of characters.")]
	public UsageLevel CharacterUsage {
		get { return (UsageLevel) (nativeStyle.GetInt3 ()); }
		set {
			nativeStyle.SetInt3 ((int) (value));
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The paragraph indent (points).")]
	public Double  ParagraphIndent {
		set {
			nativeStyle.SetDouble9 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The default text direction.")]
	public Justification  TextDirection {
		get { return (Justification) (nativeStyle.GetInt4 ()); }
		set {
			nativeStyle.SetInt4 ((int) (value));
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The ID of the current font.")]
	public int FontId {
		get { return nativeStyle.GetInt5 (); }
		set {
			nativeStyle.SetInt5 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The horizontal positioning factor (0 to 1).")]
	public Double  HorizontalPositioning {
		get { return nativeStyle.GetDouble10 (); }
		set {
			nativeStyle.SetDouble10 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("The vertical positioning factor (0 to 1).")]
	public Double  VerticalPositioning {
		set {
			nativeStyle.SetDouble11 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to show pilcrows or not. This is equivalent to the pilcrows stylerun attribute.")]
	public Boolean  ShowPilcrows {
		set {
			nativeStyle.SetFlag7 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Whether to automatically add accessibility tags or not. This is equivalent to the autotag stylerun attribute.")]
	public Boolean  AutoTag {
		set {
			nativeStyle.SetFlag8 (value);
			GC.KeepAlive (this);
		}
	}
	[Category("Settings")]
	[Description ("Determines what method to use when applying a synthetic bold.")]
	public SyntheticBold  SyntheticBoldMethod {
		set {
			// The enum collapses to one flag: Outline sets it true and every other value sets it
			// false.
			nativeStyle.SetFlag9 (value == SyntheticBold.Outline);
			GC.KeepAlive (this);
		}
	}
}
