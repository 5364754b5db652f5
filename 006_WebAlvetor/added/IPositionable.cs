internal partial interface IPositionable<T, T2, T3>
{
}
