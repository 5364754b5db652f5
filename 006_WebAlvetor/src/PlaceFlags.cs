internal partial struct PlaceFlags {
    /// <summary>
    /// Bit layout of a 16-bit flag set. The low two bits double as an object-action code, so
    /// HasMove and MoveObject share a value, as do HasCharacter and PlaceObject, and
    /// ObjectActionMask equals ReplaceObject.
    /// </summary>
    [System.Flags]
    private enum PlaceFlagBits : ushort {
        HasMove = 0x0001,
        HasCharacter = 0x0002,
        /// <summary>
        /// RemoveObject is zero, which is the action code when neither low bit is set.
        /// </summary>
        RemoveObject = 0x0000,
        MoveObject = 0x0001,
        PlaceObject = 0x0002,
        ReplaceObject = 0x0003,
        ObjectActionMask = 0x0003,
        HasMatrix = 0x0004,
        HasColorTransform = 0x0008,
        HasRatio = 0x0010,
        HasName = 0x0020,
        HasClipDepth = 0x0040,
        HasClipActions = 0x0080,
        HasFilters = 0x0100,
        HasBlendMode = 0x0200,
        HasCacheAsBitmap = 0x0400,
        HasClassName = 0x0800,
        HasImage = 0x1000,
    }
    /// <summary>
    /// This is the only state in the struct, so a default PlaceFlags has every flag clear.
    /// </summary>
    private PlaceFlagBits flags;

    /// <summary>
    /// Sets or clears the given bits and leaves the others untouched. For example, clearing
    /// HasMatrix (0x0004) from 0x0005 gives 0x0001.
    /// </summary>
    private void SetFlag(PlaceFlagBits a, bool b) {
        if (b) {
            flags |= a;
        }
        else {
            flags = (PlaceFlagBits)((ushort)flags & ~(ushort)a);
        }
    }

    public override string ToString() {
        return flags.ToString();
    }

    /// <summary>
    /// Keeps only the low eight bits. For example, 0x0804 (HasClassName plus HasMatrix) yields
    /// 0x04.
    /// </summary>
    public byte GetByte() {
        return (byte)(ushort)flags;
    }

    /// <summary>
    /// Replaces the whole value, so any bits previously set above 0x00FF are cleared.
    /// </summary>
    public void SetByte(byte a) {
        flags = (PlaceFlagBits)a;
    }

    public ushort GetUShort() {
        return (ushort)flags;
    }

    /// <summary>
    /// Replaces every bit, including bits beyond the named flags.
    /// </summary>
    public void SetUShort(ushort a) {
        flags = (PlaceFlagBits)a;
    }

    /// <summary>
    /// Reads bit 0x0001, the same bit that marks a move in the action code.
    /// </summary>
    public bool GetHasMove() {
        return ((flags & PlaceFlagBits.HasMove) != 0);
    }

    public void SetHasMove(bool a) {
        SetFlag(PlaceFlagBits.HasMove, a);
    }

    /// <summary>
    /// Reads bit 0x0002, which also forms part of the action code.
    /// </summary>
    public bool GetHasCharacter() {
        return ((flags & PlaceFlagBits.HasCharacter) != 0);
    }

    public void SetHasCharacter(bool a) {
        SetFlag(PlaceFlagBits.HasCharacter, a);
    }

    /// <summary>
    /// Masks the low two bits; the ReplaceObject value is the mask 0x0003, and the case labels
    /// HasMove and HasCharacter are the values 1 and 2. A result of 1 gives MoveObject, 2
    /// PlaceObject, 3 ReplaceObject and 0 RemoveObject. Higher bits such as HasMatrix do not affect
    /// the result.
    /// </summary>
    public ObjectAction GetObjectAction() {
        switch ((flags & PlaceFlagBits.ReplaceObject)) {
            case PlaceFlagBits.HasMove:
            return ObjectAction.MoveObject;
            case PlaceFlagBits.HasCharacter:
            return ObjectAction.PlaceObject;
            case PlaceFlagBits.ReplaceObject:
            return ObjectAction.ReplaceObject;
            default:
            return ObjectAction.RemoveObject;
        }
    }

    public bool GetHasMatrix() {
        return ((flags & PlaceFlagBits.HasMatrix) != 0);
    }

    public void SetHasMatrix(bool a) {
        SetFlag(PlaceFlagBits.HasMatrix, a);
    }

    public bool GetHasColorTransform() {
        return ((flags & PlaceFlagBits.HasColorTransform) != 0);
    }

    public void SetHasColorTransform(bool a) {
        SetFlag(PlaceFlagBits.HasColorTransform, a);
    }

    public bool GetHasRatio() {
        return ((flags & PlaceFlagBits.HasRatio) != 0);
    }

    public void SetHasRatio(bool a) {
        SetFlag(PlaceFlagBits.HasRatio, a);
    }

    public bool GetHasName() {
        return ((flags & PlaceFlagBits.HasName) != 0);
    }

    public void SetHasName(bool a) {
        SetFlag(PlaceFlagBits.HasName, a);
    }

    public bool GetHasClipDepth() {
        return ((flags & PlaceFlagBits.HasClipDepth) != 0);
    }

    public void SetHasClipDepth(bool a) {
        SetFlag(PlaceFlagBits.HasClipDepth, a);
    }

    public bool GetHasClipActions() {
        return ((flags & PlaceFlagBits.HasClipActions) != 0);
    }

    public void SetHasClipActions(bool a) {
        SetFlag(PlaceFlagBits.HasClipActions, a);
    }

    /// <summary>
    /// HasFilters and every flag after it sit above bit 7, so GetByte drops them and SetByte clears
    /// them. Only GetUShort and SetUShort carry them.
    /// </summary>
    public bool GetHasFilters() {
        return ((flags & PlaceFlagBits.HasFilters) != 0);
    }

    public void SetHasFilters(bool a) {
        SetFlag(PlaceFlagBits.HasFilters, a);
    }

    public bool GetHasBlendMode() {
        return ((flags & PlaceFlagBits.HasBlendMode) != 0);
    }

    public void SetHasBlendMode(bool a) {
        SetFlag(PlaceFlagBits.HasBlendMode, a);
    }

    public bool GetHasCacheAsBitmap() {
        return ((flags & PlaceFlagBits.HasCacheAsBitmap) != 0);
    }

    public void SetHasCacheAsBitmap(bool a) {
        SetFlag(PlaceFlagBits.HasCacheAsBitmap, a);
    }

    public bool GetHasClassName() {
        return ((flags & PlaceFlagBits.HasClassName) != 0);
    }

    public void SetHasClassName(bool a) {
        SetFlag(PlaceFlagBits.HasClassName, a);
    }

    public bool GetHasImage() {
        return ((flags & PlaceFlagBits.HasImage) != 0);
    }

    public void SetHasImage(bool a) {
        SetFlag(PlaceFlagBits.HasImage, a);
    }

}
