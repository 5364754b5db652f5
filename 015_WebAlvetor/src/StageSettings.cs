/*
 * Holds optional stage dimensions, alignment, scale mode and a sequence of named variables, and
 * pushes whichever of them are set onto a StageTarget. Each property is a plain nullable or
 * reference field with no validation. ApplySettings is the only place the values are used, and it
 * calls no target setter for a value left unset.
 */
using System;
[System.ComponentModel.Category("Settings")]
internal sealed class StageSettings
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<double> stageWidth;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<double> stageHeight;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<StageAlignmentKind> stageAlignment;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<StageScaleModeKind> stageScaleMode;
    /// <summary>
    /// The sequence reference is stored as given, with no copy.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> flashVariables;
    public StageSettings()
    {
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The stage width in twips when the scale mode is NoScale.")]
    public System.Nullable<double> StageWidth
    {
        get
        {
            return stageWidth;
        }
        set
        {
            stageWidth = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The stage height in twips when the scale mode is NoScale.")]
    public System.Nullable<double> StageHeight
    {
        get
        {
            return stageHeight;
        }
        set
        {
            stageHeight = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The stage alignment.")]
    public System.Nullable<StageAlignmentKind> StageAlignment
    {
        get
        {
            return stageAlignment;
        }
        set
        {
            stageAlignment = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The stage scale mode.")]
    public System.Nullable<StageScaleModeKind> StageScaleMode
    {
        get
        {
            return stageScaleMode;
        }
        set
        {
            stageScaleMode = value;
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The Flash variables.")]
    public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> FlashVariables
    {
        get
        {
            return flashVariables;
        }
        set
        {
            flashVariables = value;
        }
    }
    internal void ApplySettings(StageTarget target)
    {
        double value;
        // The out variable is reused for width and height. A setter is called only when
        // StageHelper.TryGetValue returns true for the nullable field.
        if (StageHelper.TryGetValue(stageWidth, out value))
        {
            target.SetStageWidth(value);
        }
        if (StageHelper.TryGetValue(stageHeight, out value))
        {
            target.SetStageHeight(value);
        }
        if (stageAlignment.HasValue)
        {
            // The enum is converted by numeric value, so each StageAlignmentKind member must carry
            // the same number as its ScriptValue.AlignMode counterpart.
            target.SetAlignment((ScriptValue.AlignMode) stageAlignment.Value);
        }
        if (stageScaleMode.HasValue)
        {
            // The same numeric conversion applies here, so StageScaleModeKind values must match
            // ScriptValue.ScaleMode values.
            target.SetScaleMode((ScriptValue.ScaleMode) stageScaleMode.Value);
        }
        // A null variables sequence is skipped, while an empty one is still passed to
        // StageHelper.ApplyVariables.
        if (flashVariables != null)
        {
            StageHelper.ApplyVariables(target, flashVariables);
        }
    }
}
