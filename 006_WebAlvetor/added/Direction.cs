internal enum Direction
{
    Counterclockwise = 0,
}
