// Restored for the build: the native object type (NThing_GetType's long: the kind in the low 32 bits, a flag in bit 32)
// read under other names. Kind = Value: the older copy's PackedValue (030 ImageGlue_src.cs, the same constructor) names
// that field Kind, and the callers compare it with ObjectKind2.Page/FormXObject; Id = Value (ImageGlueNativeCallbacks
// compares two handles' "object type Id"). HasAlpha = HighFlag, the type's one flag (ImageGlueHelpers reads an object's
// alpha from it; the older copy calls it Flag).
internal partial struct PackedValue {
    public ObjectKind2 Kind { get { return Value; } }
    public ObjectKind2 Id { get { return Value; } }
    public bool HasAlpha { get { return HighFlag; } }
}
