// Restored for the build: the enum is missing from every copy; its members are the names the code uses. It is the SWF
// filter kind: RecordParser's filter list casts the record's FilterID byte to it, so the values are the public SWF
// FILTER codes (0 drop shadow, 1 blur, 2 glow, 3 bevel, 4 gradient glow, 5 convolution, 6 colour matrix, 7 gradient
// bevel), checked against the record sizes RecordParser reads (23, 9, 15 and 27 bytes for the first four, 80 for the colour matrix). The other names are
// the same kinds as the filter records report them (IDocumentHolder.GetDocument) and as the script host's switch
// (Expression2.7) tests them: RenderContext (the drop shadow record) answers None and is tested as RenderContext,
// ColorTuning (blur) answers Adjustment, DocumentPageInfo (glow) answers PageInfo (its script wrapper MarkerStyle:
// Marker), ScaleLinePair (bevel) answers LinePair, KindProvider (gradient glow) ToNextPage, TextureLayer (convolution)
// Texture, ConstantKindProvider (gradient bevel) Constant.
internal enum ElementKind3
{
    DropShadow = 0,
    Blur = 1,
    Glow = 2,
    Bevel = 3,
    GradientGlow = 4,
    Convolution = 5,
    ColorMatrix = 6,
    GradientBevel = 7,
    None = DropShadow,
    RenderContext = DropShadow,
    Adjustment = Blur,
    ColorTuning = Blur,
    PageInfo = Glow,
    DocumentPageInfo = Glow,
    Marker = Glow,
    LinePair = Bevel,
    ScaleLinePair = Bevel,
    ToNextPage = GradientGlow,
    Texture = Convolution,
    Constant = GradientBevel,
}
