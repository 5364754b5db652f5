/*
 * Defines a sealed subtype of TagEntry whose constructor hands its handle and wrapper straight to
 * the base, with equality left to TagEntry.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Security;
using System.Security.Cryptography;

#endregion

/// <summary>
/// Adds no state of its own, so two Outlines compare equal exactly when TagEntry considers them
/// equal.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class Outline : TagEntry, IEquatable<Outline>
{
    // ------------------Construct----------------------------------------
    internal Outline(NativeHandle2 handle, HandleWrapper wrapper)
        : base(handle, wrapper)
    {
    }

    //------------------Method equal ------------------------------------
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Test whether the two Outlines are the same.")]
    public new bool Equals(Outline other)
    {
        // Because this method is declared new, calls made through a TagEntry reference bypass it.
        return base.Equals(other);
    }
}
