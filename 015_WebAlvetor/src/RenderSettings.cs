/*
 * Holds mutable rendering options: a page rectangle, a unit, a resolution of 96 by default,
 * fixed-layout and auto-fit switches with auto-fit on by default, a dirty flag, and a string
 * attribute map seeded with one entry. The accessors read and write the fields directly with no
 * checks. None of the setters raises the dirty flag, which changes only through SetDirty.
 * GetPageSetup and GetAttributeMap return the live objects, so edits made through them change
 * these settings.
 */
using System.Collections.Generic;

/// <summary>
/// General rendering settings
/// </summary>
internal sealed class RenderSettings
{
    protected bool dirtyFlag;
    protected bool fixedLayout;
    protected Rectangle2 pageSetup = new Rectangle2();
    protected string unit = StringTable.adwg(1990504832);
    protected double resolution = 96;
    protected Dictionary<string, string> attributeMap = new Dictionary<string, string>();
    protected bool autoFit = true;

    public RenderSettings()
    {
        this.pageSetup.amzj = StringTable.adwg(1990281411);

        this.attributeMap[StringTable.adwg(1990281424)] = StringTable.adwg(1990281444);
    }

    public Rectangle2 GetPageSetup()
    {
        return this.pageSetup;
    }

    internal bool IsDirty()
    {
        return this.dirtyFlag;
    }

    internal void SetDirty(bool value)
    {
        this.dirtyFlag = value;
    }

    public string GetUnit()
    {
        return this.unit;
    }

    public void SetUnit(string value)
    {
        this.unit = value;
    }

    public double GetResolution()
    {
        return this.resolution;
    }

    public void SetResolution(double value)
    {
        this.resolution = value;
    }

    public Dictionary<string, string> GetAttributeMap()
    {
        return this.attributeMap;
    }

    public bool GetAutoFit()
    {
        return this.autoFit;
    }

    public void SetAutoFit(bool value)
    {
        this.autoFit = value;
    }

    public bool GetFixedLayout()
    {
        return this.fixedLayout;
    }

    public void SetFixedLayout(bool value)
    {
        this.fixedLayout = value;
    }
}
