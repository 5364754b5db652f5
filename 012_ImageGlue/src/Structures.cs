using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Drawing.Text;
using System.Collections;

/// <summary>
/// Visibility and edges of an area.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct BoundsInfo
{
    /// <summary>
    /// When IsVisible is false, the edge fields may still hold values. Callers decide whether to
    /// read them.
    /// </summary>
    public bool IsVisible;
    public double Left;
    public double Top;
    public double Right;
    public double Bottom;
};

/// <summary>
/// A code and its text.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct LookupEntry
{
    /// <summary>
    /// Code is a ushort, so it ranges from 0 to 65535.
    /// </summary>
    public ushort Code;
    /// <summary>
    /// In a default-initialised entry, Text is null and not an empty string.
    /// </summary>
    public string Text;
};

/// <summary>
/// A count with a start and an end.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct TimeExtents
{
    /// <summary>
    /// LayoutKind.Auto lets the runtime reorder these fields, so this struct cannot be marshalled
    /// or read as a fixed byte layout.
    /// </summary>
    public int Count;
    public long Start;
    public long End;
};

/// <summary>
/// Settings used when comparing keys.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ComparisonOptions
{
    /// <summary>
    /// A default-initialised instance has a null Comparer and Key and a Weight of zero. Code must
    /// handle these defaults.
    /// </summary>
    public bool IgnoreCase;
    public StringComparer Comparer;
    public string Key;
    public double Weight;
};

/// <summary>
/// Entries with their indices and a map from keys to indices.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct CollectionState
{
    /// <summary>
    /// All three members are reference types, so a default instance has null Entries, Indices and
    /// KeyMap. Copying the struct copies the references and does not copy the collections, so both
    /// copies share them.
    /// </summary>
    public List<CollectionEntry> Entries;
    public int[] Indices;
    public Dictionary<string, int> KeyMap;
};
