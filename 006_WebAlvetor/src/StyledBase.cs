/*
 * Base element type carrying shared style state (flags, mode, a colour array and a compressed
 * graphics stream reader) for derived elements such as ResourceElement.
 */
using System;

internal abstract class StyledBase : ElementBase {
    public ushort Flags;

    public ushort Mode;

    public Color32[] Dash;

    public CompressedStreamReader Graphics;

    protected StyledBase() {
    }
}
