/*
 * Describes a named element with a name, a required first value from a small fixed set, a list of
 * strings and an optional last value, and checks it through an ElementWriter. AddAttributeNames
 * registers two of its keys, ResolveKeyFlags marks four keys Stored once the NameElement base
 * declines them, and WriteTo visits them in order. WriteTo reports a missing first value and any
 * name, first value or last value outside its accepted strings. First and last values are stored
 * as name values by key, and ClearFields drops the cached list.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Named element holding a first value, a list of string values and a last value.
/// </summary>
internal sealed partial class StringListElement2 : NameElement
{
    /// <summary>
    /// Attached to the writer only while its items are traversed, and nulled by ClearFields.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> Values;

    /// <summary>
    /// Default constructor for StringListElement2
    /// </summary>
    public StringListElement2()
    {
    }

    /// <summary>
    /// Atom based constructor for StringListElement2.
    /// </summary>
    public StringListElement2(Atom a, ParseContext b) : this()
    {
        // Validation goes through the inherited IsValid and throws before the object is used.
        if (!IsValid(a, b))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    /// <summary>
    /// Context based constructor for StringListElement2.
    /// </summary>
    public StringListElement2(ParseContext a) : this()
    {
        if (!IsValid(a))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Copy constructor for StringListElement2.  Create a copy of the contents of A.
    /// </summary>
    public StringListElement2(Element a, InitMode b = InitMode.Default) : this()
    {
        // Default mode keeps the current recursion setting.
        if (b == InitMode.Recursive)
        {
            SetRecursive(true);
        }
        if (b == InitMode.Shallow)
        {
            SetRecursive(false);
        }
        CopyFrom(a.ToAtom());
    }

    internal override void AddAttributeNames(List<string> a)
    {
        base.AddAttributeNames(a);
        // Only the first-value key and the list key are registered here; the name key and the
        // last-value key are resolved only in ResolveKeyFlags.
        a.AddRange(new string[] {
            StringTable.Get(1990500217),
            StringTable.Get(1990480833),
        });
    }

    public override ElementFlags ResolveKeyFlags(string a)
    {
        ElementFlags result = base.ResolveKeyFlags(a);
        // Base flags win; any key that matches no branch returns zero.
        if (result != 0) return result;
        if (a == StringTable.Get(1990524616))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990500217))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990480833))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990497220))
        {
            result = ElementFlags.Stored;
        }
        return result;
    }

    public override void WriteTo(ElementWriter a)
    {
        try
        {
            // On a refused Enter, the finally block still clears the writer and calls Leave.
            if (!a.Enter(this)) return;
            base.WriteTo(a);
            SetWriter(a);

            a.Enter(StringTable.Get(1990524616));
            string name = Name();
            // The name may be null; any non-null name other than the single accepted string is
            // reported as invalid, and writing goes on.
            if (name != StringTable.Get(1990485523) && name != null)
            {
                a.ReportInvalid(name);
            }
            a.Enter(StringTable.Get(1990500217));
            string first = GetFirstValue();
            // The first value is required and must be one of three accepted strings: null gives
            // one missing report, and an unlisted string gives one invalid report.
            if (first == null) a.ReportMissing();

            if (first != StringTable.Get(1990480149) && first != StringTable.Get(1990480159) && first != StringTable.Get(1990480173) && first != null)
            {
                a.ReportInvalid(first);
            }
            a.Enter(StringTable.Get(1990480833));
            IList<string> values = GetValues();
            if (values != null)
            {
                int valueCount = values.Count;
                try
                {
                    // List items are read in order under the writer with no per-item check; the
                    // inner finally detaches the writer.
                    Values.SetWriter(GetWriter());
                    for (int i = 0; i < valueCount; i++)
                    {
                        _ = values[i];
                    }
                }
                finally
                {
                    Values.SetWriter(null);
                }
            }
            a.Enter(StringTable.Get(1990497220));
            string last = GetLastValue();
            // The last value is optional: null passes, and otherwise it must match one of two
            // accepted strings.
            if (last != StringTable.Get(1990485545) && last != StringTable.Get(1990500549) && last != null)
            {
                a.ReportInvalid(last);
            }
        } // try
        catch (Exception ex)
        {
            // Exceptions are reported against this element instead of propagating.
            a.ReportError(this, ex);
        } // catch
        finally
        {
            // Runs on every exit path, so Enter is always paired with Leave.
            SetWriter(null);
            a.Leave(this);
        } // finally
    }

    public string GetFirstValue()
    {
        // Stored as a name value, not a plain string, through the base name accessors.
        return GetNameValue(StringTable.Get(1990500217));
    }

    public void SetFirstValue(string a)
    {
        SetNameValue(StringTable.Get(1990500217), a);
    }

    public string GetLastValue()
    {
        // Uses the key that WriteTo checks last, with the same name-value accessors.
        return GetNameValue(StringTable.Get(1990497220));
    }

    public void SetLastValue(string a)
    {
        SetNameValue(StringTable.Get(1990497220), a);
    }

    /// <summary>
    /// Clean up any references to other objects.
    /// </summary>
    public override void ClearFields()
    {
        // The base fields are cleared before the cached list is nulled.
        base.ClearFields();
        Values = null;
    }
}
