// Restored for the build: the linear-gradient direction ConnectorState.SetFromOrientation takes; both brushes cast
// their LinearGradientMode to it (`(GradientMode)mode`, `(GradientMode)(int)mode`), so it carries the same values
// (ImageGlue8/9 Enumerations: Horizontal 0, Vertical 1, ForwardDiagonal 2, BackwardDiagonal 3).
internal enum GradientMode
{
    Horizontal = 0,
    Vertical = 1,
    ForwardDiagonal = 2,
    BackwardDiagonal = 3,
}
