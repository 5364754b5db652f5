internal enum InterpolationKind
{
    Raw = 0,
}
