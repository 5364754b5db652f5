/*
 * Wraps a ValueBase and forwards name and metric queries to it. Three shared static instances are
 * each built from a different StringSource.
 */
using System.Diagnostics;

internal sealed class OptionValue
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ValueBase Value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string cachedName;

    public OptionValue()
    {
    }
    public OptionValue(in ValueBase value)
    {
        Value = value;
    }
    public OptionValue(StringSource source, string name)
    {
        Value.__n25c7607da443eb95b106a8cd(source);
    }

    /// <summary>
    /// These are static fields that are not readonly. They are created once when the class is first
    /// used, and other code can reassign them.
    /// </summary>
    public static OptionValue Primary = new OptionValue(StringSource.ActualContentQuad, StringTable.akyj(-1243814732));
    public static OptionValue Secondary = new OptionValue(StringSource.LogicalContentQuad, StringTable.akyj(-1243814752));
    public static OptionValue Tertiary = new OptionValue(StringSource.ViewportQuad, StringTable.akyj(-1243814821));

    public string GetName()
    {
        // When cachedName is null, the name is fetched from the wrapped value on every call, and
        // the result is not kept.
        if (cachedName == null) return Value.__n6768fd4e8a6a7fdaded09ea5();
        return cachedName;
    }
    public int GetLeftMetric(DrawingObject item)
    {
        // The item is cast to FontStyleFlags and passed to the wrapped value. The left, right and
        // center getters differ only in which method of Value they call.
        return Value.__nd746bc0571a9344da5c8a806((FontStyleFlags)item);
    }
    public int GetRightMetric(DrawingObject item)
    {
        return Value.__na5c3e8356f5edf542961d61b((FontStyleFlags)item);
    }
    public int GetCenterMetric(DrawingObject item)
    {
        return Value.__nee1dd2377659e51fec61c866((FontStyleFlags)item);
    }
}
