/*
 * Represents an element that is supported only when algo() yields an AtomDictionary, and it adds
 * "Planes" to the keys reported by the base. It permits seven child names. It keeps strings under
 * "Filename" and "Planes", which are read through different accessors, and two nullable flags
 * under "KeepInMemory" and "ReuseCachedResult". WriteValues announces keys to the writer in a
 * fixed order. It emits a non-empty name and the negative entries of the integer lists from iko
 * and iks. While each list is walked, the matching array field is bound with algk(algj()) and
 * unbound in a finally block, and ResetState drops all three fields.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Helpers;

#endregion

internal sealed partial class ListSettings : Element
{
    /// <summary>
    /// Bound only while the "PlaneIndex" list is walked; it is reset to null afterwards and by
    /// ResetState.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> intValues;

    /// <summary>
    /// Used the same way for the "ResampleWidth" list.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> indexValues;

    /// <summary>
    /// Used the same way for the "CropPaths" list.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> stringValues;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ListSettings" /> class.
    /// </summary>
    public ListSettings()
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ListSettings" /> class.
    /// </summary>
    public ListSettings(Atom sName, ParseContext cParent) : this()
    {
        // IsSupported is the override below, so the pair is also rejected when algo() is not an
        // AtomDictionary.
        if (!IsSupported(sName, cParent))
        {
            throw new ArgumentException(
                Resx.GetString(Resx.ResId.ElementElementConstructorParentAndNameAreIncompatible));
        }
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ListSettings" /> class.
    /// </summary>
    public ListSettings(ParseContext cParent) : this()
    {
        // Applies the same rule to the parent-only form, through __nd9102399f31803ef01d79549.
        if (!__nd9102399f31803ef01d79549(cParent))
        {
            throw new ArgumentException(
                Resx.GetString(Resx.ResId.ElementElementConstructorParentAndNameAreIncompatible));
        }
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ListSettings" /> class with the specified similarity level.
    /// </summary>
    public ListSettings(Element cElement, InitMode eSimilarityLevel = InitMode.Default) : this()
    {
        // Exact passes true to algc and Soft passes false, while Default leaves algc uncalled; the
        // copy from cElement.algm() happens in every mode.
        if (eSimilarityLevel == InitMode.Exact)
        {
            algc(true);
        }
        if (eSimilarityLevel == InitMode.Soft)
        {
            algc(false);
        }
        __ne206b58d82add01ce440cdd3(cElement.algm());
    }

    /// <summary>
    ///     Tests if an atom can be added to or set on this element.
    /// </summary>
    public override bool IsSupported(Atom cAtom, ParseContext oParent)
    {
        // The base check runs first, and algo() is consulted only when it passes, because &&
        // short-circuits.
        return base.IsSupported(cAtom, oParent) && algo() is AtomDictionary;
    }

    internal override void CollectKeys(List<string> cSections)
    {
        base.CollectKeys(cSections);
        // Appended after the base keys, so "Planes" comes last in cSections.
        cSections.AddRange(new string[1] { "Planes" });
    }

    /// <summary>
    ///     Test to make sure contained elements can be added to this one.
    /// </summary>
    public override ElementFlags LookupKind(string sChildName)
    {
        // A base answer other than None wins over the list below.
        ElementFlags eSBTY = base.LookupKind(sChildName);
        if (eSBTY != ElementFlags.None) return eSBTY;
        switch (sChildName)
        {
            case "Filename":
            case "KeepInMemory":
            case "ReuseCachedResult":
            case "CropPaths":
            case "H":
            case "L":
            case "U":
                // The seven listed names are Allowed; any other name, including "Planes",
                // "PlaneIndex" and "ResampleWidth", falls through.
                return ElementFlags.Allowed;
        }
        // For unlisted names this is still None.
        return eSBTY;
    }

    /// <summary>
    ///     Saves the element to an Element Package.
    /// </summary>
    public override void WriteValues(ElementWriter cESEQ)
    {
        try
        {
            // When the writer declines the element the method returns at once, but the outer
            // finally still runs.
            if (!cESEQ.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            base.WriteValues(cESEQ);
            algk(cESEQ);
            cESEQ.__n44b977c5a62e178b77d1971d("Filename");
            string sVal = GetName();
            // Both null and the empty string are skipped, so only a non-empty name is emitted.
            if (sVal != "" && sVal != null)
            {
                cESEQ.__nb37deacc37298ade0c624e89(sVal);
            }
            cESEQ.__n44b977c5a62e178b77d1971d("Planes");
            // The value-less writer call is made only when no title is stored under "Planes".
            if (GetTitle() == null)
            {
                cESEQ.__n939bf9a9f8b22deef6899a7c();
            }
            cESEQ.__n44b977c5a62e178b77d1971d("PlaneIndex");
            // A null list skips the block; an empty list binds and unbinds intValues without
            // emitting anything.
            IList<int> eSResizeWidths = iko();
            if (eSResizeWidths != null)
            {
                int nElementCount = eSResizeWidths.Count;
                try
                {
                    // The inner finally resets intValues even if writing an entry throws, before
                    // the outer catch sees the exception.
                    intValues.algk(algj());
                    for (int i = 0; i < nElementCount; i++)
                    {
                        int nLoopIDX = eSResizeWidths[i];
                        // Only negative entries are emitted; for [3, -1, 0, -7] the writer
                        // receives "-1" and then "-7".
                        if (nLoopIDX < 0)
                        {
                            cESEQ.__nb37deacc37298ade0c624e89(nLoopIDX.ToString());
                        }
                    }
                }
                finally
                {
                    intValues.algk(null);
                }
            }
            cESEQ.__n44b977c5a62e178b77d1971d("KeepInMemory");
            GetEnabled();
            cESEQ.__n44b977c5a62e178b77d1971d("ResampleWidth");
            IList<int> val = iks();
            if (val != null)
            {
                int nElementCount = val.Count;
                try
                {
                    // Follows the PlaneIndex pattern, with indexValues bound and only negative
                    // entries emitted.
                    indexValues.algk(algj());
                    for (int j = 0; j < nElementCount; j++)
                    {
                        int nLoopIDX = val[j];
                        if (nLoopIDX < 0)
                        {
                            cESEQ.__nb37deacc37298ade0c624e89(nLoopIDX.ToString());
                        }
                    }
                }
                finally
                {
                    indexValues.algk(null);
                }
            }
            cESEQ.__n44b977c5a62e178b77d1971d("ReuseCachedResult");
            GetHidden();
            cESEQ.__n44b977c5a62e178b77d1971d("CropPaths");
            IList<string> eBlurRadii = ikw();
            if (eBlurRadii != null)
            {
                int nElementCount = eBlurRadii.Count;
                try
                {
                    // stringValues is bound while the CropPaths entries are walked and is reset in
                    // the finally below.
                    stringValues.algk(algj());
                    for (int k = 0; k < nElementCount; k++)
                    {
                        _ = eBlurRadii[k];
                    }
                }
                finally
                {
                    stringValues.algk(null);
                }
            }
        }
        catch (Exception ex)
        {
            // An exception from any step goes to the writer with this element instead of
            // propagating.
            cESEQ.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            // Runs on every path, including the early return.
            algk(null);
            cESEQ.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public string GetName()
    {
        return alhb("Filename");
    }

    public void SetName(string value)
    {
        alhc("Filename", value);
    }

    public string GetTitle()
    {
        // "Planes" is read through alhh and written through alhi, not the alhb/alhc pair used for
        // "Filename".
        return alhh("Planes");
    }

    public void SetTitle(string value)
    {
        alhi("Planes", value);
    }

    public bool? GetEnabled()
    {
        return alhj("KeepInMemory");
    }

    public void SetEnabled(bool? value)
    {
        alhk("KeepInMemory", value);
    }

    public bool? GetHidden()
    {
        return alhj("ReuseCachedResult");
    }

    public void SetHidden(bool? value)
    {
        alhk("ReuseCachedResult", value);
    }

    public override void ResetState()
    {
        base.ResetState();
        // Drops all three array fields after the base reset.
        intValues = null;
        indexValues = null;
        stringValues = null;
    }
}
