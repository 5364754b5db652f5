/*
 * Turns .NET values into script values for one document and its options, sending every creation
 * call through the Bridge invocation object. Undefined, null, true, false and the global object
 * are created lazily and cached, so repeated reads return the same ScriptArgs. Bridge must be
 * assigned before any value property or Wrap overload is used, because all of them dereference it.
 * Disposing through the factory interface clears only Bridge.
 */
using System;
using System.ComponentModel;

[Category("Settings")]
internal sealed class JavaScriptContext : ScriptRuntime.IValueFactory<ScriptArgs> {
    /// <summary>
    /// This is set from outside the class and is not given by the constructor; it stays null until
    /// assigned, and again after Dispose.
    /// </summary>
    internal ScriptRuntime.ScriptInvocation<ScriptContext, ScriptArgs> Bridge;
    private Document3 document;
    private ScriptOptions options;
    private ScriptArgs undefinedValue;
    private ScriptArgs nullValue;
    private ScriptArgs trueValue;
    private ScriptArgs falseValue;
    private ScriptArgs globalObject;
    internal JavaScriptContext(Document3 document, ScriptOptions options) {
        this.document = document;
        this.options = options;
    }
    /// <summary>
    /// Only Bridge is cleared. Values already cached in the fields below are kept.
    /// </summary>
    void ScriptRuntime.IValueFactory<ScriptArgs>.Dispose() {
        Bridge = null;
    }
    [Category("Settings")]
    [Description("Gets the PDF document on which JavaScript code runs.")]
    public Document3 Document {
        get {
            return document;
        }
    }
    [Category("Settings")]
    [Description("Gets the options for running JavaScript code.")]
    public ScriptOptions Options {
        get {
            return options;
        }
    }
    [Category("Settings")]
    [Description("Gets the JavaScript undefined value.")]
    public ScriptArgs Undefined {
        get {
            // The first read asks the bridge for the handle. Later reads reuse the same instance,
            // and the true, false, null and global properties follow the same pattern.
            if (undefinedValue == null) {
                undefinedValue = new ScriptArgs(this, Bridge.GetUndefined());
            }
            return undefinedValue;
        }
    }
    [Category("Settings")]
    [Description("Gets the JavaScript null value.")]
    public ScriptArgs Null {
        get {
            if (nullValue == null) {
                nullValue = new ScriptArgs(this, Bridge.GetNull());
            }
            return nullValue;
        }
    }
    [Category("Settings")]
    [Description("Gets the JavaScript true value.")]
    public ScriptArgs True {
        get {
            if (trueValue == null) {
                trueValue = new ScriptArgs(this, Bridge.GetTrue());
            }
            return trueValue;
        }
    }
    [Category("Settings")]
    [Description("Gets the JavaScript false value.")]
    public ScriptArgs False {
        get {
            if (falseValue == null) {
                falseValue = new ScriptArgs(this, Bridge.GetFalse());
            }
            return falseValue;
        }
    }
    [Category("Settings")]
    [Description("Gets the JavaScript global object.")]
    public ScriptArgs GlobalObject {
        get {
            if (globalObject == null) {
                globalObject = new ScriptArgs(this, Bridge.GetGlobalObject());
            }
            return globalObject;
        }
    }
    /// <summary>
    /// A zero handle maps to a null reference instead of a ScriptArgs wrapping nothing.
    /// </summary>
    ScriptArgs ScriptRuntime.IValueFactory<ScriptArgs>.NewValue(nint handle) {
        if (!(handle == System.IntPtr.Zero)) {
            return new ScriptArgs(this, handle);
        }
        return null;
    }
    [Category("Settings")]
    public void RegisterFunction(Func<ScriptContext, object> function) {
        Bridge.RegisterFunction(function);
    }
    [Category("Settings")]
    public ScriptArgs Wrap(bool value) {
        // Booleans reuse the cached True and False instances rather than creating new script
        // values.
        if (!value) {
            return False;
        }
        return True;
    }
    [Category("Settings")]
    public ScriptArgs Wrap(double value) {
        return ScriptArgs.FromHandle(this, Bridge.CreateNumber(value));
    }
    [Category("Settings")]
    public ScriptArgs Wrap(int value) {
        return ScriptArgs.FromHandle(this, Bridge.CreateNumber(value));
    }
    [Category("Settings")]
    public ScriptArgs Wrap(long value) {
        return ScriptArgs.FromHandle(this, Bridge.CreateNumber(value));
    }
    [Category("Settings")]
    public ScriptArgs Wrap(string value) {
        // A null string yields a C# null, not the script Null value.
        if (value != null) {
            return ScriptArgs.FromHandle(this, Bridge.CreateString(value));
        }
        return null;
    }
    public ScriptArgs Wrap(Func<ScriptContext, object> function) {
        // Unlike the other overloads, the bridge returns a ScriptArgs here directly, with no
        // FromHandle step.
        return Bridge.CreateFunction(function);
    }
    [Category("Settings")]
    public ScriptArgs Wrap(object value) {
        if (value == null) {
            return null;
        }
        ScriptArgs wrapped = value as ScriptArgs;
        if (wrapped != null) {
            return wrapped;
        }
        bool flag;
        if (value is bool) {
            flag = (bool)value;
            return Wrap(flag);
        }
        ScriptRuntime.SpecialValue special = value as ScriptRuntime.SpecialValue;
        if (special != null) {
            // Special kinds other than Undefined and Null fall out of the switch and reach
            // CreateValue.
            switch (special.GetKind()) {
            case ScriptRuntime.SpecialValue.SpecialKind.Undefined:
                return Undefined;
            case ScriptRuntime.SpecialValue.SpecialKind.Null:
                return Null;
            }
        }
        return ScriptArgs.FromHandle(this, Bridge.CreateValue(value));
    }
    [Category("Settings")]
    public ScriptArgs NewObject() {
        return ScriptArgs.FromHandle(this, Bridge.CreateObject());
    }
    [Category("Settings")]
    public ScriptArgs NewArray() {
        return ScriptArgs.FromHandle(this, Bridge.CreateArray());
    }
}
