// The linear-gradient direction ConnectorState.SetFromOrientation takes.
internal enum GradientMode
{
    Horizontal = 0,
    Vertical = 1,
    ForwardDiagonal = 2,
    BackwardDiagonal = 3,
}
