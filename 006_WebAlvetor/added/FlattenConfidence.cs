internal enum FlattenConfidence
{
}
