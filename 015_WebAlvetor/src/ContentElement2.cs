/*
 * Element subtype whose backing atom must be an AtomDictionary, with four named properties, order,
 * margin, alignment and filter, written out in that fixed order. GetFlags marks all four as
 * read-only and obsolete, while CollectTokens adds only order. Write brackets its work between an
 * opening and a closing writer call. It hands any exception to the writer instead of letting it
 * escape, and it clears its writer reference in every case. The alignment value is read and stored
 * under the key alignment through GetLevel and SetLevel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement2 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContentElement7 contentElement;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> indexArray;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element childElement;

    public ContentElement2()
    {
    }

    /// <summary>
    /// Both parsing constructors throw ArgumentException when ValidateAtom fails, so a constructed
    /// instance has always passed validation.
    /// </summary>
    public ContentElement2(Atom atom, ParseContext context) : this()
    {
        if (!ValidateAtom(atom, context))
        {
            throw new ArgumentException("Invalid Structure abtom type.");
        }
    }

    public ContentElement2(ParseContext context) : this()
    {
        if (!ValidateAtom(context))
        {
            throw new ArgumentException("Invalid Structure abtom type.");
        }
    }

    /// <summary>
    /// CloneFull calls algc(true) and CloneReadOnly calls algc(false); any other mode calls
    /// neither, and in every case the source's algm() value is passed on afterwards.
    /// </summary>
    public ContentElement2(Element t, InitMode mode = InitMode.None) : this()
    {
        if (mode == InitMode.CloneFull)
            algc(true);

        if (mode == InitMode.CloneReadOnly)
            algc(false);

        __ne206b58d82add01ce440cdd3(t.algm());
    }

    /// <summary>
    /// Both the base check and the AtomDictionary test on algo() must hold.
    /// </summary>
    public override bool ValidateAtom(Atom atom, ParseContext context)
    {
        return base.ValidateAtom(atom, context) && algo() is AtomDictionary;
    }

    internal override void CollectTokens(List<string> names)
    {
        base.CollectTokens(names);
        names.AddRange(new string[] { "order" });
    }

    /// <summary>
    /// A name the base already flags keeps those flags with ReadOnly added; otherwise the four
    /// property names get ReadOnly plus Obsolete, and any other name gets the base result, None.
    /// </summary>
    public override ElementFlags GetFlags(string name)
    {
        ElementFlags flags = base.GetFlags(name);
        if (flags != ElementFlags.None)
        {
            return flags | ElementFlags.ReadOnly;
        }

        if (name == "order" || name == "margin" || name == "alignment" || name == "filter")
        {
            flags = ElementFlags.ReadOnly | ElementFlags.Obsolete;
        }

        return flags;
    }

    public override void Write(ElementWriter writer)
    {
        try
        {
            // A false result ends the write early, but the finally block still runs, so algk(null)
            // and the closing writer call happen either way.
            if (!writer.__n44b977c5a62e178b77d1971d(this)) return;

            base.Write(writer);

            algk(writer);

            // Each property name goes to the writer before its value is handled.
            writer.__n44b977c5a62e178b77d1971d("order");
            ContentElement7 content = oko();
            if (content == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }
            if (content != null)
            {
                content.__nb9b449f3254bc431ac4e9941(writer);
            }

            writer.__n44b977c5a62e178b77d1971d("margin");
            IList<int> margins = okq();
            if (margins != null)
            {
                int count = margins.Count;
                // A count other than two is passed to the writer as expected 2 and actual count,
                // and the loop still walks every element.
                if (count != 2)
                {
                    writer.__n5db584360d07c81a5d3b3759(2, count);
                }
                try
                {
                    // indexArray holds algj() only while margins are checked, and the finally
                    // block resets it to null even if a check throws.
                    indexArray.algk(algj());
                    for (int index = 0; index < count; index++)
                    {
                        int value = margins[index];
                        // Only negative values are passed to the writer, as text.
                        if (value < 0)
                        {
                            writer.__nb37deacc37298ade0c624e89(value.ToString());
                        }
                    }
                }
                finally
                {
                    indexArray.algk(null);
                }
            }

            writer.__n44b977c5a62e178b77d1971d("alignment");
            GetLevel();

            writer.__n44b977c5a62e178b77d1971d("filter");
            Element child = oku();
            if (child != null)
            {
                child.__nb9b449f3254bc431ac4e9941(writer);
            }
        }
        catch (Exception e)
        {
            writer.__n5af374e949600c2c55db5594(this, e);
        }
        finally
        {
            algk(null);

            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public int? GetLevel()
    {
        return alhd("alignment");
    }

    public void SetLevel(int? value)
    {
        alhe("alignment", value);
    }

    /// <summary>
    /// Base references are cleared first, then the three cached child fields.
    /// </summary>
    public override void ClearReferences()
    {
        base.ClearReferences();

        contentElement = null;
        indexArray = null;
        childElement = null;
    }

    private static class ElementHandlers
    {
        public static Element.ElementDefault primaryHandler;
        public static Element.ElementDefault secondaryHandler;
    }
}
