/*
 * Models an element holding five optional integers stored under the keys "SourcePageNumber",
 * "HardSizeLimit", "ExactPaletteEntryLimit", "MaximumPaletteEntryLimit" and "BitsPerChannel". Each
 * key is read through alhd and written through alhe by a Get/Set pair whose name differs from its
 * key. LookupFlags decides which of these child names may be attached, and two of its answers
 * depend on values already stored. WriteValues announces the keys to the writer in a fixed order
 * and emits a value only when it falls in the ranges tested there. Errors are handed to the
 * writer, and the writer's end call runs on every path.
 */
#region

using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Helpers;

#endregion

internal sealed class ImageSettings : PlainElement
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="ImageSettings" /> class.
    /// </summary>
    public ImageSettings()
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ImageSettings" /> class.
    /// </summary>
    public ImageSettings(Atom sName, ParseContext cParent) : this()
    {
        // Rejects a name and parent that CanAttach turns down, so no instance is created for that
        // combination.
        if (!CanAttach(sName, cParent))
        {
            throw new ArgumentException(
                Resx.GetString(Resx.ResId.ElementElementConstructorParentAndNameAreIncompatible));
        }
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ImageSettings" /> class.
    /// </summary>
    public ImageSettings(ParseContext cParent) : this()
    {
        // Applies the same rule to the parent-only form, through __nd9102399f31803ef01d79549
        // instead of CanAttach.
        if (!__nd9102399f31803ef01d79549(cParent))
        {
            throw new ArgumentException(
                Resx.GetString(Resx.ResId.ElementElementConstructorParentAndNameAreIncompatible));
        }
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ImageSettings" /> class with the specified similarity level.
    /// </summary>
    public ImageSettings(Element cElement, InitMode eSimilarityLevel = InitMode.Default) : this()
    {
        // Exact passes true to algc and Soft passes false; Default matches neither test, so algc
        // is not called, while the copy from cElement.algm() below happens in every mode.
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
    ///     Test to make sure contained elements can be added to this one.
    /// </summary>
    public override ElementFlags LookupFlags(string sChildName)
    {
        // A base answer other than None wins, so the cases below only decide names the base leaves
        // open.
        ElementFlags eSBTY = base.LookupFlags(sChildName);
        if (eSBTY != ElementFlags.None) return eSBTY;
        switch (sChildName)
        {
            case "SourcePageNumber":
                return ElementFlags.Allowed;
            case "HardSizeLimit":
                // A missing channel value counts as 0 and is Allowed; for example 4 gives Allowed
                // and 5 gives Limited.
                return GetChannels().GetValueOrDefault() <= 4 ? ElementFlags.Allowed : ElementFlags.Limited;
            case "ExactPaletteEntryLimit":
                // A missing depth counts as 0 and is Allowed; 8 gives Allowed, and 16 or more
                // gives Restricted.
                return GetDepth().GetValueOrDefault() < 16 ? ElementFlags.Allowed : ElementFlags.Restricted;
            case "MaximumPaletteEntryLimit":
                return ElementFlags.Allowed;
            case "BitsPerChannel":
                return ElementFlags.Allowed;
        }
        // Reached only for unlisted names, where eSBTY is still None.
        return eSBTY;
    }

    /// <summary>
    ///     Saves the element to an Element Package.
    /// </summary>
    public override void WriteValues(ElementWriter cESEQ)
    {
        try
        {
            // When the writer declines the element the method returns at once, but the finally
            // block still runs algk(null) and the end call.
            if (!cESEQ.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            base.WriteValues(cESEQ);
            algk(cESEQ);
            cESEQ.__n44b977c5a62e178b77d1971d("SourcePageNumber");

            int vDefault;

            int? oVal = GetVersion();
            if (oVal != null)
            {
                vDefault = oVal.GetValueOrDefault();
                // Values 1, 2 and 10 through 15 are not emitted, while 3 or 16 would be; a null
                // value emits nothing.
                if (vDefault != 1 && vDefault != 2 && (vDefault < 10 || vDefault > 15))
                {
                    cESEQ.__nb37deacc37298ade0c624e89(oVal.ToString());
                }
            }
            cESEQ.__n44b977c5a62e178b77d1971d("HardSizeLimit");
            int? oVal2 = GetChannels();
            // Null compares false, so only values below 1 are emitted, such as 0 or -2.
            if (oVal2 < 1)
            {
                cESEQ.__nb37deacc37298ade0c624e89(oVal2.ToString());
            }
            cESEQ.__n44b977c5a62e178b77d1971d("ExactPaletteEntryLimit");
            int? oVal4 = GetDepth();
            if (oVal4 != null)
            {
                vDefault = oVal4.GetValueOrDefault();
                switch (vDefault)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 8:
                    case 16:
                        // The test reads oVal, the SourcePageNumber value. If it is null or at
                        // most 1, a depth of 8 is emitted; if it is 2 or more, nothing is emitted.
                        if (oVal.GetValueOrDefault() <= 1)
                        {
                            cESEQ.__nb37deacc37298ade0c624e89(oVal4.ToString());
                        }
                        break;
                    default:
                        // Any other depth, such as 3 or 32, is emitted whatever oVal holds.
                        cESEQ.__nb37deacc37298ade0c624e89(oVal4.ToString());
                        break;
                }
            }
            cESEQ.__n44b977c5a62e178b77d1971d("MaximumPaletteEntryLimit");
            int? oVal6 = GetOffset();
            // Only negative values are emitted; null and 0 are skipped.
            if (oVal6 < 0)
            {
                cESEQ.__nb37deacc37298ade0c624e89(oVal6.ToString());
            }
            cESEQ.__n44b977c5a62e178b77d1971d("BitsPerChannel");
            int? oVal7 = GetScale();
            // Only values outside 0 to 1 are emitted, such as -1 or 2; null fails both tests.
            if (oVal7 < 0 || oVal7 > 1)
            {
                cESEQ.__nb37deacc37298ade0c624e89(oVal7.ToString());
            }
        }
        catch (Exception ex)
        {
            // An exception from the steps above goes to the writer together with this element and
            // does not leave the method.
            cESEQ.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            // Runs on every path, including the early return, so the algk setting made after
            // base.WriteValues does not outlast the call.
            algk(null);
            cESEQ.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public int? GetVersion()
    {
        return alhd("SourcePageNumber");
    }

    public void SetVersion(int? value)
    {
        alhe("SourcePageNumber", value);
    }

    public int? GetChannels()
    {
        return alhd("HardSizeLimit");
    }

    public void SetChannels(int? value)
    {
        alhe("HardSizeLimit", value);
    }

    public int? GetDepth()
    {
        return alhd("ExactPaletteEntryLimit");
    }

    public void SetDepth(int? value)
    {
        alhe("ExactPaletteEntryLimit", value);
    }

    public int? GetOffset()
    {
        return alhd("MaximumPaletteEntryLimit");
    }

    public void SetOffset(int? value)
    {
        alhe("MaximumPaletteEntryLimit", value);
    }

    public int? GetScale()
    {
        return alhd("BitsPerChannel");
    }

    public void SetScale(int? value)
    {
        alhe("BitsPerChannel", value);
    }

    /// <summary>
    /// Adds nothing to the base reset.
    /// </summary>
    public override void ClearState()
    {
        base.ClearState();
    }
}
