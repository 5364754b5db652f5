// Restored for the build: IccProfile's alternate colour space as its callers name it. DocumentOptimizer (`amuo`),
// PixMap (`BaseSpace`), ColorSpaceMapper and ImageGlue.NET (`Alternate`) all read it where the space is ICCBased and
// the profile's base (non-ICC) space decides the colour model, exactly as ColorSpaceConverter's own ICCBased case
// returns `IccProfile.AlternateColorSpace`; AlternateColorSpace is IccProfile's one ColorSpaceKind member.
internal sealed partial class IccProfile
{
    internal ColorSpaceKind amuo { get { return AlternateColorSpace; } }
    internal ColorSpaceKind BaseSpace { get { return AlternateColorSpace; } }
    internal ColorSpaceKind Alternate { get { return AlternateColorSpace; } }
}
