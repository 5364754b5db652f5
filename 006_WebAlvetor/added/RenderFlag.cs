[System.Flags]
internal enum RenderFlag
{
    Text = 1 << 0,
    Graphics = 1 << 1,
    Line = 1 << 2,
    Font = 1 << 3,
    Dash = 1 << 4,
    Device = 1 << 5,
    Intent = 1 << 6,
    Blend = 1 << 7,
    Glyph = 1 << 8,
    Overprint = 1 << 9,
    SoftMask = 1 << 10,
    StrokeAdjust = 1 << 11,
    All = 1 << 12,
    Glyphs = 1 << 13,
}
