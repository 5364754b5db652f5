/*
 * Provides exactly two shared instances, Undefined and Null, which stand for the JavaScript
 * undefined and null values through INativeObject. The private constructor prevents any other
 * instance from being created, so callers can compare these by reference.
 */
using System;
using System.ComponentModel;

[Category("Settings")]
internal sealed class JsSpecialValue : Interop.INativeObject {
    private Interop.INativeObject.ObjectKind kind;

    private JsSpecialValue(Interop.INativeObject.ObjectKind kind)
    {
        this.kind = kind;
    }

    private static readonly JsSpecialValue undefinedValue = new JsSpecialValue(Interop.INativeObject.ObjectKind.Undefined);

    private static readonly JsSpecialValue nullValue = new JsSpecialValue(Interop.INativeObject.ObjectKind.Null);

    [Category("Settings")]
    [Description("JavaScript undefined value.")]
    public static JsSpecialValue Undefined {
        get {
            return undefinedValue;
        }
    }

    [Category("Settings")]
    [Description("JavaScript null value.")]
    public static JsSpecialValue Null {
        get {
            return nullValue;
        }
    }

    Interop.INativeObject.ObjectKind Interop.INativeObject.GetObjectKind()
    {
        return kind;
    }

    IntPtr Interop.INativeObject.GetNativeHandle()
    {
        // These values have no native handle to hand out, so asking for one throws
        // NotSupportedException.
        throw new NotSupportedException();
    }
}
