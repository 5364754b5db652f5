internal sealed partial class IccProfile
{
    internal ColorSpaceKind amuo { get { return AlternateColorSpace; } }
    internal ColorSpaceKind BaseSpace { get { return AlternateColorSpace; } }
    internal ColorSpaceKind Alternate { get { return AlternateColorSpace; } }
}
