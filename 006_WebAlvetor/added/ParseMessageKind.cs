internal enum ParseMessageKind
{
    OperandsNotFound = 0,
    TooFewOperands = 1,
    TooManyOperands = 2,
}
