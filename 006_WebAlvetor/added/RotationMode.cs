internal enum RotationMode
{
    Fleuron = 0,
    Horizontal = 1,
    None = 2,
    Vertical = 3,
}
