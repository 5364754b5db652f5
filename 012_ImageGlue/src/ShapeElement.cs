using System;
using System.Collections.Generic;

internal sealed partial class ShapeElement : ShapeBase
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Values;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected StyleNode Tags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ScriptNode Scripts;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected EventNode Events;

    public ShapeElement() { SetIncludeAllVisible(true); }

    public ShapeElement(WebAlvetor.IG.Atoms.Atom atom, ElementSource atomSelector) : this() { if (!TryAttach(atom, atomSelector)) throw new ArgumentException(StringTable.Get(-1244047829)); }

    public ShapeElement(ElementSource atomSelector) : this() { if (!TryAttach(atomSelector)) throw new ArgumentException(StringTable.Get(-1244048905)); }

    /// <summary>
    /// KeepAllVisible and UseAbsoluteVisible override the default set by this(); UseDefaultVisible
    /// keeps it.
    /// </summary>
    public ShapeElement(WebAlvetor.IG.Elements.Element element, CreateMode userAbsoluteVisible = CreateMode.UseDefaultVisible) : this()
    {
        if (userAbsoluteVisible == CreateMode.KeepAllVisible) SetIncludeAllVisible(true);
        if (userAbsoluteVisible == CreateMode.UseAbsoluteVisible) SetIncludeAllVisible(false);

        this.Initialize(element.GetAtom());
    }

    /// <summary>
    /// Adds the two extra property names so name-based lookup sees them after the base names.
    /// </summary>
    internal override void CollectNames(List<string> a) //override to alter reflection
    {
        base.CollectNames(a);
        a.AddRange(new string[] { StringTable.Get(-1244048447), StringTable.Get(-1244029917) });
    }

    public override ElementFlags ParseFlag(string a) //override to handle more public properties
    {
        var ff = base.ParseFlag(a);
        if (ff != ElementFlags.None) return ff;

        // Dispatches on length first, so each name is compared only against candidates of the same
        // length; null maps to -1 and falls through to None.
        switch (a?.Length ?? -1)
        {
            case 1:
                if (a == StringTable.Get(-1244056610)) return ElementFlags.Integer;
                break;
            case 2:
                if (a == StringTable.Get(-1244029917)) return ElementFlags.Text;
                if (a == StringTable.Get(-1244026735)) return ElementFlags.Secondary;
                if (a == StringTable.Get(-1244030669) || a == StringTable.Get(-1244045418) || a == StringTable.Get(-1244046513) || a == StringTable.Get(-1244045340) || a == StringTable.Get(-1244046499)) return ElementFlags.Complex;
                // Flags for this name depend on the current class name value.
                if (a == StringTable.Get(-1244030676)) return FlagHelpers.ForValue(GetClassName(), ElementFlags.Complex);
                break;
            case 7:
                if (a == StringTable.Get(-1244048447)) return ElementFlags.Text;
                break;
        }
        return ff;
    }

    public override void ResetState()
    {
        base.ResetState();
        this.Values = null;
        this.Tags = null;
        this.Scripts = null;
        this.Events = null;
    }

    /// <summary>
    /// Each property is opened with Begin and written only when it differs from its default; the
    /// writer set here is always cleared in finally, even after a reported error.
    /// </summary>
    public override void WriteTo(ElementWriter a)
    {
        try
        {
            if (!a.Begin(this)) return;
            base.WriteTo(a);
            SetWriter(a);

            /// Properties...
            a.Begin(StringTable.Get(-1244048447));
            {
                var result = this.GetTypeName();
                // A null type name is written explicitly as null, while the default string is
                // omitted.
                if (null == result) a.WriteNull();
                else if (StringTable.Get(-1244032530) != result) a.WriteValue(result);
            }

            a.Begin(StringTable.Get(-1244029917));
            {
                var result = this.GetNameValue();
                if (null == result) a.WriteNull();
            }

            a.Begin(StringTable.Get(-1244056610));
            {
                var result = this.GetIntegerValue();
                // Only integer values below 0 or above 2 are written; 0 through 2 are treated as
                // default.
                if (null != result && result < 0) a.WriteValue(result.ToString());
                if (null != result && result > 2) a.WriteValue(result.ToString());
            }

            a.Begin(StringTable.Get(-1244026735));
            {
                this.GetSecondaryValue();
            }

            a.Begin(StringTable.Get(-1244030669));
            {
                var result = this.GetValues();
                if (null != result)
                {
                    var length = result.Count;
                    try
                    {
                        // Values needs the element's writer only while its entries are read, and
                        // it is cleared in finally.
                        Values.SetWriter(GetWriter());
                        for (int i = 0; i < length; ++i) { var ii = result[i]; }
                    }
                    finally { Values.SetWriter(null); }
                }
            }

            a.Begin(StringTable.Get(-1244045418));
            {
                var result = this.Description;
                if (result != StringTable.Get(-1244032530) &&
                    result != StringTable.Get(-1244030683) &&
                    result != StringTable.Get(-1244030773) &&
                    result != null)
                    a.WriteValue(result);
            }

            a.Begin(StringTable.Get(-1244046513));
            {
                var result = this.GetTags();
                if (null != result) result.WriteTo(a);
            }

            a.Begin(StringTable.Get(-1244045340));
            {
                var result = this.GetScripts();
                if (null != result) result.WriteTo(a);
            }

            a.Begin(StringTable.Get(-1244046499));
            {
                var result = this.GetEvents();
                if (null != result) result.WriteTo(a);
            }

            a.Begin(StringTable.Get(-1244030676));
            {
                var result = this.GetClassName();
                if (null != result)
                {
                    bool isDefault;
                    // Class names are compared with the defaults grouped by string length; names
                    // matching a default are not written.
                    switch (result.Length)
                    {
                        case 6:
                            isDefault = result == StringTable.Get(-1244032661) || result == StringTable.Get(-1244046472);
                            break;
                        case 4:
                            isDefault = result == StringTable.Get(-1244056881) || result == StringTable.Get(-1244048559);
                            break;
                        case 7:
                            isDefault = result == StringTable.Get(-1244030732);
                            break;
                        case 9:
                            isDefault = result == StringTable.Get(-1244030750);
                            break;
                        case 11:
                            isDefault = result == StringTable.Get(-1244030830);
                            break;
                        case 10:
                            isDefault = result == StringTable.Get(-1244048564);
                            break;
                        case 12:
                            isDefault = result == StringTable.Get(-1244048515);
                            break;
                        case 5:
                            isDefault = result == StringTable.Get(-1244048544);
                            break;
                        default:
                            isDefault = false;
                            break;
                    }

                    if (!isDefault) a.WriteValue(result);
                }
            }
        }
        catch (Exception ex)
        {
            a.ReportError(this, ex);
        }
        finally { SetWriter(null); a.End(this); }
    }

    public string GetNameValue() { return GetStringAttribute(StringTable.Get(-1244029917)); }
    public void SetNameValue(string a) { SetStringAttribute(StringTable.Get(-1244029917), a); }

    public int? GetIntegerValue() { return GetIntAttribute(StringTable.Get(-1244056610)); }
    public void SetIntegerValue(int? a) { SetIntAttribute(StringTable.Get(-1244056610), a); }

    public string GetSecondaryValue() { return GetStringAttribute(StringTable.Get(-1244026735)); }
    public void SetSecondaryValue(string a) { SetStringAttribute(StringTable.Get(-1244026735), a); }

    /// <summary>
    /// Stored as a name attribute under its own key.
    /// </summary>
    public override string Description
    {
        get { return GetNameAttribute(StringTable.Get(-1244045418)); }
        set { SetNameAttribute(StringTable.Get(-1244045418), value); }
    }

    public string GetClassName() { return GetNameAttribute(StringTable.Get(-1244030676)); }
    public void SetClassName(string a) { SetNameAttribute(StringTable.Get(-1244030676), a); }
}
