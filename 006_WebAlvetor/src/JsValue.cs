/*
 * Wraps a native JavaScript value handle together with the context whose Engine interprets it.
 * Wrap is how handles returned by the engine become objects. A zero handle becomes null, and
 * undefined, null and boolean values map to the context's shared instances, so those can be
 * compared by reference. Accessors and property methods forward the handle to context.Engine,
 * check their .NET arguments for null first, and pass any returned handle back through Wrap.
 * Equality and hashing depend on the value's kind, not only on the handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

[Category("Settings")]
internal sealed partial class JsValue : Interop.INativeObject {
    private JavaScriptContext context;
    internal IntPtr handle;

    /// <summary>
    /// The constructor does no mapping to shared instances; callers that want the shared undefined,
    /// null and boolean objects must go through Wrap.
    /// </summary>
    internal JsValue(JavaScriptContext context, IntPtr handle) {
        this.context = context;
        this.handle = handle;
    }

    internal static JsValue Wrap(JavaScriptContext context, IntPtr handle) {
        if (handle == IntPtr.Zero) {
            return null;
        }
        // For example, two different handles that both hold true return the same context.trueValue
        // object, while a number or string always gets a new wrapper.
        switch (context.Engine.GetValueType(handle)) {
            case Interop.JsValueKind.Undefined:
                return context.undefinedValue;
            case Interop.JsValueKind.Null:
                return context.nullValue;
            case Interop.JsValueKind.Boolean:
                return context.Engine.GetBoolean(handle)
                    ? context.trueValue
                    : context.falseValue;
            default:
                return new JsValue(context, handle);
        }
    }

    [Category("Settings")]
    [Description("Gets the type of the value.")]
    public JsValue.JsType ValueType =>
        (JsValue.JsType)this.context.Engine.GetValueType(this.handle);

    Interop.INativeObject.ObjectKind Interop.INativeObject.GetObjectKind() =>
        Interop.INativeObject.ObjectKind.Value;

    IntPtr Interop.INativeObject.GetNativeHandle() => this.handle;

    [Category("Settings")]
    [Description(
        "Determines whether the specified object is strictly equal to this object.")]
    public override bool Equals(object obj) {
        // Identical handles return true before the engine is asked; otherwise Engine.TestProperty
        // decides for the pair.
        return obj is JsValue other &&
               (this.handle == other.handle ||
                this.context.Engine.TestProperty(this.handle,
                    other.handle));
    }

    [Category("Settings")]
    [Description("Gets a hash code of this JavaScript value.")]
    public override int GetHashCode() {
        // Numbers and strings hash by content, undefined and null by the engine's handles, and
        // booleans by the engine's true or false value. Wrappers with different handles but the
        // same primitive content therefore hash alike; other kinds fall back to the handle.
        switch (this.ValueType) {
            case JsValue.JsType.Undefined:
                return this.context.Engine.GetUndefinedHandle()
                    .GetHashCode();
            case JsValue.JsType.Null:
                return this.context.Engine.GetNullHandle()
                    .GetHashCode();
            case JsValue.JsType.Number:
                return this.GetNumber().GetHashCode();
            case JsValue.JsType.String:
                return this.GetString().GetHashCode();
            case JsValue.JsType.Boolean:
                return this.GetBoolean()
                    ? this.context.Engine.GetTrueValue()
                          .GetHashCode()
                    : this.context.Engine.GetFalseValue()
                          .GetHashCode();
            default:
                return this.handle.GetHashCode();
        }
    }

    [Category("Settings")]
    public int GetLength() =>
        this.context.Engine.GetStatus(this.handle);

    [Category("Settings")]
    public bool GetBoolean() =>
        this.context.Engine.GetBoolean(this.handle);

    [Category("Settings")]
    public double GetNumber() =>
        this.context.Engine.GetDouble(this.handle);

    [Category("Settings")]
    public int GetInt32() =>
        this.context.Engine.GetInt32(this.handle);

    [Category("Settings")]
    public int GetUInt32() =>
        this.context.Engine.GetLength(this.handle);

    [Category("Settings")]
    public string GetString() =>
        this.context.Engine.GetString(this.handle);

    [Category("Settings")]
    public bool GetBooleanTarget() =>
        this.context.Engine.GetBoolean(
            this.context.Engine.CreateFunctionHandle(this.handle));

    [Category("Settings")]
    public double GetNumberTarget() =>
        this.context.Engine.GetDouble(
            this.context.Engine.CreateArrayHandle(this.handle));

    [Category("Settings")]
    public int GetInt32Target() =>
        this.context.Engine.GetInt32(
            this.context.Engine.CreateArrayHandle(this.handle));

    [Category("Settings")]
    public string GetStringTarget() =>
        this.context.Engine.GetString(
            this.context.Engine.CreateDateHandle(this.handle));

    [Category("Settings")]
    public JsValue GetFirstChild() =>
        JsValue.Wrap(this.context,
            this.context.Engine.CreateFunctionHandle(this.handle));

    [Category("Settings")]
    public JsValue GetSecondChild() =>
        JsValue.Wrap(this.context,
            this.context.Engine.CreateArrayHandle(this.handle));

    [Category("Settings")]
    public JsValue GetThirdChild() =>
        JsValue.Wrap(this.context,
            this.context.Engine.CreateDateHandle(this.handle));

    [Category("Settings")]
    public JsValue GetFourthChild() =>
        JsValue.Wrap(this.context,
            this.context.Engine.CreateRegExpHandle(this.handle));

    [Category("Settings")]
    public JsValue GetProperty(string name) {
        // The name is checked before any engine call, so a null name never reaches native code.
        // The rewrapped result is null when the engine returns a zero handle.
        if (name == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42427932));
        }
        return JsValue.Wrap(this.context,
            this.context.Engine.GetProperty(this.handle, name));
    }

    [Category("Settings")]
    public void SetProperty(string name, JsValue value) {
        if (name == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42427917));
        }
        // Both the name and the value wrapper must be non-null, and only the value's raw handle is
        // passed to the engine.
        if (value == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42427954));
        }
        this.context.Engine.SetNamedProperty(this.handle, name,
            value.handle);
    }

    [Category("Settings")]
    public bool HasProperty(string name) {
        if (name == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42427963));
        }
        return this.context.Engine.HasNamedProperty(this.handle,
            name);
    }

    [Category("Settings")]
    public JsValue GetOwnProperty(string name) {
        if (name == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42427952));
        }
        return JsValue.Wrap(this.context,
            this.context.Engine.GetNamedProperty(this.handle,
                name));
    }

    [Category("Settings")]
    public void SetNamedValue(string name, object value) {
        if (name == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42426833));
        }
        // Unlike SetProperty, the value is a plain .NET object passed as is to
        // Engine.WritePropertyValue.
        if (value == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42426822));
        }
        this.context.Engine.WritePropertyValue(this.handle, name, value);
    }

    [Category("Settings")]
    public void SetProperties(
        IEnumerable<KeyValuePair<string, object>> properties) {
        if (properties == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42426831));
        }
        // One cache, starting as null, is shared by reference across all the WriteProperty calls
        // in this loop.
        ParallelKeyValueList<object, IntPtr> cache =
            null;
        foreach (KeyValuePair<string, object> property in properties) {
            // Entries are checked one at a time, so a null key or value throws after the earlier
            // entries have already been written.
            if (property.Key == null) {
                throw new ArgumentNullException(
                    ManifestStrings.ResolveString(-42061444));
            }
            if (property.Value == null) {
                throw new ArgumentNullException(
                    ManifestStrings.ResolveString(-42186198));
            }
            this.context.Engine.WriteProperty(
                this.handle, property.Key, property.Value,
                ref cache);
        }
    }

    [Category("Settings")]
    public JsValue CallFunction(IList<JsValue> arguments) {
        if (arguments == null) {
            throw new ArgumentNullException(
                ManifestStrings.ResolveString(-42426868));
        }
        // An empty argument list is rejected. The list and its count go to the engine together,
        // and the result is wrapped like any other returned handle.
        if (arguments.Count <= 0) {
            throw new ArgumentOutOfRangeException(
                ManifestStrings.ResolveString(-42426853),
                ManifestStrings.ResolveString(-42426858));
        }
        return JsValue.Wrap(this.context,
            this.context.Engine.CallWithArguments(this.handle,
                arguments, arguments.Count));
    }

    /// <summary>
    /// A native list of value handles whose items are built through Wrap, so each item follows the
    /// same null and shared-instance rules as a single result.
    /// </summary>
    internal sealed class JsValueList : Interop.NativeList<JsValue> {
        private JavaScriptContext context;

        public JsValueList(JavaScriptContext context, IntPtr pointer, int count)
            : base(pointer, count) {
            this.context = context;
        }

        protected override JsValue CreateItem(
            IntPtr pointer) {
            return JsValue.Wrap(this.context, pointer);
        }
    }
}
