/*
 * Describes a dictionary-backed element with a stored list of composite entries and a stored
 * content element, and checks and writes it through an ElementWriter. A constructor either
 * validates an atom or a context and throws ArgumentException when validation fails, or copies
 * another element's atom with an optional recursive or shallow mode. ResolveFlags maps attribute
 * keys to flags after the base class declines them. WriteElement enters this element and then each
 * key in turn, writing the nested entries and content. ResetState drops the cached child
 * references.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Element holding a list of composite entries and a content element.
/// </summary>
internal sealed partial class ChildListElement : Element
{
    /// <summary>
    /// WriteElement attaches the active writer to this array only while the entries are written;
    /// ResetState nulls it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<CompositeElement4> Entries;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Content;

    /// <summary>
    /// Default constructor for ChildListElement
    /// </summary>
    public ChildListElement()
    {
    }

    /// <summary>
    /// Atom based constructor for ChildListElement.
    /// </summary>
    public ChildListElement(Atom a, ParseContext b) : this()
    {
        // Validation runs after the default constructor through the IsValid override below, which
        // also requires a dictionary atom.
        if (!IsValid(a, b))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    /// <summary>
    /// Context based constructor for ChildListElement.
    /// </summary>
    public ChildListElement(ParseContext a) : this()
    {
        if (!IsValid(a))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Copy constructor for ChildListElement.  Create a copy of the contents of A.
    /// </summary>
    public ChildListElement(Element a, InitMode b = InitMode.Default) : this()
    {
        // InitMode.Default leaves the recursion setting as it is; only Recursive and Shallow
        // change it before the atom is copied.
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

    public override bool IsValid(Atom a, ParseContext b)
    {
        // The atom check runs only when the base accepts, because of short-circuit evaluation.
        return base.IsValid(a, b) && GetAtom() is AtomDictionary;
    }

    internal override void AddAttributeNames(List<string> a)
    {
        base.AddAttributeNames(a);
        a.AddRange(new string[] {
            StringTable.Get(1990480599),
        });
    }

    public override ElementFlags ResolveFlags(string a)
    {
        ElementFlags result = base.ResolveFlags(a);
        // A non-zero base result wins; a key that matches none of the local branches returns zero.
        if (result != 0) return result;
        if (a == StringTable.Get(1990480599))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990488054))
        {
            result = ElementFlags.Stored;
        }
        return result;
    }

    public override void WriteElement(ElementWriter a)
    {
        try
        {
            // On a refused Enter the method returns at once, but the finally block still clears
            // the writer and calls Leave.
            if (!a.Enter(this)) return;
            base.WriteElement(a);
            SetWriter(a);

            a.Enter(StringTable.Get(1990480599));
            ArrayElement<CompositeElement4> entries = GetEntries();
            // A missing entries list is reported but does not stop the write; the content key is
            // still visited.
            if (entries == null) a.ReportMissing();

            if (entries != null)
            {
                int entryCount = entries.Count;
                try
                {
                    // The inner finally detaches the writer from the array even if an entry
                    // throws.
                    Entries.SetWriter(GetWriter());
                    for (int i = 0; i < entryCount; i++)
                    {
                        CompositeElement4 entry = entries[i];
                        // Null slots in the array are skipped rather than reported.
                        if (entry != null)
                        {
                            entry.WriteElement(a);
                        }
                    }
                }
                finally
                {
                    Entries.SetWriter(null);
                }
            }
            a.Enter(StringTable.Get(1990488054));
            Element content = GetContent();
            if (content != null)
            {
                content.WriteElement(a);
            }
        } // try
        catch (Exception ex)
        {
            // An exception from any nested write is handed to the writer as an error on this
            // element instead of propagating.
            a.ReportError(this, ex);
        } // catch
        finally
        {
            // Runs on every exit path, including the early return, so this element's writer
            // reference is cleared and Enter is paired with Leave.
            SetWriter(null);
            a.Leave(this);
        } // finally
    }

    /// <summary>
    /// Clean up any references to other objects.
    /// </summary>
    public override void ResetState()
    {
        // The base state is reset first, then the two cached child fields are nulled.
        base.ResetState();
        Entries = null;
        Content = null;
    }
}
